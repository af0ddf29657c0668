// Stand-in for the engine: the enums the scripts name.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Belarusian, Chinese, ChineseSimplified, ChineseTraditional, English, French, German, Hungarian,
        Indonesian, Japanese, Korean, Polish, Portuguese, Russian, Spanish, Thai, Ukrainian
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    /// <summary>
    /// Unlike Unity's LogType, this has no Assert or Warning, so Log is 1 here, not 3.
    /// </summary>
    public enum LogType
    {
        Error,
        Log,
        Exception
    }

    public enum Space
    {
        World,
        Self
    }
}

namespace UnityEngine.Rendering
{
    public enum ReflectionProbeRefreshMode
    {
        EveryFrame,
        ViaScripting
    }
}
