// Stand-in for Unity's coroutines: Coroutine, YieldInstruction, CustomYieldInstruction and the
// WaitFor* / WaitUntil / WaitWhile kinds, plus the scheduler the Engine's frame drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Start runs a routine at once up to its first yield, and SetWait turns each yielded value
    /// into a wait kind: a timed wait, a custom instruction, another coroutine, an AsyncOperation,
    /// end of frame or fixed update. A yielded plain IEnumerator becomes a child coroutine that is
    /// stepped straight away. RunFixed, RunNormal and RunEndOfFrame resume the routines whose wait
    /// is over. RunNormal passes over any routine that yielded in the current frame, so a null
    /// yield resumes one frame later. An exception thrown inside a routine is reported and ends
    /// that routine.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
        internal virtual void OnYield() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        internal override void OnYield() => until = Engine.unscaledTime + waitTime;
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Engine.unscaledTime + waitTime;
                bool wait = Engine.unscaledTime < until - 1e-5;
                if (!wait) until = -1;
                return wait;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Next, Seconds, Custom, Routine, Async, EndOfFrame, Fixed }
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool finished, stopped, running;
        internal Wait wait;
        internal object waitObj;
        internal double until;
        internal int yieldFrame;
        internal Coroutine nested;   // child made for a yielded plain IEnumerator; stops with this one
        internal Coroutine() { }
    }

    internal static class Scheduler
    {
        static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            all.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            if (co.finished) return;
            co.finished = co.stopped = true;
            all.Remove(co);
            if (co.nested != null) Stop(co.nested);
        }
        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in all.Where(c => c.owner == (object)owner && c.routine == routine).ToArray()) Stop(co);
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in all.Where(c => c.owner == (object)owner).ToArray()) Stop(co);
        }

        static void Step(Coroutine co)
        {
            if (co.running || co.finished) return;
            bool more;
            co.running = true;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Engine.ReportException(e); more = false; }
            finally { co.running = false; }
            if (co.finished) return; // stopped while running
            if (!more) { Finish(co); return; }
            SetWait(co, co.routine.Current);
        }

        static void Finish(Coroutine co)
        {
            co.finished = true;
            all.Remove(co);
            foreach (var w in all.Where(c => c.wait == Coroutine.Wait.Routine && c.waitObj == co).ToArray())
                if (!w.finished && !w.running) Step(w);
        }

        static void SetWait(Coroutine co, object y)
        {
            co.yieldFrame = Engine.frameCount;
            co.waitObj = y;
            co.nested = null;
            switch (y)
            {
                case null: co.wait = Coroutine.Wait.Next; break;
                case WaitForSeconds w: co.wait = Coroutine.Wait.Seconds; co.until = Engine.time + w.seconds; break;
                case WaitForEndOfFrame: co.wait = Coroutine.Wait.EndOfFrame; break;
                case WaitForFixedUpdate: co.wait = Coroutine.Wait.Fixed; break;
                case Coroutine c: co.wait = c.finished ? Coroutine.Wait.Next : Coroutine.Wait.Routine; break;
                case AsyncOperation: co.wait = Coroutine.Wait.Async; break;
                case CustomYieldInstruction cy: cy.OnYield(); co.wait = Coroutine.Wait.Custom; break;
                case IEnumerator e:
                    var child = new Coroutine { owner = co.owner, routine = e };
                    all.Add(child);
                    co.nested = child; co.waitObj = child; co.wait = Coroutine.Wait.Routine;
                    Step(child);
                    if (child.finished) co.wait = Coroutine.Wait.Next;
                    break;
                default: co.wait = Coroutine.Wait.Next; break;
            }
        }

        static bool Ready(Coroutine co)
        {
            try
            {
                switch (co.wait)
                {
                    case Coroutine.Wait.Next: return true;
                    case Coroutine.Wait.Seconds: return Engine.time >= co.until - 1e-5;
                    case Coroutine.Wait.Custom: return !((CustomYieldInstruction)co.waitObj).keepWaiting;
                    case Coroutine.Wait.Routine: var c = (Coroutine)co.waitObj; return c.finished && !c.stopped;
                    case Coroutine.Wait.Async: return ((AsyncOperation)co.waitObj).isDone;
                    default: return false;
                }
            }
            catch (Exception e) { Engine.ReportException(e); return true; }
        }

        static void RunPhase(Func<Coroutine, bool> pick)
        {
            foreach (var co in all.Where(pick).ToArray())
                if (!co.finished && !co.running && pick(co)) Step(co);
        }

        internal static void RunFixed() => RunPhase(c => c.wait == Coroutine.Wait.Fixed);
        internal static void RunEndOfFrame() => RunPhase(c => c.wait == Coroutine.Wait.EndOfFrame);
        internal static void RunNormal()
        {
            foreach (var co in all.ToArray())
                if (!co.finished && !co.running && co.yieldFrame < Engine.frameCount && co.wait < Coroutine.Wait.EndOfFrame && Ready(co)) Step(co);
        }
    }
}
