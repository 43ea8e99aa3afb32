// Stand-in for UnityEngine.Animator: records parameters and fires the animation events the scene attached.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [Serializable]
        private class AnimationEvent
        {
            public string Trigger;
            public float Seconds;
            public string Method;
        }

        [SerializeField] private List<AnimationEvent> m_Events = new List<AnimationEvent>();
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private readonly List<string> _triggers = new List<string>();

        /// <summary>Every trigger set, in order.</summary>
        public IReadOnlyList<string> Triggers => _triggers;

        /// <summary>As a clip's event: SetTrigger(trigger) (null: each activation) calls method after seconds of unscaled time.</summary>
        public void AddEvent(string trigger, float seconds, string method) =>
            m_Events.Add(new AnimationEvent { Trigger = trigger, Seconds = seconds, Method = method });

        public void SetTrigger(string name)
        {
            _triggers.Add(name);
            Schedule(name);
        }

        public void ResetTrigger(string name) { }

        public void SetBool(string name, bool value) => _bools[name] = value;

        internal void PlayEntry() => Schedule(null);

        private void Schedule(string trigger)
        {
            foreach (AnimationEvent e in m_Events)
                if (e.Trigger == trigger) Engine.ScheduleAnimatorEvent(this, e.Method, e.Seconds);
        }
    }
}
