// Stands in for TextMesh Pro's text, dropdown and input field (namespace TMPro).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        [SerializeField] private string _text = "";

        /// <summary>
        /// Only stores the string, while TextMesh Pro's setter also marks the text for mesh and
        /// layout rebuilding.
        /// </summary>
        public virtual string text { get => _text; set => _text = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string _text;

            public OptionData() { }
            public OptionData(string text) { _text = text; }

            public string text { get => _text; set => _text = value; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private TMP_Text _captionText;
        [SerializeField] private List<OptionData> _options = new List<OptionData>();
        [SerializeField] private int _value;
        [SerializeField] private DropdownEvent _onValueChanged = new DropdownEvent();

        /// <summary>Shows the chosen option's text.</summary>
        public TMP_Text captionText { get => _captionText; set => _captionText = value; }
        public List<OptionData> options { get => _options; set => _options = value; }
        public DropdownEvent onValueChanged { get => _onValueChanged; set => _onValueChanged = value; }

        /// <summary>Clamped to the options; a change is shown and reported. Ignored while there are no options.</summary>
        public int value
        {
            get => _value;
            set
            {
                if (value == _value || _options.Count == 0) return;
                _value = Mathf.Clamp(value, 0, _options.Count - 1);
                RefreshShownValue();
                _onValueChanged.Invoke(_value);
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options) _options.Add(new OptionData(option));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            _options.Clear();
            _value = 0;
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (_captionText != null) _captionText.text = _value < _options.Count ? _options[_value].text : "";
        }
    }

    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] private TMP_Text _textComponent;
        [SerializeField] private string _text = "";
        [SerializeField] private SubmitEvent _onEndEdit = new SubmitEvent();

        /// <summary>Shows the field's text.</summary>
        public TMP_Text textComponent { get => _textComponent; set => _textComponent = value; }
        public SubmitEvent onEndEdit { get => _onEndEdit; set => _onEndEdit = value; }

        public string text
        {
            get => _text;
            set
            {
                // Stores the text and copies it into textComponent, but TextMesh Pro's setter also
                // raises the field's onValueChanged event, which this stub does not have.
                _text = value ?? "";
                if (_textComponent != null) _textComponent.text = _text;
            }
        }
    }
}
