// Stand-in for Unity's animation: legacy Animation (clips with a length and AnimationEvents that
// fire by SendMessage at their time), an Animator whose current state follows its parameters by the
// rules its view gives, and AnimationCurve. No pose is computed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Once, Loop, ClampForever }

    public enum QueueMode { PlayNow }

    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
        public float floatParameter;
    }

    // A clip asset: its length, how it wraps, and the events added to it (shared by every user).
    public sealed class AnimationClip : Object
    {
        public float length = 1;
        public WrapMode wrapMode;
        readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public AnimationEvent[] events { get { return m_Events.ToArray(); } }

        public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }

        // A view writes a clip as "name length [loop]".
        internal static AnimationClip FromView(string text)
        {
            string[] p = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return new AnimationClip
            {
                name = p[0],
                length = float.Parse(p[1], CultureInfo.InvariantCulture),
                wrapMode = p.Length > 2 && p[2] == "loop" ? WrapMode.Loop : WrapMode.Once
            };
        }
    }

    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip) { this.clip = clip; }

        public AnimationClip clip { get; }

        public string name { get { return clip.name; } }

        public float speed { get; set; } = 1;

        public float time { get; set; }

        public float length { get { return clip.length; } }

        internal bool m_Playing;
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public AnimationClip[] clips = new AnimationClip[0];
        public bool playAutomatically = true;
        [NonSerialized] List<AnimationState> m_States;

        List<AnimationState> States
        {
            get
            {
                if (m_States == null)
                {
                    m_States = new List<AnimationState>();
                    foreach (AnimationClip c in clips.Concat(new[] { clip }))
                        if (c != null && m_States.All(s => s.clip != c)) m_States.Add(new AnimationState(c));
                }
                return m_States;
            }
        }

        public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

        public AnimationState this[string name] { get { return States.FirstOrDefault(s => s.name == name); } }

        public bool isPlaying { get { return States.Any(s => s.m_Playing); } }

        public bool IsPlaying(string name) { return this[name]?.m_Playing == true; }

        public bool Play() { return clip != null && Play(clip.name); }

        // Stops the others; a state that is already playing goes on from where it is.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState s in States)
                if (s != state) s.m_Playing = false;
            if (!state.m_Playing) Begin(state);
            return true;
        }

        /// <summary>
        /// fadeLength is ignored and there is no blend, unlike Unity, which fades the clip in over
        /// that many seconds: here the named clip starts at once and the others stop.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }

        // PlayNow starts a fresh run of the clip at once.
        public void CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
        {
            AnimationState state = this[animation];
            if (state == null) return;
            state.m_Playing = false;
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState s in States)
            {
                s.m_Playing = false;
                s.time = 0;
            }
        }

        void Begin(AnimationState state)
        {
            state.time = 0;
            state.m_Playing = true;
            Fire(state, -1, 0);
        }

        void Fire(AnimationState state, float from, float to)
        {
            foreach (AnimationEvent e in state.clip.events)
                if (e.time > from && e.time <= to && state.m_Playing)
                    Host.SendMessage(gameObject, e.functionName, e.floatParameter);
        }

        internal override bool Ticks { get { return true; } }

        internal override void EngineEnable()
        {
            if (playAutomatically && clip != null && !isPlaying) Play();
        }

        internal override void EngineUpdate()
        {
            foreach (AnimationState state in States.ToArray())
            {
                if (!state.m_Playing) continue;
                float from = state.time;
                float to = from + Time.deltaTime * state.speed;
                float length = Math.Max(state.clip.length, 1e-4f);
                if (to < length)
                {
                    state.time = to;
                    Fire(state, from, to);
                    continue;
                }
                Fire(state, from, length);
                if (state.clip.wrapMode == WrapMode.Loop)
                {
                    state.time = to % length;
                    Fire(state, -1, state.time);
                }
                else if (state.clip.wrapMode == WrapMode.ClampForever) state.time = length;
                else
                {
                    state.m_Playing = false;
                    state.time = 0;
                }
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;

        // Takes "Base Layer.Idle" or "Idle".
        public bool IsName(string name)
        {
            return name == m_Name || name == "Base Layer." + m_Name;
        }
    }

    // Parameters and a current state chosen by the view's rules: "State: Param !Param; State2: ...",
    // the first rule whose conditions all hold (bool true, number not 0) wins, else the last state.
    public sealed class Animator : Behaviour
    {
        public string rules = "Idle";
        /// <summary>
        /// Nothing in this stub reads speed, unlike Unity, where it scales the Animator's playback
        /// rate.
        /// </summary>
        public float speed = 1;
        [NonSerialized] readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();

        public void SetBool(string name, bool value) { m_Params[name] = value ? 1 : 0; }

        public bool GetBool(string name) { return m_Params.TryGetValue(name, out float v) && v != 0; }

        public void SetInteger(string name, int value) { m_Params[name] = value; }

        // As in Unity (keepAnimatorStateOnDisable off), a disabled Animator goes back to its defaults.
        internal override void EngineDisable() { m_Params.Clear(); }

        /// <summary>
        /// layerIndex is ignored, unlike Unity, where each layer has its own current state; here
        /// every index gets the state that the rules choose.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string state = null;
            foreach (string rule in rules.Split(';'))
            {
                string[] parts = rule.Split(':');
                state = parts[0].Trim();
                if (parts.Length < 2) break;
                bool holds = true;
                foreach (string cond in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    bool not = cond.StartsWith("!");
                    bool set = GetBool(cond.TrimStart('!'));
                    holds &= set != not;
                }
                if (holds) break;
            }
            return new AnimatorStateInfo { m_Name = state };
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        // Keys as time,value pairs, evaluated piecewise linearly and held at the ends.
        public Vector2[] keys = new Vector2[0];

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].x) return keys[0].y;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].x)
                {
                    Vector2 a = keys[i - 1], b = keys[i];
                    return a.y + (b.y - a.y) * (time - a.x) / Math.Max(b.x - a.x, 1e-6f);
                }
            return keys[keys.Length - 1].y;
        }
    }
}
