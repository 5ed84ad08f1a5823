// Stand-in for the Unity engine: Component and Transform (the named hierarchy).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject _gameObject;

        internal void Attach(GameObject go)
        {
            _gameObject = go;
        }

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localScale = Vector3.one;
        public Vector3 localPosition = Vector3.zero;

        public Transform parent
        {
            get { return _parent; }
        }

        public int childCount
        {
            get { return Children.Count; }
        }

        /// <summary>A child asked for by index that no scene provided is created, as Find does.</summary>
        public Transform GetChild(int index)
        {
            // Unlike Unity, which throws for an index at or past childCount, this fills the gap
            // with new children named by their position.
            while (Children.Count <= index)
            {
                new GameObject("Child" + Children.Count).transform.SetParent(this);
            }
            return Children[index];
        }

        /// <summary>Finds a child by name or "a/b" path; missing children are created (no scenes exist).</summary>
        public Transform Find(string path)
        {
            // Unlike Unity, whose Find returns null when no child has that name.
            return FindPath(path, true);
        }

        internal Transform FindPath(string path, bool create)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.Children)
                {
                    if (child.gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    if (!create)
                    {
                        return null;
                    }
                    next = new GameObject(part, gameObject.IsAsset).transform;
                    next.SetParent(current);
                }
                current = next;
            }
            return current;
        }

        /// <summary>Appends this transform as the last child of parent (null: a root object).</summary>
        public void SetParent(Transform parent)
        {
            // Local position and scale are left as they were, unlike Unity's SetParent, which by
            // default changes them to keep the world placement.
            EngineLoop.ChangeActivation(gameObject, () =>
            {
                Detach();
                _parent = parent;
                if (parent == null)
                {
                    EngineLoop.RootList.Add(gameObject);
                }
                else
                {
                    parent.Children.Add(this);
                }
            });
        }

        internal void Detach()
        {
            if (_parent != null)
            {
                _parent.Children.Remove(this);
                _parent = null;
            }
            else
            {
                EngineLoop.RootList.Remove(gameObject);
            }
        }
    }
}
