// Stand-in for Unity's engine (scripts): Behaviour, MonoBehaviour with its messages found by reflection
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), coroutines (by IEnumerator or by name),
// and the inspector attributes the project uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && mb.m_Awoken && gameObject.activeInHierarchy)
                {
                    if (value) mb.Activate(); else mb.Deactivate(false);
                }
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal enum Msg { Awake, OnEnable, Start, Update, OnDisable, OnDestroy }
        static readonly Dictionary<Type, MethodInfo[]> s_Messages = new Dictionary<Type, MethodInfo[]>();
        internal bool m_Awoken, m_Started, m_Live;

        internal void Send(Msg m)
        {
            MethodInfo[] ms;
            Type type = GetType();
            if (!s_Messages.TryGetValue(type, out ms))
            {
                string[] names = Enum.GetNames(typeof(Msg));
                ms = new MethodInfo[names.Length];
                for (int i = 0; i < names.Length; i++)
                    for (Type t = type; t != typeof(MonoBehaviour) && ms[i] == null; t = t.BaseType)
                        ms[i] = t.GetMethod(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                s_Messages[type] = ms;
            }
            // A Start (or other message) declared as IEnumerator is only invoked here, and the
            // enumerator it returns is dropped, so its body never runs; Unity instead runs such a
            // Start as a coroutine.
            if (ms[(int)m] == null) return;
            try { ms[(int)m].Invoke(this, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        // Awake once (also when disabled), then OnEnable when enabled.
        internal void Activate()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                Send(Msg.Awake);
                if (m_Destroyed || !gameObject.activeInHierarchy) return;
            }
            if (enabled && !m_Live) { m_Live = true; Send(Msg.OnEnable); }
        }
        // Deactivating the GameObject (or destroying) also ends the coroutines; disabling does not.
        internal void Deactivate(bool stopCoroutines = true)
        {
            if (m_Live) { m_Live = false; Send(Msg.OnDisable); }
            if (stopCoroutines) StopAllCoroutines();
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                    return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
            }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(c => c.m_Owner == this && c.m_Method == methodName); }
        public void StopAllCoroutines() { Engine.StopCoroutines(c => c.m_Owner == this); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal string m_Method;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal int m_WaitFrame;
        internal Coroutine() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// The menu name is ignored and not kept, unlike Unity, where the attribute keeps it and
        /// exposes it as componentMenu.
        /// </summary>
        public AddComponentMenu(string menuName) { }
    }
}
