// Stand-in for Spine's Skeleton (Spine): keeps the skin it was set to.
namespace Spine
{
    public class Skeleton
    {
        internal string skinName;

        public void SetSkin(string skinName)
        {
            this.skinName = skinName;
        }
    }
}
