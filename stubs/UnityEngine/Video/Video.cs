// Stand-in for Unity's UnityEngine.Video namespace (src imports it but uses none of its types).
namespace UnityEngine.Video
{
}
