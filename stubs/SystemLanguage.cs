// Stand-in for the Unity engine: the machine's language.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        ChineseSimplified,
        ChineseTraditional,
        English,
        Korean,
        Unknown
    }
}
