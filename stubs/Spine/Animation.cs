// Stand-in for Spine's Animation (plug-in stand-in: a named animation of fixed length, no bone timelines).
namespace Spine
{
    public class Animation
    {
        public readonly string Name;
        public readonly float Duration;

        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }
    }
}
