/// <summary>
/// When a gesture resets: default, next frame, or touch sequence end.
/// </summary>
public enum GestureResetMode
{
    Default = 0,
    NextFrame = 1,
    EndOfTouchSequence = 2
}
