/// <summary>
/// Phases of finger motion: none, started, updated, then ended.
/// </summary>
public enum FingerMotionPhase
{
    None,
    Started,
    Updated,
    Ended,
}
