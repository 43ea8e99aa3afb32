// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (coroutines included).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _go;

        public GameObject gameObject => _go;
        public Transform transform => _go.transform;
        public override string name { get => _go?.name; set => _go.name = value; }

        public T GetComponent<T>() => _go.GetComponent<T>();
        public Component GetComponent(System.Type type) => _go.GetComponent(type);
        public T[] GetComponents<T>() => _go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => _go.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;
        /// <summary>OnEnable was delivered and OnDisable not yet (active, enabled and live).</summary>
        internal bool _enabledSent;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.Refresh(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && _go.activeInHierarchy;
    }

    /// <summary>
    /// Unity's MonoBehaviour also has StopCoroutine and Invoke, which this stub lacks.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;
        internal List<Coroutine> _coroutines;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine);

        public void StopAllCoroutines()
        {
            if (_coroutines == null) return;
            foreach (Coroutine c in _coroutines.ToArray()) c.Stop();
        }
    }
}
