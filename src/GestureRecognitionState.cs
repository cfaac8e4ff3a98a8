/// <summary>
/// Gesture recognition states; Ended and Recognized share value 4, so compare equal.
/// </summary>
public enum GestureRecognitionState
{
    Ready = 0,
    Started = 1,
    InProgress = 2,
    Failed = 3,
    Ended = 4,
    Recognized = 4,
    FailAndRetry = 5
}
