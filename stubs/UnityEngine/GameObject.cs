// Stand-in for the Unity engine (UnityEngine.GameObject): the object tree, active state,
// components and the placeholder prefabs that grow what the code asks of them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal readonly Transform transformComponent;
        internal bool activeSelf_ = true;
        internal bool isAsset;
        /// <summary>A placeholder stands in for missing prefab content: it grows children and components on demand.</summary>
        internal bool isPlaceholder;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            // Every object gets a RectTransform here, while a new Unity GameObject has a plain
            // Transform, so casting transform to RectTransform gives null there.
            transformComponent = new RectTransform();
            transformComponent.Attach(this);
            components.Add(transformComponent);
            if (!asset)
            {
                roots.Add(this);
            }
        }

        public Transform transform { get { return transformComponent; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelf_; } }

        public bool activeInHierarchy
        {
            get { return activeSelf_ && (transformComponent.parent == null || transformComponent.parent.Owner.activeInHierarchy); }
        }

        internal bool InScene { get { return !transformComponent.root.Owner.isAsset && !destroyed; } }

        internal bool Live { get { return InScene && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value)
            {
                return;
            }
            List<MonoBehaviour> before = LiveBehaviours();
            activeSelf_ = value;
            ApplyActivation(before);
        }

        internal List<MonoBehaviour> LiveBehaviours()
        {
            return Tree().Where(g => g.Live).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>Runs OnDisable, Awake and OnEnable for what the last change moved in or out of the live scene.</summary>
        internal void ApplyActivation(List<MonoBehaviour> before)
        {
            List<MonoBehaviour> after = LiveBehaviours();
            foreach (MonoBehaviour b in before)
            {
                if (!after.Contains(b))
                {
                    b.Deactivated();
                }
            }
            foreach (MonoBehaviour b in after)
            {
                if (!before.Contains(b))
                {
                    b.Activated();
                }
            }
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transformComponent.children.ToArray())
            {
                foreach (GameObject go in child.Owner.Tree())
                {
                    yield return go;
                }
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform))
            {
                return transformComponent;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.Attach(this);
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Player.Register(b);
                if (Live)
                {
                    b.Activated();
                }
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            Component found = components.FirstOrDefault(c => type.IsInstanceOfType(c));
            if (found == null && isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                found = AddComponent(type);
            }
            return found;
        }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject go in Tree())
            {
                if (includeInactive || go.activeInHierarchy || go == this)
                {
                    T found = go.components.OfType<T>().FirstOrDefault();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return isPlaceholder ? GetComponent<T>() : default(T);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in roots.ToArray())
            {
                foreach (GameObject go in root.Tree())
                {
                    if (go.activeInHierarchy && go.name == name)
                    {
                        return go;
                    }
                }
            }
            return null;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (Live)
                {
                    b.Deactivated();
                }
                b.Destroyed();
            }
            components.Remove(c);
            c.destroyed = true;
        }

        internal void DestroyTree()
        {
            bool wasLive = Live;
            foreach (GameObject go in Tree().ToList())
            {
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (wasLive && go.activeInHierarchy)
                    {
                        b.Deactivated();
                    }
                    b.Destroyed();
                }
            }
            transformComponent.Reparent(null);
            roots.Remove(this);
            foreach (GameObject go in Tree().ToList())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
        }

        /// <summary>The clone keeps names, active flags, placement and serialized fields; its root is named "(Clone)".</summary>
        internal GameObject CloneTree(Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CopyTree(map, true);
            clone.name = name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component source && !(source is Transform))
                {
                    CopySerialized(source, pair.Value, map);
                }
            }
            List<MonoBehaviour> behaviours = clone.Tree().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours)
            {
                Player.Register(b);
            }
            clone.isAsset = false;
            clone.transformComponent.Reparent(parent);
            clone.ApplyActivation(new List<MonoBehaviour>());
            return clone;
        }

        GameObject CopyTree(Dictionary<Object, Object> map, bool isRoot)
        {
            GameObject copy = new GameObject(name, true);
            copy.isAsset = isRoot;
            copy.activeSelf_ = activeSelf_;
            copy.isPlaceholder = isPlaceholder;
            copy.transformComponent.CopyPlacement(transformComponent);
            map[this] = copy;
            map[transformComponent] = copy.transformComponent;
            foreach (Component c in components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component componentCopy = (Component)Activator.CreateInstance(c.GetType(), true);
                componentCopy.Attach(copy);
                copy.components.Add(componentCopy);
                map[c] = componentCopy;
            }
            foreach (Transform child in transformComponent.children)
            {
                GameObject childCopy = child.Owner.CopyTree(map, false);
                childCopy.transformComponent.parentTransform = copy.transformComponent;
                copy.transformComponent.children.Add(childCopy.transformComponent);
            }
            return copy;
        }

        /// <summary>Makes a placeholder object; under an asset it is part of that asset.</summary>
        internal static GameObject CreatePlaceholder(string name, Transform parent)
        {
            GameObject go = new GameObject(name, true) { isPlaceholder = true, isAsset = parent == null };
            if (parent != null)
            {
                go.transformComponent.parentTransform = parent;
                parent.children.Add(go.transformComponent);
            }
            return go;
        }
    }
}
