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
        public float length { get; internal set; }
        public float normalizedTime { get { return length > 0 ? elapsed / length : 1; } }
        public bool IsName(string name) { return name == state || name == "Base Layer." + state; }
        public int shortNameHash { get { return Animator.StringToHash(state ?? ""); } }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] string state;
        [NonSerialized] float enteredAt;
        [NonSerialized] readonly List<EngineHost.ClipEvent> pending = new List<EngineHost.ClipEvent>();
        [NonSerialized] readonly List<string> triggers = new List<string>();
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        public static int StringToHash(string name) { return Shader.PropertyToID("anim:" + name); }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { Enter(stateName); }
        public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return triggers.Contains(name) || (parameters.TryGetValue(name, out v) && v is bool && (bool)v); }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { float w; return layerWeights.TryGetValue(layerIndex, out w) ? w : layerIndex == 0 ? 1 : 0; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = state, elapsed = Time.time - enteredAt, length = Length(state) };
        }

        static float Length(string s)
        {
            List<EngineHost.ClipEvent> events;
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
                gameObject.SendMessage(e.function, e.arg, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
