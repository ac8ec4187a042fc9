// Stand-in for the Unity engine: GameObject, Component, Behaviour and MonoBehaviour, with the
// script messages (Awake, OnEnable, Start, Update, OnDisable), coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        Transform m_Transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = AddComponent<Transform>();
            Engine.s_Objects.Add(this);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            m_ActiveSelf = value;
            Refresh();
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (Transform trans in GetComponentsInChildren<Transform>(true))
            {
                trans.gameObject.m_ActiveSelf = state;
            }
            Refresh();
        }

        internal void Refresh()
        {
            foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>(true))
            {
                behaviour.UpdateState();
            }
        }

        public static GameObject Find(string name)
        {
            // Only a plain name matches; Unity's Find also takes a path such as "Parent/Child",
            // which finds nothing here.
            return Engine.s_Objects.Find(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, unlike Unity, which throws for
            // a tag not set up in the project.
            return Engine.s_Objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component comp = (Component)Activator.CreateInstance(type, true);
            comp.m_GameObject = this;
            if (comp is RectTransform && m_Transform != null)
            {
                RectTransform rect = (RectTransform)comp;
                rect.localPosition = m_Transform.localPosition;
                rect.localRotation = m_Transform.localRotation;
                rect.localScale = m_Transform.localScale;
                rect.SetParent(m_Transform.parent, false);
                foreach (Transform child in m_Transform)
                {
                    child.SetParent(rect, false);
                }
                m_Transform.SetParent(null, false);
                m_Components[m_Components.IndexOf(m_Transform)] = rect;
                m_Transform = rect;
                return rect;
            }
            m_Components.Add(comp);
            if (comp is MonoBehaviour)
            {
                ((MonoBehaviour)comp).UpdateState();
            }
            return comp;
        }

        public T GetComponent<T>()
        {
            foreach (Component comp in m_Components)
            {
                if (comp is T && !comp.m_Destroyed)
                {
                    return (T)(object)comp;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component comp in m_Components)
            {
                if (comp is T && !comp.m_Destroyed)
                {
                    result.Add((T)(object)comp);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            result.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform)
            {
                Collect(child.gameObject, includeInactive, result);
            }
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
                {
                    received |= Engine.Send(behaviour, methodName, value);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value = null)
        {
            m_GameObject.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                if (this is MonoBehaviour)
                {
                    ((MonoBehaviour)this).UpdateState();
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Running;
        [NonSerialized] internal bool m_Started;

        internal void UpdateState()
        {
            if (m_Destroyed || m_GameObject.m_IsAsset || Engine.s_Loading > 0)
            {
                return;
            }
            if (gameObject.activeInHierarchy && !m_Awoken)
            {
                m_Awoken = true;
                Engine.Send(this, "Awake", null);
            }
            bool running = gameObject.activeInHierarchy && enabled && !m_Destroyed;
            if (running != m_Running)
            {
                m_Running = running;
                Engine.Send(this, running ? "OnEnable" : "OnDisable", null);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = Engine.FindMethod(GetType(), methodName, value != null);
            // A name with no matching method throws a NullReferenceException here, where Unity
            // logs an error that the coroutine could not be started.
            IEnumerator routine = (IEnumerator)method.Invoke(this, value != null ? new object[] { value } : null);
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine routine in Engine.s_Coroutines)
            {
                if (routine.m_Owner == this && routine.m_Name == methodName)
                {
                    routine.m_Done = true;
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            // A name with no matching method is dropped without a message when it falls due,
            // unlike Unity, which logs that the method could not be called.
            Engine.s_Invokes.Add(new Engine.Invocation { m_Owner = this, m_Name = methodName, m_Remaining = time });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.s_Invokes.RemoveAll(call => call.m_Owner == this && call.m_Name == methodName);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_Name;
        internal object m_Wait;
        internal float m_Remaining;
        internal bool m_Done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }
}
