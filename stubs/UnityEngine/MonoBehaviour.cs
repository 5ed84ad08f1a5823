// Stand-in for the Unity engine: MonoBehaviour, coroutines and the frame loop that drives the
// messages (Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnApplicationPause), found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        public MonoBehaviour()
        {
        }

        /// <summary>Runs the routine at once up to its first yield; it resumes on later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            EngineLoop.Advance(coroutine);
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal object Waiting;
        internal int YieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
        }
    }

    /// <summary>
    /// Host API: the frame loop. One frame = pending Starts, Update, coroutines, OnGUI, deferred
    /// Destroys, then a pending scene load.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> RootList = new List<GameObject>();
        private static readonly List<Component> PendingStart = new List<Component>();
        private static readonly HashSet<Component> Started = new HashSet<Component>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<Object> DestroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly TimeSpan RequestWait = TimeSpan.FromSeconds(20);
        internal static int FrameCount;
        private static bool _paused;

        /// <summary>Live root objects, in order.</summary>
        public static GameObject[] Roots
        {
            get { return RootList.FindAll(go => !go.Destroyed).ToArray(); }
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        /// <summary>One frame; none runs while the application is paused, as on a phone.</summary>
        public static void Step()
        {
            if (_paused)
            {
                return;
            }
            FrameCount++;
            Input.BeginFrame();

            // Start, before each component's first Update (a Start may add components that start too)
            bool startedAny = true;
            while (startedAny)
            {
                startedAny = false;
                foreach (Component component in PendingStart.ToArray())
                {
                    if (!component.gameObject.Destroyed && component.gameObject.activeInHierarchy)
                    {
                        PendingStart.Remove(component);
                        Started.Add(component);
                        Call(component, "Start", null, false);
                        startedAny = true;
                    }
                }
            }

            // Only Start, Update and OnGUI are sent each frame; FixedUpdate and LateUpdate never
            // run here, unlike Unity.
            foreach (Component component in LiveComponents())
            {
                if (Started.Contains(component) && component.gameObject.activeInHierarchy)
                {
                    Call(component, "Update", null, false);
                }
            }

            foreach (Coroutine coroutine in Coroutines.ToArray())
            {
                // A yielded WWW is waited on through WaitDone with RequestWait; any other yielded
                // value resumes on the next frame, unlike Unity, where a timed wait holds the
                // coroutine for its duration.
                if (coroutine.YieldFrame >= FrameCount)
                {
                    continue;
                }
                WWW www = coroutine.Waiting as WWW;
                if (www != null)
                {
                    www.WaitDone(RequestWait);
                }
                Advance(coroutine);
            }

            foreach (Component component in LiveComponents())
            {
                if (Started.Contains(component) && component.gameObject.activeInHierarchy)
                {
                    Call(component, "OnGUI", null, false);
                }
            }

            while (DestroyQueue.Count > 0)
            {
                Object obj = DestroyQueue[0];
                DestroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }

            SceneManager.FinishLoad();
            Input.EndFrame();
        }

        /// <summary>Destroys everything and clears all engine state (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject root in RootList.ToArray())
            {
                DestroyNow(root);
            }
            RootList.Clear();
            PendingStart.Clear();
            Started.Clear();
            Coroutines.Clear();
            DestroyQueue.Clear();
            FrameCount = 0;
            _paused = false;
            SceneManager.ClearPending();
            Input.Clear();
            Resources.Clear();
            Application.Clear();
            AndroidJavaObject.Recorded.Clear();
            AndroidJavaObject.CallCounts.Clear();
        }

        /// <summary>
        /// Calls OnApplicationPause(paused) on every live component (with no argument if it takes
        /// none); until resumed, frames run nothing, while messages are still delivered.
        /// </summary>
        public static void Pause(bool paused)
        {
            _paused = paused;
            foreach (Component component in LiveComponents())
            {
                Call(component, "OnApplicationPause", paused, true);
            }
        }

        internal static void Added(Component component)
        {
            if (component.gameObject.IsAsset)
            {
                return;
            }
            // Awake runs even on an inactive object, unlike Unity, which defers it until the
            // object first becomes active.
            Call(component, "Awake", null, false);
            if (component.gameObject.activeInHierarchy)
            {
                Call(component, "OnEnable", null, false);
                // As in Unity, a starting object is told the application is not paused.
                Call(component, "OnApplicationPause", false, true);
            }
            PendingStart.Add(component);
        }

        internal static void Advance(Coroutine coroutine)
        {
            Coroutines.Remove(coroutine);
            GameObject owner = coroutine.Owner.gameObject;
            if (owner.Destroyed || !owner.activeInHierarchy)
            {
                return;
            }
            bool more;
            try
            {
                more = coroutine.Routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                return;
            }
            if (more)
            {
                coroutine.Waiting = coroutine.Routine.Current;
                coroutine.YieldFrame = FrameCount;
                Coroutines.Add(coroutine);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            DestroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component component = (Component)obj;
                // Destroying a Transform is silently ignored, unlike Unity, which logs an error
                // and keeps it.
                if (component is Transform || component.gameObject.Destroyed || !component.gameObject.Components.Contains(component))
                {
                    return;
                }
                if (component.gameObject.activeInHierarchy)
                {
                    Call(component, "OnDisable", null, false);
                }
                // No OnDestroy message is sent, unlike Unity, which calls it on each destroyed
                // component.
                component.gameObject.Components.Remove(component);
                return;
            }
            if (go.Destroyed)
            {
                return;
            }
            List<Component> components = new List<Component>();
            List<bool> active = new List<bool>();
            CollectTree(go, components, active);
            for (int i = 0; i < components.Count; i++)
            {
                if (active[i])
                {
                    Call(components[i], "OnDisable", null, false);
                }
            }
            // As with single components, OnDestroy is never sent to this object or its children.
            go.transform.Detach();
            MarkDestroyed(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.Destroyed = true;
            foreach (Component component in go.Components)
            {
                PendingStart.Remove(component);
                Started.Remove(component);
            }
            foreach (Transform child in go.transform.Children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        /// <summary>Applies a change and calls OnEnable/OnDisable where a component's active state changed.</summary>
        internal static void ChangeActivation(GameObject go, Action change)
        {
            List<Component> components = new List<Component>();
            List<bool> before = new List<bool>();
            CollectTree(go, components, before);
            change();
            for (int i = 0; i < components.Count; i++)
            {
                bool after = components[i].gameObject.activeInHierarchy;
                if (after != before[i] && !components[i].gameObject.IsAsset)
                {
                    Call(components[i], after ? "OnEnable" : "OnDisable", null, false);
                }
            }
        }

        private static void CollectTree(GameObject go, List<Component> components, List<bool> active)
        {
            bool isActive = go.activeInHierarchy;
            foreach (Component component in go.Components)
            {
                components.Add(component);
                active.Add(isActive);
            }
            foreach (Transform child in go.transform.Children)
            {
                CollectTree(child.gameObject, components, active);
            }
        }

        private static List<Component> LiveComponents()
        {
            List<Component> components = new List<Component>();
            List<bool> active = new List<bool>();
            foreach (GameObject root in RootList.ToArray())
            {
                CollectTree(root, components, active);
            }
            return components;
        }

        internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue)
        {
            bool received = false;
            // This reaches components of an inactive object too, unlike Unity, which sends no
            // message to inactive objects.
            foreach (Component component in go.Components.ToArray())
            {
                received |= Call(component, methodName, value, hasValue);
            }
            if (!received)
            {
                Log("SendMessage " + methodName + " has no receiver!", "", LogType.Error);
            }
        }

        /// <summary>Calls a message by name, whatever its access; exceptions are logged, as Unity does.</summary>
        private static bool Call(Component component, string methodName, object value, bool hasValue)
        {
            if (component.gameObject.Destroyed)
            {
                return false;
            }
            MethodInfo method = FindMethod(component.GetType(), methodName);
            if (method == null)
            {
                return false;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = null;
            if (parameters.Length == 1)
            {
                Type type = parameters[0].ParameterType;
                args = new object[] { hasValue ? value : (type.IsValueType ? Activator.CreateInstance(type) : null) };
            }
            try
            {
                method.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                LogException(e);
            }
            return true;
        }

        private static MethodInfo FindMethod(Type type, string methodName)
        {
            var key = (type, methodName);
            MethodInfo found;
            if (Methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == methodName && method.GetParameters().Length <= 1 && !method.IsGenericMethodDefinition)
                    {
                        found = method;
                        break;
                    }
                }
            }
            Methods[key] = found;
            return found;
        }

        internal static void LogException(Exception e)
        {
            Log(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception);
        }

        private static void Log(string condition, string stackTrace, LogType type)
        {
            Console.Error.WriteLine(condition);
            if (stackTrace.Length > 0)
            {
                Console.Error.WriteLine(stackTrace);
            }
            Application.RaiseLog(condition, stackTrace, type);
        }
    }
}
