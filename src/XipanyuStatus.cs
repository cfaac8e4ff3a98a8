/// <summary>
/// States a Xipanyu can be in: moving forward, moving back or idle.
/// </summary>
public enum XipanyuStatus
{
    Forward,
    Back,
    Idle,
}
