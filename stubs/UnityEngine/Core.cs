// A plain stand-in for the Unity engine's objects, scene and frame loop: only the members the
// game's scripts and the example call. Engine is the host's part (run frames, set a field).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool dead;

        static Object Alive(Object o) => o is null || o.dead ? null : o;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Alive(a), Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o) != null;
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies the hierarchy into the scene (under parent, or as a root), then runs Awake.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Engine.Clone(original, parent, map);
            copy.name += "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component && pair.Key is not Transform)
                    Engine.CopyFields(pair.Key, pair.Value, map);
            if (parent is null || parent.gameObject.inScene)
                Engine.Load(copy.transform);
            return copy;
        }

        /// <summary>Deferred to the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        /// <summary>
        /// A Component argument throws InvalidCastException here, unlike Unity, which accepts a
        /// component and keeps its game object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene, kept;
        public Transform transform { get; }

        /// <summary>Builds an object off the scene: adding components to it calls nothing.</summary>
        public GameObject(string name)
        {
            // Unlike Unity, where a new GameObject joins the active scene at once and AddComponent
            // runs Awake, this object stays outside the scene until it is instantiated.
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
        }

        internal Component Add(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
    }

    /// <summary>A 2D hierarchy: local position and z angle, no scale.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        internal float localAngle;
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        float angle => (parent is null ? 0 : parent.angle) + localAngle;

        internal static Vector3 Turn(Vector3 v, float degrees)
        {
            float c = MathF.Cos(degrees * Mathf.Deg2Rad), s = MathF.Sin(degrees * Mathf.Deg2Rad);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + Turn(localPosition, parent.angle);
            set => localPosition = parent is null ? value : Turn(value - parent.position, -parent.angle);
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, angle);
            set => localAngle = value.eulerAngles.z - (parent is null ? 0 : parent.angle);
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        /// <summary>Keeps the world position and angle.</summary>
        public void SetParent(Transform newParent)
        {
            var (worldPosition, worldRotation) = (position, rotation);
            Attach(newParent);
            position = worldPosition;
            rotation = worldRotation;
        }

        internal void Attach(Transform newParent)
        {
            if (parent is null) Engine.roots.Remove(this); else parent.children.Remove(this);
            parent = newParent;
            if (parent is not null) parent.children.Add(this);
            else if (gameObject.inScene) Engine.roots.Add(this);
        }

        internal IEnumerable<Transform> Hierarchy() => children.ToList().SelectMany(c => c.Hierarchy()).Prepend(this);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// This returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, body = routine }, true);
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    public sealed class WaitForEndOfFrame { }

    public static class Time
    {
        public static float fixedDeltaTime => 0.02f;
        /// <summary>
        /// Time advances by a fixed 0.02 s per frame here, and FixedUpdate runs exactly once per
        /// frame; in Unity, time follows the real frame time, and FixedUpdate may run zero or
        /// several times in a frame.
        /// </summary>
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// This path is built from the working directory, unlike Unity, where it points into the
        /// project or the player's data folder.
        /// </summary>
        public static string dataPath => Path.Combine(Directory.GetCurrentDirectory(), "Assets");
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    /// <summary>The host's part, beyond Unity's own API: run frames, set a serialized field.</summary>
    public static class Engine
    {
        internal sealed class Routine { public MonoBehaviour owner; public IEnumerator body; public float until; }

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static bool sceneLoadedPending;
        static int frames;
        static readonly Dictionary<(Type, string), MethodInfo> lifecycle = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>What Unity's scene loader does for a field set in the editor.</summary>
        public static void SetField(Component component, string field, object value)
        {
            for (var type = component.GetType(); type != null; type = type.BaseType)
                if (type.GetField(field, Flags) is FieldInfo info) { info.SetValue(component, value); return; }
            throw new MissingFieldException(component.GetType().Name, field);
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) RunFrame();
        }

        public static void RunFrame()
        {
            if (sceneLoadedPending)
            {
                sceneLoadedPending = false;
                SceneManagement.SceneManager.RaiseSceneLoaded();
            }
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                if (Call(behaviour, "Start") is IEnumerator routine) behaviour.StartCoroutine(routine);
            }
            CallAll("FixedUpdate");
            CallAll("Update");
            Resume(false);
            CallAll("LateUpdate");
            Resume(true);
            foreach (var obj in doomed.ToList())
                if (obj is GameObject gameObject) DestroyNow(gameObject.transform); else obj.dead = true;
            doomed.Clear();
            Time.time = ++frames * Time.fixedDeltaTime;
        }

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static List<T> InScene<T>() =>
            roots.ToList().SelectMany(r => r.Hierarchy()).SelectMany(t => t.gameObject.components.OfType<T>()).ToList();

        static List<MonoBehaviour> Behaviours() => InScene<MonoBehaviour>();

        static void CallAll(string method)
        {
            foreach (var behaviour in Behaviours())
                if (behaviour.started && behaviour) Call(behaviour, method);
        }

        /// <summary>Calls the most derived lifecycle method of that name, private ones in base classes too.</summary>
        static object Call(MonoBehaviour behaviour, string method)
        {
            var key = (behaviour.GetType(), method);
            if (!lifecycle.TryGetValue(key, out var info))
            {
                for (var type = key.Item1; info == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    info = type.GetMethod(method, Flags, Type.EmptyTypes);
                lifecycle[key] = info;
            }
            return info?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void Step(Routine routine, bool first = false)
        {
            if (first) routines.Add(routine);
            if (!routine.body.MoveNext()) routines.Remove(routine);
            else if (routine.body.Current is WaitForSeconds wait) routine.until = Time.time + wait.seconds;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var routine in routines.ToList())
            {
                if (!routines.Contains(routine)) continue;
                bool ready = routine.body.Current switch
                {
                    WaitForEndOfFrame => endOfFrame,
                    _ when endOfFrame => false,
                    WaitForSeconds => Time.time >= routine.until,
                    WaitUntil until => until.predicate(),
                    _ => true,
                };
                if (ready) Step(routine);
            }
        }

        internal static void DestroyNow(Transform transform)
        {
            foreach (var t in transform.Hierarchy().Where(t => !t.dead))
            {
                foreach (var component in t.gameObject.components)
                {
                    if (component is MonoBehaviour behaviour && t.gameObject.inScene)
                    {
                        Call(behaviour, "OnDestroy");
                        routines.RemoveAll(r => r.owner == behaviour);
                    }
                    component.dead = true;
                }
                t.gameObject.dead = true;
            }
            if (transform.parent is null) roots.Remove(transform); else transform.parent.children.Remove(transform);
        }

        internal static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name);
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localAngle = original.transform.localAngle;
            copy.transform.Attach(parent);
            foreach (var component in original.components.Where(c => c is not Transform))
                map[component] = copy.Add(component.GetType());
            foreach (var child in original.transform.children)
                Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>Puts a copied hierarchy in the scene and runs Awake on it, fields first.</summary>
        internal static void Load(Transform root)
        {
            var all = root.Hierarchy().ToList();
            foreach (var t in all) t.gameObject.inScene = true;
            if (root.parent is null) roots.Add(root);
            foreach (var behaviour in all.SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()))
                Call(behaviour, "Awake");
        }

        static bool Serialized(FieldInfo field) =>
            (field.IsPublic || field.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(field.FieldType);

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != null; type = type.BaseType)
                foreach (var field in type.GetFields(Flags).Where(Serialized))
                {
                    var value = Copy(field.GetValue(from), map);
                    // Any public or [SerializeField] field is copied here, readonly ones and
                    // non-[Serializable] classes included, and a null class field stays null;
                    // Unity skips those fields and creates an instance for a null [Serializable]
                    // class field.
                    if (value == null && field.FieldType.IsArray) value = Array.CreateInstance(field.FieldType.GetElementType(), 0);
                    else if (value == null && typeof(IList).IsAssignableFrom(field.FieldType)) value = Activator.CreateInstance(field.FieldType);
                    field.SetValue(to, value);
                }
        }

        /// <summary>References inside the copied hierarchy point at the copies; arrays, lists and serializable classes are new.</summary>
        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object obj:
                    return map.TryGetValue(obj, out var copy) ? copy : obj;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Copy(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) newList.Add(Copy(item, map));
                    return newList;
                case null or string or ValueType:
                    return value;
                default:
                    var newObject = Activator.CreateInstance(value.GetType(), true);
                    CopyFields(value, newObject, map);
                    return newObject;
            }
        }
    }
}
