// Stand-in for Unity's coroutines and yield instructions (Coroutine, WaitForSeconds in scaled
// time, WaitUntil, AsyncOperation), run by Host's frame loop.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_Method;
        internal bool m_Done;
        object m_Wait;
        float m_Until;
        int m_Frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Method = method;
        }

        internal void Stop()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
        }

        // Whether what the routine waits for has come; it never resumes in the frame it yielded.
        internal bool Ready()
        {
            if (m_Frame == Host.s_Frame) return false;
            switch (m_Wait)
            {
                case WaitForSeconds w: return Time.time >= m_Until - 1e-5f;
                case WaitUntil u: return u.m_Predicate();
                case Coroutine c: return c.m_Done;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        internal void Advance()
        {
            bool more;
            try
            {
                more = m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || m_Done)
            {
                Stop();
                return;
            }
            m_Frame = Host.s_Frame;
            m_Wait = m_Routine.Current;
            if (m_Wait is WaitForSeconds w) m_Until = Time.time + w.m_Seconds;
            else if (m_Wait is IEnumerator nested) m_Wait = Host.StartCoroutine(m_Owner, nested, null);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>
    /// Unity's WaitUntil is a CustomYieldInstruction, so it is also an IEnumerator that Unity polls
    /// through keepWaiting. This one is a plain class that Coroutine.Ready calls directly, so
    /// Advance never starts it as a nested routine.
    /// </summary>
    public sealed class WaitUntil
    {
        internal readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
    }

    // A scene load under way (SceneManager.LoadSceneAsync) or a web request (SendWebRequest).
    public class AsyncOperation : YieldInstruction
    {
        internal string m_Scene;
        internal Func<bool> m_Finished;
        float m_Progress;
        bool m_Done;

        public bool allowSceneActivation { get; set; } = true;

        public float progress { get { return m_Done ? 1 : m_Progress; } }

        public bool isDone { get { return m_Done || (m_Finished != null && m_Finished()); } }

        // A scene load creeps to 0.9 over a few frames and then waits for allowSceneActivation.
        internal void Tick()
        {
            if (m_Progress < 0.9f) m_Progress = Math.Min(0.9f, m_Progress + 0.1f);
            else if (allowSceneActivation)
            {
                Host.s_PendingAsync = null;
                Host.s_PendingScene = m_Scene;
                m_Done = true;
            }
        }
    }
}
