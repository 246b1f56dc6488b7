// Stand-in for the Unity engine: Animator (keeps its state and parameters; a trigger enters the
// state of its name on the next frame, in the order set; a state's clip events from EngineHost.AddClipEvent are sent
// to its GameObject after their time), AnimatorStateInfo, StateMachineBehaviour.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        internal float elapsed;
        internal float length;
        public float normalizedTime { get { return length > 0 ? elapsed / length : 1; } }
        public bool IsName(string name) { return name == state; }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] string state;
        [NonSerialized] float enteredAt;
        [NonSerialized] readonly List<EngineHost.ClipEvent> pending = new List<EngineHost.ClipEvent>();
        [NonSerialized] readonly List<string> triggers = new List<string>();
        [NonSerialized] readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void Play(string stateName) { Enter(stateName); }
        public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { bool v; return triggers.Contains(name) || (parameters.TryGetValue(name, out v) && v); }
        /// <summary>
        /// The weight is ignored in this stub, unlike Unity, where it sets how much that layer's
        /// animation counts.
        /// </summary>
        public void SetLayerWeight(int layerIndex, float weight) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = state, elapsed = Time.time - enteredAt, length = Length(state) };
        }

        static float Length(string s)
        {
            List<EngineHost.ClipEvent> events;
            // Here a state's length is the time of its latest clip event, at least 1 second:
            // events at 0.5 and 2.5 give 2.5, and no events give 1. Unity instead uses the clip's
            // own length.
            return s != null && EngineHost.clipEvents.TryGetValue(s, out events) && events.Count > 0 ? Math.Max(1, events.Max(e => e.time)) : 1;
        }

        void Enter(string s)
        {
            state = s;
            enteredAt = Time.time;
            pending.Clear();
            List<EngineHost.ClipEvent> events;
            if (EngineHost.clipEvents.TryGetValue(s, out events)) pending.AddRange(events.OrderBy(e => e.time));
            Fire();
        }

        /// <summary>One animation frame: pending triggers enter their states, due clip events are sent.</summary>
        internal void Tick()
        {
            foreach (string t in triggers.ToArray())
            {
                triggers.Remove(t);
                Enter(t);
            }
            Fire();
        }

        void Fire()
        {
            while (pending.Count > 0 && !destroyed && pending[0].time <= Time.time - enteredAt)
            {
                EngineHost.ClipEvent e = pending[0];
                pending.RemoveAt(0);
                gameObject.SendMessage(e.function);
            }
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
