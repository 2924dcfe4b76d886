// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms.
// Only the members that the game's scripts and the start in example/ call; Unity itself can't be had here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // 已销毁的对象与 null 相等，单例在切换场景后依赖这一点
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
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
        /// Unlike Unity, whose Equals also reports a destroyed object as equal to null, this Equals
        /// compares references only.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Engine.Instantiate(original, parent);
        }

        // 帧末才真正销毁
        public static void Destroy(GameObject obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            Engine.DontDestroyOnLoad(target);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool isRoot)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (isRoot)
            {
                Engine.roots.Add(this);
            }
        }

        public Transform transform { get; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Register(component);
            if (activeInHierarchy)
            {
                Engine.Awaken(component);
            }
            return component;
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

        // 包含未激活的子物体
        public T GetComponentInChildren<T>()
        {
            // Unity's parameterless GetComponentInChildren skips inactive objects, but this search
            // also visits inactive ones.
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            // Turning an object off only clears the flag here, whereas Unity would also call
            // OnDisable on its enabled scripts.
            activeSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                Engine.AwakenTree(this);
            }
        }

        public static GameObject FindWithTag(string tag)
        {
            return Engine.FindWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.FindWithTag(tag);
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    // 位置只做平移：世界坐标 = 父物体世界坐标 + 本地坐标
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles { get; set; }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // "a/b" 逐级查找，包含未激活的子物体
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.Find(child => child.gameObject.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            // A null parent throws inside Attach here, while Unity's SetParent(null) moves the
            // object to the scene root.
            Attach(newParent);
            position = worldPosition;
        }

        internal void Attach(Transform newParent)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(gameObject);
            }
            parent = newParent;
            newParent.children.Add(this);
        }

        public int GetSiblingIndex()
        {
            // A root object throws here because parent is null, whereas Unity returns its index
            // among the scene roots.
            return parent.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            parent.children.Remove(this);
            parent.children.Insert(Math.Min(Math.Max(index, 0), parent.children.Count), this);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
