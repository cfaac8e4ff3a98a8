// Stand-in for Unity's UnityEngine.UI namespace (src imports it but uses none of its types).
namespace UnityEngine.UI
{
}
