// Stand-in for the engine's coroutines and yield instructions (realtime waits, end of frame, async operations).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Runs coroutines that Engine.Frame resumes: each Coroutine steps its IEnumerator to the next
    /// yield, records what it waits for, and ResumeAll steps the ready ones once after Update and
    /// once at end of frame, while a finished child resumes its waiting parent at once.
    /// </summary>
    public class YieldInstruction { }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) => waitTime = time;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private enum Wait { Frame, Realtime, EndOfFrame, Operation, Child }

        private static readonly List<Coroutine> _running = new List<Coroutine>();
        private readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        private bool _done;
        private Coroutine _waiter;
        private Wait _wait;
        private int _frame;
        private double _until;
        private AsyncOperation _operation;

        private Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
        }

        /// <summary>Runs the routine at once up to its first yield, like the engine.</summary>
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner._destroyed || !owner.gameObject.IsLive || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            (owner._coroutines ??= new List<Coroutine>()).Add(c);
            _running.Add(c);
            c.Step();
            return c;
        }

        internal void Stop()
        {
            _done = true;
            _owner._coroutines?.Remove(this);
        }

        private void Step()
        {
            while (!_done)
            {
                bool more;
                try
                {
                    more = _routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (_done) return;
                if (!more)
                {
                    Stop();
                    Coroutine waiter = _waiter;
                    _waiter = null;
                    if (waiter != null && !waiter._done) waiter.Step();
                    return;
                }
                _frame = Engine.FrameCount + 1;
                switch (_routine.Current)
                {
                    case WaitForSecondsRealtime w:
                        _wait = Wait.Realtime;
                        _until = Time._unscaledTime + w.waitTime;
                        return;
                    case WaitForEndOfFrame:
                        _wait = Wait.EndOfFrame;
                        if (Engine.InFrame && !Engine.InEndOfFrame) _frame = Engine.FrameCount;
                        return;
                    case AsyncOperation op:
                        _wait = Wait.Operation;
                        _operation = op;
                        return;
                    case Coroutine child:
                        if (WaitFor(child)) return;
                        break;
                    case IEnumerator nested:
                        if (WaitFor(Start(_owner, nested))) return;
                        break;
                    // Any other yielded value, null included, waits one frame; WaitForSeconds and
                    // WaitForFixedUpdate, which the engine honours, have no case here.
                    default:
                        _wait = Wait.Frame;
                        return;
                }
            }
        }

        /// <summary>False when the child has already ended, so the caller goes on at once.</summary>
        private bool WaitFor(Coroutine child)
        {
            if (child == null || child._done) return false;
            _wait = Wait.Child;
            child._waiter = this;
            return true;
        }

        private bool Ready(bool endOfFrame)
        {
            if (_wait == Wait.EndOfFrame) return endOfFrame && Engine.FrameCount >= _frame;
            if (endOfFrame || _wait == Wait.Child || Engine.FrameCount < _frame) return false;
            switch (_wait)
            {
                case Wait.Realtime: return Time._unscaledTime + 1e-5 >= _until;
                case Wait.Operation: return _operation.isDone;
                default: return true;
            }
        }

        internal static void ResumeAll(bool endOfFrame)
        {
            foreach (Coroutine c in _running.ToArray())
                if (!c._done && c.Ready(endOfFrame)) c.Step();
            _running.RemoveAll(c => c._done);
        }
    }
}
