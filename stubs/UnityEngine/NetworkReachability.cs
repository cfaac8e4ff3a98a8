// Stand-in for Unity's NetworkReachability (engine stand-in, no renderer).
namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }
}
