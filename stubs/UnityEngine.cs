// Stand-in for the Unity engine (UnityEngine): GameObjects, components, transforms, the MonoBehaviour
// life cycle, coroutines and simulated time, run by the host through Host.Step/Host.Run.
// Plain stand-in written for this project's scripts; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, where the generic Instantiate also takes a position, rotation or parent, this
    /// stub has only the one-argument form.
    /// </summary>
    public class Object
    {
        private string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>Copies a GameObject with its children and components; references inside the copy point into the copy.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var source = original is Component c ? c.gameObject : original as GameObject;
            if (source == null)
            {
                return (T)original.MemberwiseClone();
            }
            var copy = Copy(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var component in map.Values.OfType<Component>())
            {
                foreach (var field in AllFields(component.GetType()))
                {
                    if (field.GetValue(component) is Object target && map.TryGetValue(target, out var mapped))
                    {
                        field.SetValue(component, mapped);
                    }
                }
            }
            return (T)map[original];
        }

        private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.components.Where(x => !(x is Transform)))
            {
                // MemberwiseClone copies every field, private and non-serialized ones too, and the
                // copy shares any list or array the original holds; Unity's Instantiate copies
                // only serialized fields, giving others their defaults and serialized lists their
                // own copies.
                var clone = (Component)component.MemberwiseClone();
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awoken = behaviour.started = false;
                }
                copy.Attach(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        internal static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (; type != null && type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return field;
                }
            }
        }

        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            all.Add(this);
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>As in Unity, deactivating an object stops the coroutines of its and its children's behaviours.</summary>
        public void SetActive(bool value)
        {
            // Unlike Unity, no OnEnable or OnDisable is called on the object's behaviours when it
            // is activated or deactivated; only the flag changes and, on deactivation, the
            // coroutines stop.
            active = value;
            if (!value)
            {
                Coroutine.StopWhere(c => !c.owner.gameObject.activeInHierarchy);
            }
        }

        public bool CompareTag(string value) => tag == value;

        /// <summary>The first component of type T (or of a subtype), or null when there is none.</summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                MonoBehaviour.all.Add(behaviour);
            }
        }

        /// <summary>The first active object with that tag, or null.</summary>
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: setting it calls neither OnEnable nor OnDisable, which Unity's
        /// enabled property does.
        /// </summary>
        public bool enabled = true;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>World position: the parent's position plus the local one (parents are neither rotated nor scaled here).</summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);

        /// <summary>Starts the named IEnumerator method of this behaviour, so that StopCoroutine(name) can stop it.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var method = FindMethod(GetType(), methodName);
            return Coroutine.Start(this, (IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName) => Coroutine.StopWhere(c => c.owner == this && c.methodName == methodName);
        public void StopCoroutine(Coroutine routine) => Coroutine.StopWhere(c => c == routine);
        public void StopAllCoroutines() => Coroutine.StopWhere(c => c.owner == this);

        internal static MethodInfo FindMethod(Type type, string methodName)
        {
            for (; type != null; type = type.BaseType)
            {
                var method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        internal void Call(string methodName)
        {
            var method = FindMethod(GetType(), methodName);
            if (method == null)
            {
                return;
            }
            try
            {
                var result = method.Invoke(this, null);
                if (result is IEnumerator routine)
                {
                    StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting => !predicate();
    }

    /// <summary>A running coroutine: a stack of nested routines and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal MonoBehaviour owner;
        internal string methodName;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private double resumeAt = -1;
        private Coroutine waitingFor;
        private int startFrame;
        internal bool done;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine '" + (methodName ?? routine.GetType().Name) + "' couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { owner = owner, methodName = methodName, startFrame = Time.frameCount };
            coroutine.stack.Push(routine);
            running.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        internal static void StopWhere(Func<Coroutine, bool> predicate)
        {
            foreach (var coroutine in running.Where(predicate).ToList())
            {
                coroutine.done = true;
                running.Remove(coroutine);
            }
        }

        /// <summary>Runs every coroutine that was waiting before this frame and is ready now.</summary>
        internal static void RunFrame()
        {
            foreach (var coroutine in running.ToList())
            {
                if (!coroutine.done && coroutine.startFrame < Time.frameCount)
                {
                    coroutine.Advance();
                }
            }
        }

        private void Advance()
        {
            try
            {
                while (!done)
                {
                    if (resumeAt >= 0 && Time.exactTime < resumeAt - 1e-6)
                    {
                        return;
                    }
                    resumeAt = -1;
                    if (waitingFor != null && !waitingFor.done)
                    {
                        return;
                    }
                    waitingFor = null;
                    var top = stack.Peek();
                    if (!top.MoveNext())
                    {
                        stack.Pop();
                        if (stack.Count == 0)
                        {
                            Finish();
                        }
                        continue;
                    }
                    if (top is CustomYieldInstruction)
                    {
                        return;
                    }
                    switch (top.Current)
                    {
                        case WaitForSeconds wait:
                            resumeAt = Time.exactTime + wait.seconds;
                            return;
                        case Coroutine other:
                            waitingFor = other;
                            break;
                        case IEnumerator nested:
                            stack.Push(nested);
                            break;
                        default:
                            return;
                    }
                }
            }
            catch (Exception e)
            {
                Finish();
                Debug.LogException(e);
            }
        }

        private void Finish()
        {
            done = true;
            running.Remove(this);
        }
    }

    public static class Time
    {
        internal static double exactTime;

        /// <summary>Every frame lasts the same simulated time.</summary>
        public static float deltaTime => Host.FrameTime;
        public static float time => (float)exactTime;
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Only stored here; in Unity, setting it switches the player window between full screen
        /// and windowed.
        /// </summary>
        public static bool fullScreen;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Output("[log] " + message);
        public static void LogError(object message) => Host.Output("[error] " + message);

        public static void LogException(Exception exception)
        {
            Host.Errors.Add(exception);
            Host.Output("[exception] " + exception);
        }
    }

    /// <summary>
    /// Host-only entry (not part of Unity's API): what the Unity player does around the scripts.
    /// Step runs one frame: Awake for every new active behaviour, then Start, then Update, then
    /// the coroutines that are due.
    /// </summary>
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>Where Debug.Log, errors and service reports are written.</summary>
        public static Action<string> Output = Console.WriteLine;

        /// <summary>Exceptions thrown by scripts (logged and swallowed, as Unity does).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static IReadOnlyList<GameObject> Objects => GameObject.all;

        /// <summary>Forgets every object and coroutine and restarts time, as loading an empty scene.</summary>
        public static void Reset()
        {
            GameObject.all.Clear();
            MonoBehaviour.all.Clear();
            Coroutine.running.Clear();
            Time.exactTime = 0;
            Time.frameCount = 0;
            Errors.Clear();
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.exactTime += FrameTime;
            // Unity calls Awake as soon as a behaviour is added or its object is instantiated or
            // activated; here Awake waits for the next Step, so a freshly made behaviour's fields
            // set in Awake are still unset until then.
            RunLifeCycle("Awake", b => !b.awoken, b => b.awoken = true);
            RunLifeCycle("Start", b => b.awoken && !b.started && b.enabled, b => b.started = true);
            foreach (var behaviour in Behaviours().Where(b => b.started && b.enabled).ToList())
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Call("Update");
                }
            }
            Coroutine.RunFrame();
        }

        /// <summary>Lets that much game time pass, frame by frame.</summary>
        public static void Run(float seconds)
        {
            var frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
            for (var i = 0; i < frames; i++)
            {
                Step();
            }
        }

        private static IEnumerable<MonoBehaviour> Behaviours() => MonoBehaviour.all.Where(b => b.gameObject.activeInHierarchy);

        // Calls repeat until no new behaviour appears, so objects made during Awake are woken too.
        private static void RunLifeCycle(string method, Func<MonoBehaviour, bool> due, Action<MonoBehaviour> mark)
        {
            for (var batch = Behaviours().Where(due).ToList(); batch.Count > 0; batch = Behaviours().Where(due).ToList())
            {
                foreach (var behaviour in batch)
                {
                    mark(behaviour);
                    behaviour.Call(method);
                }
            }
        }
    }
}
