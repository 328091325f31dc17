// Stands in for UnityEngine.MonoBehaviour and coroutines: StartCoroutine, yield instructions, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return StartRoutine(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return r is IEnumerator ? StartRoutine((IEnumerator)r, methodName) : null;
        }
        Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (go == null || !go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = this, root = routine, methodName = methodName };
            c.stack.Push(routine);
            EngineHost.coroutines.Add(c);
            EngineHost.Advance(c);
            return c;
        }
        public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, c => c.methodName == methodName); }
        public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutines(this, c => c.root == routine); }
        public void StopCoroutine(Coroutine routine) { EngineHost.StopCoroutines(this, c => c == routine); }
        public void StopAllCoroutines() { EngineHost.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.invokes.Add(new EngineHost.InvokeEntry { owner = this, method = methodName, due = Time.timeD + time, rate = repeatRate });
        }
        public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
        public bool IsInvoking() { return EngineHost.invokes.Exists(i => i.owner == this); }
        public bool IsInvoking(string methodName) { return EngineHost.invokes.Exists(i => i.owner == this && i.method == methodName); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        internal object waitOn;
        internal int resumeFrame;
        internal double resumeTime;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone { get { return done; } }
        /// <summary>
        /// Progress here is only 0 or 1, unlike Unity, which reports how far the operation has got
        /// in between.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
        public int priority { get; set; }
    }
}
