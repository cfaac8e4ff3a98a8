/// <summary>
/// Kinds of touch handling the screen can be in, including none.
/// </summary>
public enum ScreenTouchType
{
    MainGame,
    ZhangyuBattle,
    Interactive,
    GameOver,
    NoTouch,
}
