// Stand-in for Spine's TrackEntry (Spine): one animation set or queued on a track.
namespace Spine
{
    public class TrackEntry
    {
        internal readonly string animationName;
        internal readonly bool loop;

        internal TrackEntry(string animationName, bool loop)
        {
            this.animationName = animationName;
            this.loop = loop;
        }
    }
}
