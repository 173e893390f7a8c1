// Plain stand-in for the Unity engine API, written from the client's calls.
// Animator and Animation hold their parameters and the state or clip last played; no animation
// moves anything.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_name;

        public bool IsName(string name) => m_name != null && (m_name == name || m_name.EndsWith("." + name));
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();

        public AnimatorCullingMode cullingMode { get; set; }

        public void SetBool(string name, bool value) => m_parameters[name] = value;
        public void SetInteger(string name, int value) => m_parameters[name] = value;
        public int GetInteger(string name) => m_parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetFloat(string name, float value) => m_parameters[name] = value;
        public float GetFloat(string name) => m_parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetTrigger(string name) => m_parameters[name] = true;

        /// <summary>Would play the state; with no animator controller here, it records nothing.</summary>
        public void Play(string stateName) { }
    }

    public class AnimationState
    {
        internal AnimationState(string name) { this.name = name; }
        public string name { get; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float length { get; set; }
    }

    /// <summary>Plays named states; with no clip data a state lasts its length (0 unless set), so it ends at once.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
        string m_playing;
        float m_start;

        public AnimationState this[string name]
        {
            get
            {
                if (!m_states.TryGetValue(name, out var s)) m_states[name] = s = new AnimationState(name);
                return s;
            }
        }

        public bool isPlaying => m_playing != null && Time.time - m_start < this[m_playing].length;

        /// <summary>Plays the default clip (named after the object here, as no clip is loaded).</summary>
        public bool Play() => Play(name);

        public bool Play(string animation)
        {
            m_playing = animation;
            m_start = Time.time;
            return true;
        }

        public void Stop() => m_playing = null;

        /// <summary>Would pose the object at the enabled states' times; nothing moves here.</summary>
        public void Sample() { }
    }

    /// <summary>A script on an animator state; the engine calls its overrides as states begin, run and end.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}

namespace UnityEngine.Animations
{
    public struct ConstraintSource
    {
        public Transform sourceTransform { get; set; }
        public float weight { get; set; }
    }

    public sealed class PositionConstraint : Behaviour
    {
        readonly List<ConstraintSource> m_sources = new List<ConstraintSource>();

        public Vector3 translationOffset { get; set; }
        public int AddSource(ConstraintSource source) { m_sources.Add(source); return m_sources.Count - 1; }
    }
}
