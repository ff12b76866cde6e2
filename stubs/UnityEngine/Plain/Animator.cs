// Stand-in for Unity's Animator (records triggers and played states; every state counts as finished).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>Every trigger set, oldest first (for tests).</summary>
        public List<string> Triggers { get; } = new List<string>();

        /// <summary>The last state given to Play, or null.</summary>
        public string CurrentState { get; private set; }

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
        }

        public void Play(string stateName)
        {
            CurrentState = stateName;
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
