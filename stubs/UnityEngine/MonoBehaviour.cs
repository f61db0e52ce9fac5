// Stand-in for the Unity engine (UnityEngine): MonoBehaviour with coroutines and invokes, and the
// yield instructions a coroutine waits on. Host resumes them in the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal string mMethodName;
        internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal object mWait;
        internal float mWaitUntil;
        internal int mSteppedFrame = -1;
        internal bool mDone;

        // Runs until the next yield; a yielded IEnumerator runs nested, its parent going on after it.
        internal void Step()
        {
            mSteppedFrame = Time.frameCount;
            while (!mDone)
            {
                IEnumerator top = mStack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    mDone = true;
                    return;
                }
                if (!moved)
                {
                    mStack.Pop();
                    mDone = mStack.Count == 0;
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    mStack.Push(nested);
                    continue;
                }
                mWait = yielded;
                WaitForSeconds seconds = yielded as WaitForSeconds;
                if (seconds != null)
                {
                    mWaitUntil = Time.time + seconds.mSeconds;
                }
                return;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;
        internal bool mLive;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = Host.FindMethod(GetType(), methodName);
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            return Host.StartCoroutine(this, (IEnumerator)method.Invoke(this, args), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Host.StopCoroutines(c => c.mOwner == this && c.mMethodName == methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Host.StopCoroutines(c => c.mOwner == this && c.mRoutine == routine);
        }

        /// <summary>
        /// Stops the given coroutine whichever behaviour started it, unlike Unity, which stops it
        /// only when this is called on the behaviour that started it.
        /// </summary>
        public void StopCoroutine(Coroutine routine)
        {
            Host.StopCoroutines(c => c == routine);
        }

        public void StopAllCoroutines()
        {
            Host.StopCoroutines(c => c.mOwner == this);
        }

        public void Invoke(string methodName, float time)
        {
            Host.AddInvoke(this, methodName, time);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
