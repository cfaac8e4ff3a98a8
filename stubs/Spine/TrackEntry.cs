// Stand-in for Spine's TrackEntry (plug-in stand-in: one played or queued animation on a track).
namespace Spine
{
    public class TrackEntry
    {
        public Animation Animation;
        public bool Loop;
        public float Delay;
        public float TrackTime;
        public TrackEntry Next;
    }
}
