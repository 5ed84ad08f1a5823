// Stand-in for the Unity engine: Object and GameObject. No scenes or prefabs exist here, so objects
// are made by code (scene builders registered by the host, Transform.Find, Resources.Load).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Clones a GameObject (name + "(Clone)", active state, children, and components with their
        /// public fields, the Inspector values) into the scene.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            if (go == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null or not a GameObject.");
            }
            GameObject clone = CloneTree(go);
            clone.name = go.name + "(Clone)";
            return clone;
        }

        private static GameObject CloneTree(GameObject original)
        {
            GameObject copy = new GameObject(original.name);
            foreach (Transform child in original.transform.Children)
            {
                GameObject childCopy = CloneTree(child.gameObject);
                childCopy.transform.SetParent(copy.transform);
                childCopy.SetActive(child.gameObject.activeSelf);
            }
            // Fields are set before Awake, as Unity deserializes before it wakes the copy.
            foreach (Component component in original.Components.FindAll(c => !(c is Transform)))
            {
                Component added = (Component)Activator.CreateInstance(component.GetType(), true);
                foreach (System.Reflection.FieldInfo field in component.GetType().GetFields())
                {
                    field.SetValue(added, field.GetValue(component));
                }
                added.Attach(copy);
                copy.Components.Add(added);
                EngineLoop.Added(added);
            }
            return copy;
        }

        /// <summary>Destroys at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            EngineLoop.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Component component = target as Component;
            GameObject go = component != null ? component.gameObject : target as GameObject;
            go.DontDestroy = true;
        }
    }

    public class GameObject : Object
    {
        private readonly Transform _transform;
        private bool _activeSelf = true;
        internal readonly List<Component> Components = new List<Component>();
        internal bool Destroyed;
        internal bool DontDestroy;
        /// <summary>True for Resources placeholders: they are assets, not scene objects.</summary>
        internal bool IsAsset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            IsAsset = isAsset;
            _transform = new Transform();
            _transform.Attach(this);
            Components.Add(_transform);
            if (!isAsset)
            {
                EngineLoop.RootList.Add(this);
            }
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = _transform.parent;
                return _activeSelf && !Destroyed && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>Calls OnEnable / OnDisable on the components whose active state changes.</summary>
        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            EngineLoop.ChangeActivation(this, () => _activeSelf = value);
        }

        /// <summary>Returns the first component of type T; adds one when the object has none.</summary>
        public T GetComponent<T>()
        {
            foreach (Component component in Components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            if (typeof(T).IsAbstract || !typeof(Component).IsAssignableFrom(typeof(T)))
            {
                return default(T);
            }
            return (T)(object)AddComponent(typeof(T));
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the component, then calls Awake and (when active) OnEnable at once.</summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.Attach(this);
            Components.Add(component);
            EngineLoop.Added(component);
            return component;
        }

        /// <summary>Components of type T on this object and its children, depth-first, self first.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (go.Destroyed || (!includeInactive && !go.activeInHierarchy))
            {
                return;
            }
            foreach (Component component in go.Components)
            {
                if (component is T found)
                {
                    result.Add(found);
                }
            }
            foreach (Transform child in go.transform.Children)
            {
                Collect(child.gameObject, includeInactive, result);
            }
        }

        public void SendMessage(string methodName)
        {
            EngineLoop.SendMessage(this, methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            EngineLoop.SendMessage(this, methodName, value, true);
        }

        /// <summary>
        /// Host API: finds an existing object by path ("Root/Child/Grandchild", including inactive
        /// objects); creates nothing, returns null when missing.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject root in EngineLoop.RootList)
            {
                if (root.name == parts[0] && !root.Destroyed)
                {
                    if (parts.Length == 1)
                    {
                        return root;
                    }
                    Transform found = root.transform.FindPath(string.Join("/", parts, 1, parts.Length - 1), false);
                    return found == null ? null : found.gameObject;
                }
            }
            return null;
        }
    }
}
