// Stand-in for the engine's player loop: frames, lifecycle messages by reflection, deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Drives the simulated player loop: Frame advances time and input, loads a pending scene, then
    /// sends Start, Update, coroutine steps, LateUpdate and end-of-frame coroutine steps to a
    /// snapshot of behaviours, and finally fires due animator events and destroys due objects.
    /// Refresh keeps each component's Awake and enable state in step with its object, and
    /// DestroyNow sends OnDisable to a whole tree before any OnDestroy. Messages are found by
    /// reflection and cached per type.
    /// </summary>
    public static class Engine
    {
        private sealed class Messages
        {
            /// <summary>
            /// Only these seven messages are ever sent; the engine's others, such as FixedUpdate,
            /// OnApplicationQuit and collision or trigger messages, reach no behaviour here.
            /// </summary>
            public MethodInfo Awake, OnEnable, OnDisable, Start, Update, LateUpdate, OnDestroy;
        }

        private const BindingFlags DeclaredInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<Type, Messages> _messages = new Dictionary<Type, Messages>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<(Object obj, double due)> _toDestroy = new List<(Object, double)>();
        private static readonly List<(Animator animator, string method, double due)> _animatorEvents = new List<(Animator, string, double)>();
        private static bool _compact;

        internal static int FrameCount;
        internal static bool InFrame;
        internal static bool InEndOfFrame;

        public static bool QuitRequested { get; set; }

        internal static List<GameObject> Objects => _objects;

        /// <summary>Live root objects of the loaded scene and of DontDestroyOnLoad, in creation order.</summary>
        public static IEnumerable<GameObject> RootGameObjects
        {
            get
            {
                foreach (GameObject go in _objects.ToArray())
                    if (!go._destroyed && go.transform._parent == null && (go._scene == SceneManager.ActiveHandle || go._scene == SceneManager.DontDestroyHandle))
                        yield return go;
            }
        }

        public static void Frame(float unscaledDeltaTime)
        {
            FrameCount++;
            InFrame = true;
            Time.Advance(unscaledDeltaTime);
            Input.BeginFrame();
            SceneManager.LoadPending();
            MonoBehaviour[] snapshot = _behaviours.ToArray();
            foreach (MonoBehaviour b in snapshot)
            {
                if (b._enabledSent && !b._started && !b._destroyed)
                {
                    b._started = true;
                    if (Call(b, Get(b).Start) is IEnumerator routine) b.StartCoroutine(routine);
                }
            }
            foreach (MonoBehaviour b in snapshot)
                if (b._enabledSent && b._started && !b._destroyed) Call(b, Get(b).Update);
            Coroutine.ResumeAll(false);
            foreach (MonoBehaviour b in snapshot)
                if (b._enabledSent && b._started && !b._destroyed) Call(b, Get(b).LateUpdate);
            InEndOfFrame = true;
            Coroutine.ResumeAll(true);
            InEndOfFrame = false;
            FireAnimatorEvents();
            DestroyDue();
            Input.EndFrame();
            InFrame = false;
        }

        /// <summary>For tests: destroys every live object, DontDestroyOnLoad ones too, and resets time and quit.</summary>
        public static void Reset()
        {
            foreach (GameObject go in RootGameObjects) DestroyNow(go);
            _toDestroy.Clear();
            _animatorEvents.Clear();
            DestroyDue();
            Time.timeScale = 1f;
            QuitRequested = false;
        }

        internal static void Register(GameObject go) => _objects.Add(go);

        internal static Component CreateComponent(Type type, GameObject go)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c._go = go;
            go._components.Add(c);
            if (c is MonoBehaviour b) _behaviours.Add(b);
            return c;
        }

        /// <summary>Brings a component's Awake/OnEnable/OnDisable state in line with its object.</summary>
        internal static void Refresh(Component c)
        {
            if (c is not Behaviour b || c._destroyed) return;
            GameObject go = c._go;
            var mb = c as MonoBehaviour;
            bool active = go.IsLive && go.activeInHierarchy;
            if (active && mb != null && !mb._awoken)
            {
                mb._awoken = true;
                Call(mb, Get(mb).Awake);
                if (c._destroyed) return;
                active = go.IsLive && go.activeInHierarchy;
            }
            if (!active && mb != null) mb.StopAllCoroutines();
            bool on = active && b.enabled;
            if (on == b._enabledSent) return;
            b._enabledSent = on;
            if (mb != null) Call(mb, on ? Get(mb).OnEnable : Get(mb).OnDisable);
            else if (on && b is Animator animator) animator.PlayEntry();
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go._components.ToArray()) Refresh(c);
            foreach (Transform child in go.transform._children.ToArray()) RefreshTree(child._go);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is null || obj._destroyed) return;
            _toDestroy.Add((obj, delay > 0f ? Time._time + delay : double.MinValue));
        }

        private static void DestroyDue()
        {
            for (int i = 0; i < _toDestroy.Count; i++)
            {
                if (_toDestroy[i].due > Time._time + 1e-5) continue;
                Object obj = _toDestroy[i].obj;
                _toDestroy.RemoveAt(i--);
                DestroyNow(obj);
            }
            if (!_compact) return;
            _compact = false;
            _objects.RemoveAll(go => go._destroyed);
            _behaviours.RemoveAll(b => b._destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            _compact = true;
            switch (obj)
            {
                case GameObject go:
                    var tree = new List<GameObject>();
                    Collect(go, tree);
                    foreach (GameObject g in tree)
                        foreach (Component c in g._components.ToArray()) Disable(c);
                    foreach (GameObject g in tree)
                        foreach (Component c in g._components.ToArray()) SendDestroy(c);
                    foreach (GameObject g in tree) g._destroyed = true;
                    go.transform._parent?._children.Remove(go.transform);
                    break;
                case Transform:
                    Debug.LogError("Destroying the transform component is not allowed: " + obj.name);
                    break;
                case Component c:
                    Disable(c);
                    SendDestroy(c);
                    c._go._components.Remove(c);
                    break;
                default:
                    obj._destroyed = true;
                    break;
            }
        }

        private static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform._children) Collect(child._go, tree);
        }

        private static void Disable(Component c)
        {
            if (c is not Behaviour b || !b._enabledSent) return;
            b._enabledSent = false;
            if (b is MonoBehaviour mb) Call(mb, Get(mb).OnDisable);
        }

        private static void SendDestroy(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb._awoken) Call(mb, Get(mb).OnDestroy);
                mb.StopAllCoroutines();
            }
            c._destroyed = true;
        }

        internal static void ScheduleAnimatorEvent(Animator animator, string method, float seconds) =>
            _animatorEvents.Add((animator, method, Time._unscaledTime + seconds));

        private static void FireAnimatorEvents()
        {
            for (int i = 0; i < _animatorEvents.Count; i++)
            {
                var (animator, method, due) = _animatorEvents[i];
                if (due > Time._unscaledTime + 1e-5) continue;
                _animatorEvents.RemoveAt(i--);
                if (animator._destroyed) continue;
                foreach (MonoBehaviour b in animator.GetComponents<MonoBehaviour>())
                    if (!b._destroyed) Call(b, FindMethod(b.GetType(), method));
            }
        }

        private static Messages Get(MonoBehaviour b)
        {
            Type t = b.GetType();
            if (!_messages.TryGetValue(t, out Messages m))
            {
                _messages[t] = m = new Messages
                {
                    Awake = FindMethod(t, "Awake"),
                    OnEnable = FindMethod(t, "OnEnable"),
                    OnDisable = FindMethod(t, "OnDisable"),
                    Start = FindMethod(t, "Start"),
                    Update = FindMethod(t, "Update"),
                    LateUpdate = FindMethod(t, "LateUpdate"),
                    OnDestroy = FindMethod(t, "OnDestroy"),
                };
            }
            return m;
        }

        /// <summary>The most derived declaration of a method of any visibility, as the engine's messages find it.</summary>
        private static MethodInfo FindMethod(Type type, string name, params Type[] parameters)
        {
            if (_methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethod(name, DeclaredInstance, null, parameters, null);
            return _methods[(type, name)] = found;
        }

        /// <summary>Calls a message; like the engine, an exception is logged and the game goes on.</summary>
        internal static object Call(object target, MethodInfo method, params object[] args)
        {
            if (method == null) return null;
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }
    }
}
