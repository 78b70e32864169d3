// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform and SerializeField. Objects live in the active scene (see Engine.cs);
// a destroyed Object compares equal to null, as in Unity.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Engine.Instantiate(original, parent);
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Compares references only, unlike Unity, where Equals treats a destroyed object as equal
        /// to null just as == does.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Transform transformComponent;
        // The scene whose root list holds this object; null for children and prefab assets.
        internal Scene rootScene;

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            tag = "Untagged";
            transformComponent = new Transform();
            transformComponent.gameObject = this;
            components.Add(transformComponent);
            rootScene = SceneManager.GetActiveScene();
            rootScene?.roots.Add(this);
        }

        public Transform transform => transformComponent;

        public bool activeSelf { get; private set; }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public int layer { get; set; }

        /// <summary>
        /// Any string is taken here; Unity rejects a tag that is not defined in the project's tag
        /// list.
        /// </summary>
        public string tag { get; set; }

        /// <summary>
        /// Deactivating calls nothing here, while Unity sends OnDisable to the object's enabled
        /// scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy && Engine.InActiveScene(this))
            {
                Engine.AwakeTree(this);
            }
        }

        public static GameObject Find(string name)
        {
            Scene scene = SceneManager.GetActiveScene();
            if (scene == null)
            {
                return null;
            }
            List<Transform> roots = new List<Transform>();
            foreach (GameObject root in scene.roots)
            {
                roots.Add(root.transform);
            }
            // A path (or a leading '/') starts at a root object; a plain name is looked up at any depth.
            if (name.Contains("/"))
            {
                return Transform.FindPath(roots, name.TrimStart('/').Split('/'), 0, true)?.gameObject;
            }
            return FindAnywhere(roots, name);
        }

        private static GameObject FindAnywhere(List<Transform> level, string name)
        {
            foreach (Transform t in level)
            {
                if (!t.gameObject.activeSelf)
                {
                    continue;
                }
                if (t.name == name)
                {
                    return t.gameObject;
                }
                GameObject found = FindAnywhere(t.children, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                return ToRectTransform();
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy && Engine.InActiveScene(this))
            {
                Engine.Awake(behaviour);
            }
            return component;
        }

        // As in Unity, adding a RectTransform replaces the object's Transform.
        private RectTransform ToRectTransform()
        {
            Transform old = transformComponent;
            if (old is RectTransform existing)
            {
                return existing;
            }
            RectTransform rect = new RectTransform();
            rect.gameObject = this;
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            rect.parentTransform = old.parentTransform;
            rect.children = old.children;
            foreach (Transform child in rect.children)
            {
                child.parentTransform = rect;
            }
            if (old.parentTransform != null)
            {
                List<Transform> siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            components[components.IndexOf(old)] = rect;
            transformComponent = rect;
            return rect;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    list.Add(found);
                }
            }
            return list.ToArray();
        }

        // Like Unity's default: this object and its descendants, skipping inactive objects.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            CollectInChildren(list);
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            list.AddRange(GetComponents<T>());
            foreach (Transform child in transform.children)
            {
                child.gameObject.CollectInChildren(list);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Only a flag here: Unity sends OnEnable or OnDisable to a script when enabled changes.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    // Script messages (Awake, Start, Update, FixedUpdate, OnDestroy) are found by name and sent by
    // the Engine.
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.ToWorld(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.ToLocal(value);
        }

        // Setting the parent keeps the world position, as Unity does.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                SetParentKeepLocal(value);
                position = world;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // A path relative to this transform; inactive children are found too.
        public Transform Find(string n)
        {
            return FindPath(children, n.Split('/'), 0, false);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        internal static Transform FindPath(List<Transform> level, string[] parts, int index, bool activeOnly)
        {
            foreach (Transform t in level)
            {
                if (t.name != parts[index] || (activeOnly && !t.gameObject.activeSelf))
                {
                    continue;
                }
                if (index == parts.Length - 1)
                {
                    return t;
                }
                Transform found = FindPath(t.children, parts, index + 1, activeOnly);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal void SetParentKeepLocal(Transform newParent)
        {
            Scene scene = Engine.SceneOf(gameObject);
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                gameObject.rootScene?.roots.Remove(gameObject);
                gameObject.rootScene = null;
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else
            {
                gameObject.rootScene = scene;
                scene?.roots.Add(gameObject);
            }
        }

        private Vector3 ToWorld(Vector3 p)
        {
            Vector3 s = localScale;
            Vector3 q = localRotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + localPosition;
            return parentTransform == null ? q : parentTransform.ToWorld(q);
        }

        private Vector3 ToLocal(Vector3 w)
        {
            Vector3 p = (parentTransform == null ? w : parentTransform.ToLocal(w)) - localPosition;
            p = Quaternion.Inverse(localRotation) * p;
            Vector3 s = localScale;
            return new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
        }
    }

    public class RectTransform : Transform
    {
        // No layout here: a RectTransform has no size, so its four corners are its position.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            for (int i = 0; i < 4; i++)
            {
                fourCornersArray[i] = position;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
