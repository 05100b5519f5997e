// Stands in for UnityEngine.UI's controls: Button, Toggle (in its ToggleGroup) and InputField hold
// their state and fire their events as Unity fires them when clicked or typed into (Player's click
// and type commands).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public bool IsInteractable() { return interactable && isActiveAndEnabled; }
    }

    public class Button : Selectable, IPointerClickHandler, IDumpable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // eventData is ignored, so any pointer button clicks here, where Unity's Button reacts
            // only to the left button.
            if (IsInteractable()) onClick.Invoke();
        }

        string IDumpable.Describe() { return interactable ? "[button]" : "[button disabled]"; }
    }

    public class Toggle : Selectable, IPointerClickHandler, IDumpable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        bool isOnField;
        ToggleGroup groupField;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public ToggleGroup group
        {
            get { return groupField; }
            set
            {
                groupField?.toggles.Remove(this);
                groupField = value;
                groupField?.toggles.Add(this);
            }
        }

        public bool isOn
        {
            get { return isOnField; }
            set
            {
                if (isOnField == value) return;
                isOnField = value;
                if (value) groupField?.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // eventData is ignored, so any pointer button toggles here, where Unity's Toggle
            // reacts only to the left button.
            if (!IsInteractable() || isOn && groupField != null && !groupField.allowSwitchOff) return;
            isOn = !isOn;
        }

        string IDumpable.Describe() { return isOnField ? "[on]" : "[off]"; }
    }

    public class InputField : Selectable, IDumpable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        string textField = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        /// <summary>The old name of onValueChanged.</summary>
        public OnChangeEvent onValueChange { get { return onValueChanged; } set { onValueChanged = value; } }

        /// <summary>Longest text the field holds; 0 is no limit.</summary>
        public int characterLimit { get; set; }

        public string text
        {
            get { return textField; }
            set
            {
                value ??= "";
                if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
                if (textField == value) return;
                textField = value;
                onValueChanged.Invoke(value);
            }
        }

        string IDumpable.Describe() { return "[input \"" + textField + "\"]"; }
    }
}
