// Stand-in for coroutine yield types (UnityEngine): Coroutine, YieldInstruction, WaitForSeconds, AsyncOperation and friends.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, EndOfFrame, Seconds, Coroutine, Async }

        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_root;
        internal readonly string m_methodName;
        internal readonly List<IEnumerator> m_stack = new List<IEnumerator>();
        internal bool m_done;
        internal Wait m_wait;
        internal int m_yieldFrame;
        internal int m_resumeFrame;
        internal float m_resumeTime;
        internal Coroutine m_waitCoroutine;
        internal AsyncOperation m_waitAsync;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner;
            m_root = routine;
            m_methodName = methodName;
            m_stack.Add(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A background operation; the stand-in part that owns it calls Complete() when it is done.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;

        /// <summary>
        /// Marks the operation done whatever allowSceneActivation says, whereas Unity holds a scene
        /// load at 0.9 progress and not done while that flag is false.
        /// </summary>
        internal void Complete()
        {
            if (isDone) return;
            progress = 1f;
            isDone = true;
        }
    }
}
