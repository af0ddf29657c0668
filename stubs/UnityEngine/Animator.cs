// Stand-in for the engine: an animator that only keeps its parameters and current state. Nothing
// plays; a trigger moves to the state that the controller table names for it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>One row of the controller table: trigger, fired in fromState (any state when empty), leads to toState.</summary>
        [Serializable]
        public class Transition
        {
            public string trigger;
            public string fromState;
            public string toState;
        }

        [SerializeField]
        List<Transition> transitions = new List<Transition>();

        [NonSerialized]
        Dictionary<string, bool> bools;
        [NonSerialized]
        Dictionary<string, float> floats;
        [NonSerialized]
        string state;

        /// <summary>
        /// For the host's scene wiring: adds a row to the controller table. fromState null or empty
        /// lets the trigger fire in any state; a row for the current state wins over such a row.
        /// </summary>
        public void AddTransition(string trigger, string fromState, string toState)
        {
            transitions.Add(new Transition { trigger = trigger, fromState = fromState, toState = toState });
        }

        Dictionary<string, bool> Bools { get { return bools ?? (bools = new Dictionary<string, bool>()); } }
        Dictionary<string, float> Floats { get { return floats ?? (floats = new Dictionary<string, float>()); } }

        public void SetBool(string name, bool value) { Bools[name] = value; }

        public bool GetBool(string name)
        {
            bool value;
            return Bools.TryGetValue(name, out value) && value;
        }

        public void SetFloat(string name, float value) { Floats[name] = value; }

        public float GetFloat(string name)
        {
            float value;
            return Floats.TryGetValue(name, out value) ? value : 0f;
        }

        /// <summary>Moves to the state the table names for this trigger in the current state; a trigger with no row does nothing.</summary>
        public void SetTrigger(string name)
        {
            Transition any = null;
            foreach (Transition t in transitions)
            {
                if (t.trigger != name)
                    continue;
                if (t.fromState == state && !string.IsNullOrEmpty(state))
                {
                    state = t.toState;
                    return;
                }
                if (string.IsNullOrEmpty(t.fromState) && any == null)
                    any = t;
            }
            if (any != null)
                state = any.toState;
        }

        /// <summary>Sets the current state; there is one layer and nothing plays, so layer and normalizedTime change nothing.</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state == null ? 0 : StringToHash(state));
        }

        /// <summary>A fixed 32-bit FNV-1a hash of the name, the same in every run.</summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash ^= c;
                hash *= 16777619;
            }
            return (int)hash;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly int m_Name;

        internal AnimatorStateInfo(int shortNameHash) { m_Name = shortNameHash; }

        public int shortNameHash { get { return m_Name; } }
    }
}
