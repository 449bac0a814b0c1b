// Stand-in for the Unity engine (UnityEngine.Events, UnityEngine.UI): events and the UI widgets, which
// hold their values and fire their events when the scripts or the host change them; no drawing.
// Written from what the scripts in src/ and the host call; not Unity's source.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added at run time; a clone starts with none.</summary>
    public class UnityEvent : IFreshOnClone
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke()
        {
            foreach (var c in calls.ToArray()) c();
        }
    }

    public class UnityEvent<T0> : IFreshOnClone
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg0)
        {
            foreach (var c in calls.ToArray()) c(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        float _fillAmount = 1;
        public Sprite sprite;
        /// <summary>Kept within 0..1.</summary>
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        /// <summary>The Image on the same object.</summary>
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool _isOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
        /// <summary>A new value fires onValueChanged.</summary>
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        string _text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        /// <summary>A new text fires onValueChanged; the host fires onEndEdit when typing ends.</summary>
        public string text
        {
            get => _text;
            set
            {
                value ??= "";
                if (_text == value) return;
                _text = value;
                onValueChanged.Invoke(value);
            }
        }
        /// <summary>Focus for the phone's keyboard: nothing to do here.</summary>
        public void ActivateInputField() { }
    }

    public class Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }
        public class OptionData
        {
            public string text;
        }
        int _value;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        /// <summary>The chosen option's index (kept within the options); a new value fires onValueChanged.</summary>
        public int value
        {
            get => _value;
            set
            {
                if (options.Count > 0) value = Mathf.Clamp(value, 0, options.Count - 1);
                if (_value == value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
        public void ClearOptions()
        {
            options.Clear();
            _value = 0;
        }
    }
}
