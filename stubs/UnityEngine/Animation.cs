// Stand-in for the engine's animation (UnityEngine.Animator, Animation, StateMachineBehaviour): parameters and
// clips are recorded so a test can read them; states and events are the host's to call.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        /// <summary>Every trigger set so far, oldest first.</summary>
        public readonly List<string> Triggers = new List<string>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) => Triggers.Add(name);
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
    }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public sealed class Animation : Behaviour
    {
        /// <summary>The clips asked for so far, by name, oldest first; queued clips included.</summary>
        public readonly List<string> Played = new List<string>();

        public bool Play(string animation) { Played.Add(animation); return true; }
        public void PlayQueued(string animation) => Played.Add(animation);
    }
}
