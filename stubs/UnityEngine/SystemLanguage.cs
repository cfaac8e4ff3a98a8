// Stand-in for Unity's SystemLanguage (engine stand-in, no renderer), with Unity's values.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        ChineseSimplified = 40,
        ChineseTraditional = 41
    }
}
