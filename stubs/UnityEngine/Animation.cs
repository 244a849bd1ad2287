// Stand-in for the Unity engine's Animator, AnimatorStateInfo, Animation and AnimationClip. Nothing
// moves: the animator remembers the state it was told to play and the parameters it was given.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        private string state = "";

        public void Play(string stateName) { state = stateName; }

        /// <summary>The blend takes no time: the new state is current at once.</summary>
        public void CrossFade(string stateName, float transitionDuration) { state = stateName; }

        public void SetInteger(string name, int value) { integers[name] = value; }

        public int GetInteger(string name)
        {
            return integers.TryGetValue(name, out int value) ? value : 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;

        internal AnimatorStateInfo(string state) { this.state = state; }

        public bool IsName(string name) { return state == name; }
    }

    public sealed class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }

        public bool Play() { return true; }
    }

    public sealed class AnimationClip : Object { }
}
