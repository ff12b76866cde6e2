// Stand-in for Spine's SkeletonGraphic (Spine.Unity): a UI graphic holding a Skeleton and its AnimationState; nothing is drawn.
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        private AnimationState _state;
        private Skeleton _skeleton;

        public AnimationState AnimationState
        {
            get
            {
                if (_state == null)
                {
                    _state = new AnimationState(this);
                }
                return _state;
            }
        }

        public Skeleton Skeleton
        {
            get
            {
                if (_skeleton == null)
                {
                    _skeleton = new Skeleton();
                }
                return _skeleton;
            }
        }
    }
}
