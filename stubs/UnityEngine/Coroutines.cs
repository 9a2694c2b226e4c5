// Stand-in for UnityEngine's coroutine types (Unity is not on this machine): Coroutine,
// WaitForSeconds (scaled time) and the rules for when a yielded coroutine resumes.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// A Coroutine records what its routine last yielded and the frame it yielded in; Ready tells
    /// the engine when to call Step again, and a coroutine that finishes steps the one waiting on
    /// it at once.
    /// </summary>
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        Coroutine waiter;
        object wait;
        int frame;
        float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // Whether what it last yielded is over (checked once a frame, after Update).
        internal bool Ready
        {
            get
            {
                if (wait is WaitForSeconds)
                {
                    return Time.time >= until && Time.frameCount > frame;
                }
                if (wait is Coroutine c)
                {
                    return c.done;
                }
                if (wait is AsyncOperation a)
                {
                    return a.isDone;
                }
                return Time.frameCount > frame;
            }
        }

        // Runs the routine to its next yield.
        internal void Step()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.Report(e);
                more = false;
            }
            if (done)
            {
                return;
            }
            if (!more)
            {
                done = true;
                if (waiter != null && !waiter.done)
                {
                    waiter.Step();
                }
                return;
            }
            wait = routine.Current;
            frame = Time.frameCount;
            if (wait is WaitForSeconds w)
            {
                until = Time.time + w.seconds;
            }
            else if (wait is Coroutine c && !c.done)
            {
                c.waiter = this;
            }
        }
    }
}
