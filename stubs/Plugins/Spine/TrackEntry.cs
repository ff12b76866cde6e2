// Stand-in for Spine's TrackEntry (Spine): one animation set or queued on a track.
namespace Spine
{
    public class TrackEntry
    {
        internal readonly bool loop;

        internal TrackEntry(bool loop)
        {
            this.loop = loop;
        }
    }
}
