/// <summary>
/// Ways to load a scene; MgrLevel fades for every value except StreamAsync.
/// </summary>
public enum LoadType
{
    StreamAsync,
    StreamFadeAsync,
    LoadingCacheStreamFadeAsync,
}
