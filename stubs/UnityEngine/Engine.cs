// Stand-in for the Unity engine: the player loop that a host (the start in example/, or a test) drives.
// Scenes are registered as code that builds them; Awake, Start and Update are called as Unity calls them,
// Destroy and LoadScene take effect at the end of the frame. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // 当前场景的根物体与切换场景时保留的物体
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<GameObject> persistent = new List<GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Component> behaviours = new List<Component>();
        private static readonly List<Component> pendingAwake = new List<Component>();
        private static readonly List<GameObject> destroyQueue = new List<GameObject>();
        private static readonly Dictionary<Type, MethodInfo[]> lifecycle = new Dictionary<Type, MethodInfo[]>();
        private static bool isLoading;
        private static string nextScene;

        /// <summary>Exceptions thrown by the scripts, which Unity logs and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static IEnumerable<GameObject> Roots
        {
            get { return roots; }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>One frame: Start for new components, Update for all, then Destroy and LoadScene.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            behaviours.RemoveAll(component => component.destroyed);
            Component[] current = behaviours.ToArray();
            foreach (Component component in current)
            {
                if (!component.destroyed && component.awoken && !component.started && component.gameObject.activeInHierarchy)
                {
                    component.started = true;
                    Call(component, 1);
                }
            }
            foreach (Component component in current)
            {
                if (!component.destroyed && component.started && component.gameObject.activeInHierarchy)
                {
                    Call(component, 2);
                }
            }
            GameObject[] doomed = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (GameObject go in doomed)
            {
                DestroyNow(go);
            }
            if (nextScene != null)
            {
                LoadNow();
            }
        }

        /// <summary>Destroys every object, kept ones too, and forgets what was pending.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                DestroyNow(go);
            }
            foreach (GameObject go in persistent.ToArray())
            {
                DestroyNow(go);
            }
            behaviours.Clear();
            pendingAwake.Clear();
            destroyQueue.Clear();
            Exceptions.Clear();
            nextScene = null;
            isLoading = false;
            Application.ClearQuitting();
        }

        internal static void LoadScene(string name)
        {
            nextScene = name;
        }

        private static void LoadNow()
        {
            string name = nextScene;
            nextScene = null;
            foreach (GameObject go in roots.ToArray())
            {
                DestroyNow(go);
            }
            // 场景搭建完后再统一 Awake
            isLoading = true;
            scenes[name]();
            isLoading = false;
            Component[] waiting = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (Component component in waiting)
            {
                if (component.gameObject.activeInHierarchy)
                {
                    Awaken(component);
                }
            }
        }

        internal static void Register(Component component)
        {
            MethodInfo[] methods = Methods(component.GetType());
            if (methods[1] != null || methods[2] != null)
            {
                behaviours.Add(component);
            }
        }

        internal static void Awaken(Component component)
        {
            if (component.awoken || component.destroyed)
            {
                return;
            }
            if (isLoading)
            {
                if (!pendingAwake.Contains(component))
                {
                    pendingAwake.Add(component);
                }
                return;
            }
            component.awoken = true;
            Call(component, 0);
        }

        internal static void AwakenTree(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.components.ToArray())
            {
                Awaken(component);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                AwakenTree(child.gameObject);
            }
        }

        private static MethodInfo[] Methods(Type type)
        {
            if (!lifecycle.TryGetValue(type, out MethodInfo[] methods))
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                // Only Awake, Start and Update are looked up, so OnEnable, OnDisable, LateUpdate,
                // FixedUpdate and OnDestroy, which Unity also calls, never run here.
                methods = new[] { type.GetMethod("Awake", flags, Type.EmptyTypes), type.GetMethod("Start", flags, Type.EmptyTypes), type.GetMethod("Update", flags, Type.EmptyTypes) };
                lifecycle[type] = methods;
            }
            return methods;
        }

        private static void Call(Component component, int which)
        {
            MethodInfo method = Methods(component.GetType())[which];
            if (method == null)
            {
                return;
            }
            try
            {
                // A Start that returns IEnumerator is only called here and its iterator dropped,
                // so none of its body runs, whereas Unity runs such a Start as a coroutine.
                method.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
            }
        }

        /// <summary>As Unity's Debug.LogException: the error is printed and the frame goes on.</summary>
        public static void Log(Exception e)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine(e);
        }

        internal static GameObject Instantiate(GameObject original, Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(original, map);
            clone.name = original.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    // Only public fields are carried over: a private [SerializeField] field keeps
                    // whatever its constructor gives, and a [Serializable] class object in a
                    // public field, such as a CardClass, is shared with the original, whereas
                    // Unity's Instantiate copies both by value.
                    foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    {
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                    }
                    Register((Component)pair.Value);
                }
            }
            clone.transform.Attach(parent);
            AwakenTree(clone);
            return clone;
        }

        private static GameObject CloneTree(GameObject original, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(original.name, false);
            clone.tag = original.tag;
            clone.activeSelf = original.activeSelf;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localScale = original.transform.localScale;
            clone.transform.localEulerAngles = original.transform.localEulerAngles;
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (Component component in original.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(component.GetType());
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in original.transform.children)
            {
                CloneTree(child.gameObject, map).transform.Attach(clone.transform);
            }
            return clone;
        }

        // 克隆体内部的引用指向克隆体，列表复制一份
        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            // Generic lists are copied item by item, but an array is not a generic type and is
            // returned as it is, so a clone shares its arrays with the original, whereas Unity
            // gives the clone its own copies.
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }

        internal static void Destroy(GameObject go)
        {
            if (!ReferenceEquals(go, null) && !destroyQueue.Contains(go))
            {
                destroyQueue.Add(go);
            }
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            MarkDestroyed(go);
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
            }
            roots.Remove(go);
            persistent.Remove(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component component in go.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        internal static void DontDestroyOnLoad(GameObject go)
        {
            if (roots.Remove(go))
            {
                persistent.Add(go);
            }
        }

        internal static GameObject FindWithTag(string tag)
        {
            foreach (GameObject root in roots)
            {
                GameObject found = FindWithTag(root, tag);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that was never set just finds nothing and gives null here, whereas Unity throws a
        /// UnityException when the tag is not defined in its tag list.
        /// </summary>
        private static GameObject FindWithTag(GameObject go, string tag)
        {
            if (!go.activeInHierarchy)
            {
                return null;
            }
            if (go.tag == tag)
            {
                return go;
            }
            foreach (Transform child in go.transform.children)
            {
                GameObject found = FindWithTag(child.gameObject, tag);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
