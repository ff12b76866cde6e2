// Stand-in for Spine's Skeleton (Spine): draws no skin.
namespace Spine
{
    public class Skeleton
    {
        public void SetSkin(string skinName)
        {
        }
    }
}
