// Stand-in for UnityEngine.GameObject: active state, components, scene membership, prefab assets.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps an object's own active flag, its component list with the Transform first, and the
    /// scene handle it belongs to; SetActive and AddComponent pass changes to Engine so that
    /// lifecycle calls follow, and prefab or building objects, which are not live, get none.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal int _scene;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, SceneManager.ActiveHandle, false) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, int scene, bool rect)
        {
            this.name = name;
            _scene = scene;
            Transform t = rect ? new RectTransform() : new Transform();
            t._go = this;
            _components.Add(t);
            Engine.Register(this);
        }

        /// <summary>A prefab asset root: outside every scene, never gets lifecycle calls.</summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name, SceneManager.PrefabHandle, false);

        public Transform transform => (Transform)_components[0];
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform._parent == null || transform._parent._go.activeInHierarchy);

        internal bool IsLive => _scene != SceneManager.PrefabHandle && _scene != SceneManager.BuildingHandle;

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            Engine.RefreshTree(this);
        }

        internal void SetScene(int scene)
        {
            _scene = scene;
            foreach (Transform child in transform._children) child._go.SetScene(scene);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return type == typeof(RectTransform) && transform.GetType() == typeof(Transform) ? transform.ToRect() : null;
            Component c = Engine.CreateComponent(type, this);
            if (IsLive && activeInHierarchy) Engine.Refresh(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
                if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in _components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go._components)
                if (c is T t) list.Add(t);
            foreach (Transform child in go.transform._children) Collect(child._go, includeInactive, list);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transform; t != null; t = t._parent)
            {
                if (!includeInactive && !t._go.activeInHierarchy) continue;
                T found = t._go.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }
}
