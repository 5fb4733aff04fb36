// Stand-in for the Unity engine: MonoBehaviour, its messages, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        Action update;
        bool updateLooked;

        /// <summary>
        /// Runs the body at once up to its first yield; an inactive object starts nothing.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            World.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine.owner == this) routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in World.coroutines)
            {
                if (c.owner == this) c.done = true;
            }
        }

        public static void print(object message) { Debug.Log(message); }

        internal void Wake()
        {
            awoken = true;
            Call("Awake");
            if (enabled && m_GameObject.activeInHierarchy) Call("OnEnable");
        }

        internal void Call(string message)
        {
            MethodInfo method = Messages.Find(GetType(), message, Type.EmptyTypes);
            if (method != null) World.Run(() => method.Invoke(this, null), this);
        }

        internal void CallUpdate()
        {
            if (!updateLooked)
            {
                updateLooked = true;
                MethodInfo method = Messages.Find(GetType(), "Update", Type.EmptyTypes);
                if (method != null) update = (Action)method.CreateDelegate(typeof(Action), this);
            }
            if (update != null) World.Run(update, this);
        }

        internal override void OnEnabledChanged()
        {
            if (awoken && m_GameObject.activeInHierarchy && enabled) Call("OnEnable");
        }
    }

    /// <summary>
    /// Finds a message method by name, public or private, from the class itself up its bases.
    /// </summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo Find(Type type, string name, Type[] parameters)
        {
            MethodInfo found;
            if (cache.TryGetValue((type, name), out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
                if (found != null) break;
            }
            cache[(type, name)] = found;
            return found;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame }

        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        internal Wait wait;
        internal float resumeTime;
        internal int yieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>
        /// Runs the body to its next yield and notes what it waits for.
        /// </summary>
        internal void Step()
        {
            bool more = false;
            World.Run(() => more = routine.MoveNext(), owner);
            if (!more)
            {
                done = true;
                return;
            }
            yieldFrame = World.frame;
            object current = routine.Current;
            if (current is WaitForSeconds)
            {
                wait = Wait.Seconds;
                resumeTime = Time.time + ((WaitForSeconds)current).seconds;
            }
            else if (current is WaitForEndOfFrame)
            {
                wait = Wait.EndOfFrame;
            }
            else
            {
                // Every other yielded value, a nested Coroutine included, resumes on the next
                // frame here, whereas Unity waits for a yielded Coroutine to finish.
                wait = Wait.NextFrame;
            }
        }
    }
}
