/// <summary>
/// Phases of a continuous gesture, from none through started, updated, ended.
/// </summary>
public enum ContinuousGesturePhase
{
    None,
    Started,
    Updated,
    Ended,
}
