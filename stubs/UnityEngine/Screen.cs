// Stand-in for Unity's Screen (engine stand-in, no renderer): a size the Host sets, 1920x1080 by default.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1920;

        public static int height { get; set; } = 1080;
    }
}
