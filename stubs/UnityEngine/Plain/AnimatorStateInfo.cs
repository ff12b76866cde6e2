// Stand-in for Unity's AnimatorStateInfo (the state of an Animator layer).
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public AnimatorStateInfo(float normalizedTime)
        {
            this.normalizedTime = normalizedTime;
        }

        /// <summary>Plays of the state so far; above 1 once it has run to its end.</summary>
        public float normalizedTime { get; }
    }
}
