// Stand-in for the engine: coroutines and what they can yield. yield null (or any other value)
// waits for the next frame, WaitForSeconds for that much scaled time, WaitForEndOfFrame for the end
// of the current frame, a nested IEnumerator or a Coroutine until it has finished.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static List<Coroutine> s_Running = new List<Coroutine>();

        internal MonoBehaviour m_Owner;
        internal bool m_Done;
        Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait;
        float m_ResumeTime;
        int m_ResumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
            s_Running.Add(this);
        }

        /// <summary>Runs the routine to its next yield; a nested IEnumerator runs at once, inside it.</summary>
        internal void Advance()
        {
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    m_Done = true;
                    Lifecycle.LogException(e);
                    return;
                }
                if (m_Done)
                    return;
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0)
                        m_Done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    m_Stack.Push((IEnumerator)current);
                    continue;
                }
                m_Wait = current;
                m_ResumeFrame = Time.s_Frame + 1;
                if (current is WaitForSeconds)
                    m_ResumeTime = Time.time + ((WaitForSeconds)current).m_Seconds;
                else if (current is WaitForEndOfFrame && !Lifecycle.s_InEndOfFrame)
                    m_ResumeFrame = Time.s_Frame;
                return;
            }
        }

        bool CanResume(bool endOfFrame)
        {
            if (m_Wait is WaitForEndOfFrame)
                return endOfFrame && Time.s_Frame >= m_ResumeFrame;
            if (endOfFrame)
                return false;
            if (m_Wait is Coroutine)
                return ((Coroutine)m_Wait).m_Done;
            if (m_Wait is AsyncOperation)
                return ((AsyncOperation)m_Wait).isDone;
            if (Time.s_Frame < m_ResumeFrame)
                return false;
            return !(m_Wait is WaitForSeconds) || Time.time >= m_ResumeTime;
        }

        /// <summary>Resumes the coroutines whose wait is over: the frame's pass, or the end-of-frame pass.</summary>
        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine co in s_Running.ToArray())
                if (!co.m_Done && co.CanResume(endOfFrame))
                    co.Advance();
            s_Running.RemoveAll(co => co.m_Done);
        }
    }
}
