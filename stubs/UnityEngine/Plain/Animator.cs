// Stand-in for Unity's Animator (animates nothing; every state counts as finished).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
        }

        public void Play(string stateName)
        {
        }

        /// <summary>The state has always played through once: normalizedTime is past 1.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(1.01f);
        }

        public bool IsInTransition(int layerIndex)
        {
            return false;
        }
    }
}
