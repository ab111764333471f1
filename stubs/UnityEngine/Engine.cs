// Stand-in for the Unity engine's player loop, scene loading and serializer: the host's own calls
// (register and load scenes, press keys, step frames) and the messages Unity sends to scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Runs the loaded scene frame by frame, as the Unity player does for the game's scripts.
    /// </summary>
    public static class Engine
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<GameObject> roots = new();
        internal static readonly List<GameObject> doomed = new();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new();
        internal static readonly List<Coroutine> coroutines = new();
        internal static readonly HashSet<KeyCode> held = new(), down = new(), up = new();
        static readonly Dictionary<int, Action> scenes = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        internal static int sceneIndex = -1;
        internal static int? pendingLoad;
        internal static double now;
        internal static int frame;

        /// <summary>
        /// Set by Application.Quit; the host stops when it sees it.
        /// </summary>
        public static bool QuitRequested;

        /// <summary>
        /// Registers the builder of the scene with this build index, as the build settings list it.
        /// </summary>
        public static void RegisterScene(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        /// <summary>
        /// Destroys the loaded scene, builds the one with this index and wakes its objects.
        /// </summary>
        public static void LoadScene(int buildIndex)
        {
            foreach (GameObject root in roots.ToList())
                Kill(root);
            invokes.Clear();
            coroutines.Clear();
            Physics.pairs.Clear();
            sceneIndex = buildIndex;
            scenes[buildIndex]();
            Awaken();
        }

        /// <summary>
        /// Makes a GameObject that is kept out of the scene, to be instantiated.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            roots.Remove(prefab);
            return prefab;
        }

        public static void Press(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (held.Remove(key)) up.Add(key);
        }

        /// <summary>
        /// Runs one frame of the given seconds.
        /// </summary>
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            frame++;
            Awaken();
            Physics.Step();
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, "Update");
            foreach (var due in invokes.Where(i => i.at <= now + 1e-6).ToList())
            {
                invokes.Remove(due);
                if (due.owner) Call(due.owner, due.method);
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(coroutine);
                else if (frame >= coroutine.resumeFrame && now + 1e-6 >= coroutine.resumeAt)
                    coroutine.Resume();
            }
            foreach (Animator animator in Object.FindObjectsOfType<Animator>())
                if (animator.enabled) animator.Step(Time.deltaTime);
            DG.Tweening.Tween.StepAll(Time.deltaTime);
            foreach (GameObject obj in doomed.ToList())
                Kill(obj);
            doomed.Clear();
            down.Clear();
            up.Clear();
            if (pendingLoad is int index)
            {
                pendingLoad = null;
                LoadScene(index);
            }
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return roots.ToList().SelectMany(root => root.Tree());
        }

        static List<MonoBehaviour> Behaviours()
        {
            return SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>
        /// Sends Awake to the active scripts that have not had it, then Start to the enabled ones.
        /// </summary>
        static void Awaken()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.awoken && !behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
        }

        internal static GameObject Wake(GameObject obj)
        {
            if (!obj.activeInHierarchy) return obj;
            foreach (MonoBehaviour behaviour in obj.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            return obj;
        }

        internal static void Disable(GameObject obj)
        {
            foreach (GameObject g in obj.Tree().Where(g => g.activeInHierarchy).ToList())
                foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>())
                    if (behaviour.enabled && behaviour.awoken) Call(behaviour, "OnDisable");
        }

        static void Kill(GameObject obj)
        {
            if (obj.destroyed) return;
            if (obj.activeInHierarchy) Disable(obj);
            List<GameObject> tree = obj.Tree().ToList();
            foreach (GameObject g in tree)
                foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>())
                    if (behaviour.awoken) Call(behaviour, "OnDestroy");
            foreach (GameObject g in tree)
                g.destroyed = true;
            if (obj.transform.parent is null) roots.Remove(obj);
            else obj.transform.parent.children.Remove(obj.transform);
        }

        /// <summary>
        /// Sends a message by name to every script on the object, as Unity does.
        /// </summary>
        internal static void Send(GameObject obj, string method, object argument = null)
        {
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList())
                Call(behaviour, method, argument);
        }

        static void Call(MonoBehaviour target, string method, object argument = null)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo info))
                methods[key] = info = key.Item1.GetMethods(Members).FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (info != null)
                Guard(() => info.Invoke(target, argument == null ? null : new[] { argument }));
        }

        /// <summary>
        /// Runs a script's code; an exception is logged and the frame goes on, as in Unity.
        /// </summary>
        internal static T Guard<T>(Func<T> code)
        {
            try
            {
                return code();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine((e is TargetInvocationException ? e.InnerException : e).ToString());
                return default;
            }
        }

        internal static void Guard(Action code)
        {
            Guard(() => { code(); return 0; });
        }

        /// <summary>
        /// Copies a GameObject with its children; each component is a new instance of its type with
        /// its serialized fields copied and references inside the original pointed at the copies.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new();
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && p.Key is not Transform))
                foreach (FieldInfo field in SerializedFields(pair.Key.GetType()))
                    field.SetValue(pair.Value, Map(field.GetValue(pair.Key), map));
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { layer = original.layer };
            copy.SetActive(original.activeSelf);
            if (parent is not null) copy.transform.SetParent(parent, false);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => c is not Transform))
                map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            foreach (Transform child in original.transform.children)
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Material material:
                    return new Material(material);
                case Object obj:
                    return map.TryGetValue(obj, out Object copy) ? copy : obj;
                case UnityEvent:
                    return new UnityEvent();
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        newArray.SetValue(Map(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    IList newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list)
                        newList.Add(Map(item, map));
                    return newList;
                default:
                    return value;
            }
        }

        /// <summary>
        /// The fields that Unity's serializer keeps: public or [SerializeField], below Component.
        /// </summary>
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(Members | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsNotSerialized && !field.IsInitOnly)
                        yield return field;
        }

        /// <summary>
        /// Gives a new component's serialized events and lists that have no value an empty one, as
        /// Unity's serializer does.
        /// </summary>
        internal static void InitSerialized(Component component)
        {
            foreach (FieldInfo field in SerializedFields(component.GetType()))
                if (field.GetValue(component) == null && (field.FieldType == typeof(UnityEvent) || typeof(IList).IsAssignableFrom(field.FieldType) && !field.FieldType.IsArray))
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
        }
    }

    /// <summary>
    /// Sets, reads and runs what the Unity editor's inspector offers: serialized fields, private
    /// ones included, and a script's context menu commands.
    /// </summary>
    public static class Inspector
    {
        public static T Set<T>(this T target, string field, object value) where T : Object
        {
            Field(target, field).SetValue(target, value);
            return target;
        }

        public static TValue Get<TValue>(this Object target, string field)
        {
            return (TValue)Field(target, field).GetValue(target);
        }

        public static void Command(Object target, string menuItem)
        {
            target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == menuItem).Invoke(target, null);
        }

        static FieldInfo Field(Object target, string field)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
                if (type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) is FieldInfo info)
                    return info;
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
