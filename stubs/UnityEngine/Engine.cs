// Stand-in for the Unity engine: the frame loop and its host side (Engine, used by the example
// and the tests only), Time, Debug, Application, Resources and LayerMask.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Host side of the stand-in: Step runs one frame, Reset empties the scene, the assets and the
    /// clock, Click is a tap on an object, and Logs holds what Debug wrote.
    /// </summary>
    public static class Engine
    {
        internal class Invocation
        {
            internal MonoBehaviour m_Owner;
            internal string m_Name;
            internal float m_Remaining;
        }

        internal static List<GameObject> s_Objects = new List<GameObject>();
        internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static List<Invocation> s_Invokes = new List<Invocation>();
        internal static List<Object> s_ToDestroy = new List<Object>();
        internal static Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        internal static int s_Loading;

        public static List<string> Logs = new List<string>();

        public static void Reset()
        {
            s_Objects.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_ToDestroy.Clear();
            s_Assets.Clear();
            Logs.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
        }

        public static void Step(float deltaTime)
        {
            // Destroys asked for between frames are done before the frame starts.
            DestroyPending();
            Coroutine[] coroutines = s_Coroutines.ToArray();
            Invocation[] invokes = s_Invokes.ToArray();
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                behaviours.AddRange(go.GetComponents<MonoBehaviour>());
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.m_Running && !behaviour.m_Started)
                {
                    behaviour.m_Started = true;
                    Send(behaviour, "Start", null);
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.m_Running && behaviour.m_Started)
                {
                    Send(behaviour, "Update", null);
                }
            }
            foreach (Invocation call in invokes)
            {
                call.m_Remaining -= deltaTime;
                if (call.m_Remaining <= 1e-4f && s_Invokes.Remove(call) && call.m_Owner)
                {
                    Send(call.m_Owner, call.m_Name, null);
                }
            }
            foreach (Coroutine routine in coroutines)
            {
                if (routine.m_Done)
                {
                    continue;
                }
                if (!routine.m_Owner || !routine.m_Owner.gameObject.activeInHierarchy)
                {
                    routine.m_Done = true;
                }
                else if (routine.m_Wait is WaitForSeconds)
                {
                    routine.m_Remaining -= deltaTime;
                    if (routine.m_Remaining <= 1e-4f)
                    {
                        Advance(routine);
                    }
                }
                else if (!(routine.m_Wait is Coroutine) || ((Coroutine)routine.m_Wait).m_Done)
                {
                    Advance(routine);
                }
            }
            s_Coroutines.RemoveAll(routine => routine.m_Done);
            DestroyPending();
        }

        static void DestroyPending()
        {
            while (s_ToDestroy.Count > 0)
            {
                Object obj = s_ToDestroy[0];
                s_ToDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        /// <summary>
        /// A tap on the object: "OnMouseUpAsButton" reaches it only through an enabled collider.
        /// </summary>
        public static bool Click(GameObject go)
        {
            Collider collider = go.GetComponent<Collider>();
            if (!collider || !collider.enabled || !go.activeInHierarchy)
            {
                return false;
            }
            go.SendMessage("OnMouseUpAsButton");
            return true;
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform trans in go.GetComponentsInChildren<Transform>(true))
                {
                    foreach (Component comp in trans.gameObject.m_Components.ToArray())
                    {
                        DestroyNow(comp);
                    }
                    trans.gameObject.m_Destroyed = true;
                    s_Objects.Remove(trans.gameObject);
                }
                go.transform.m_Children.Clear();
                if (go.transform.parent != null)
                {
                    go.transform.parent.m_Children.Remove(go.transform);
                }
                return;
            }
            // Only OnDisable is sent to a script that was running; Unity also sends OnDestroy,
            // which this stub never calls, so code in OnDestroy does not run here.
            if (obj is MonoBehaviour && ((MonoBehaviour)obj).m_Running)
            {
                ((MonoBehaviour)obj).m_Running = false;
                Send(obj, "OnDisable", null);
            }
            obj.m_Destroyed = true;
            if (obj is Component && !(obj is Transform))
            {
                ((Component)obj).gameObject.m_Components.Remove((Component)obj);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine coroutine = new Coroutine { m_Owner = owner, m_Routine = routine, m_Name = name };
            s_Coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        static void Advance(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.m_Routine.MoveNext())
                {
                    coroutine.m_Done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                coroutine.m_Done = true;
                return;
            }
            object wait = coroutine.m_Routine.Current;
            if (wait is IEnumerator)
            {
                wait = StartCoroutine(coroutine.m_Owner, (IEnumerator)wait, null);
            }
            if (wait is WaitForSeconds)
            {
                coroutine.m_Remaining = ((WaitForSeconds)wait).m_Seconds;
            }
            coroutine.m_Wait = wait;
        }

        internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && method.GetParameters().Length == (withArgument ? 1 : 0))
                    {
                        return method;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Calls a script message by name, as the engine does; an exception is logged, not thrown.
        /// </summary>
        internal static bool Send(Object target, string name, object value)
        {
            MethodInfo method = FindMethod(target.GetType(), name, value != null) ?? FindMethod(target.GetType(), name, false);
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 1 ? new object[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
            return true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message);
        }

        public static void LogWarning(object message)
        {
            // Warnings and errors reach Logs and the console as text with a prefix, unlike Unity,
            // which keeps the message as given and marks its kind separately.
            Write("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Write("Error: " + message);
        }

        static void Write(object message)
        {
            Engine.Logs.Add(message + string.Empty);
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// The folder of the app's data; the host points it where it wants.
        /// </summary>
        public static string dataPath = Directory.GetCurrentDirectory();

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Object asset;
            return Engine.s_Assets.TryGetValue(path, out asset) ? asset : null;
        }

        /// <summary>
        /// Host side: fills the asset table. A GameObject given here leaves the scene and becomes
        /// a prefab.
        /// </summary>
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject)
            {
                foreach (Transform trans in ((GameObject)asset).GetComponentsInChildren<Transform>(true))
                {
                    trans.gameObject.m_IsAsset = true;
                    Engine.s_Objects.Remove(trans.gameObject);
                }
            }
            Engine.s_Assets[path] = asset;
        }
    }

    public static class LayerMask
    {
        /// <summary>
        /// Only Unity's built-in layer names are known, so a user layer set up in a project gives
        /// -1 here, where Unity gives its index.
        /// </summary>
        static readonly string[] s_Layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(s_Layers, layerName);
        }
    }
}
