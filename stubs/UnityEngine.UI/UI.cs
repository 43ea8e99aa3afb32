// Stands in for the engine's UI (UnityEngine.UI), pointer events (UnityEngine.EventSystems) and mixers (UnityEngine.Audio).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] private Color _color = Color.white;

        public virtual Color color { get => _color; set => _color = value; }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite _sprite;
        [SerializeField] private float _fillAmount = 1f;

        public Sprite sprite { get => _sprite; set => _sprite = value; }
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool _interactable = true;

        public bool interactable { get => _interactable; set => _interactable = value; }

        /// <summary>Would give the UI focus; nothing to focus here.</summary>
        public virtual void Select() { }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => _onClick; set => _onClick = value; }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool _isOn;
        [SerializeField] private ToggleGroup _group;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn { get => _isOn; set => Set(value, true); }

        /// <summary>Joining a group while on turns the group's other toggles off.</summary>
        public ToggleGroup group
        {
            get => _group;
            set
            {
                if (_group != null) _group.UnregisterToggle(this);
                _group = value;
                if (_group != null && isActiveAndEnabled)
                {
                    _group.RegisterToggle(this);
                    if (_isOn) _group.NotifyToggleOn(this, true);
                }
            }
        }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        private void OnEnable()
        {
            if (_group != null) _group.RegisterToggle(this);
        }

        private void OnDisable()
        {
            if (_group != null) _group.UnregisterToggle(this);
        }

        /// <summary>As the engine: in a group, the last toggle on stays on (and still reports).</summary>
        private void Set(bool value, bool sendCallback)
        {
            if (_isOn == value) return;
            _isOn = value;
            // There is no allowSwitchOff here, so a group acts like the engine's with
            // allowSwitchOff false: turning off its last toggle forces that toggle back on.
            if (_group != null && _group.isActiveAndEnabled && isActiveAndEnabled
                && (_isOn || !_group.AnyTogglesOn()))
            {
                _isOn = true;
                _group.NotifyToggleOn(this, sendCallback);
            }
            if (sendCallback) onValueChanged.Invoke(_isOn);
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        private readonly List<Toggle> _toggles = new List<Toggle>();

        internal void RegisterToggle(Toggle toggle)
        {
            if (!_toggles.Contains(toggle)) _toggles.Add(toggle);
        }

        internal void UnregisterToggle(Toggle toggle) => _toggles.Remove(toggle);

        internal bool AnyTogglesOn() => _toggles.Exists(toggle => toggle.isOn);

        internal void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            // The engine's ToggleGroup throws an ArgumentException when the toggle is not
            // registered with it, and this stub skips that check.
            foreach (Toggle other in _toggles.ToArray())
            {
                if (other == toggle) continue;
                if (sendCallback) other.isOn = false;
                else other.SetIsOnWithoutNotify(false);
            }
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>No layout here.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Any name is stored and reported as set, while the engine's mixer returns false for a
            // name that is not an exposed parameter.
            _values[name] = value;
            return true;
        }

        /// <summary>
        /// Gives false until SetFloat has stored the name, while the engine reads the current value
        /// of any exposed parameter.
        /// </summary>
        public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}
