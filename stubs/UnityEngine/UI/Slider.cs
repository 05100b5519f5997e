// Stands in for UnityEngine.UI.Slider: a value clamped to [minValue, maxValue] that fires
// onValueChanged when it changes, as Unity's does.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable, IDumpable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        float valueField;
        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float value
        {
            get { return valueField; }
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (valueField == value) return;
                valueField = value;
                onValueChanged.Invoke(value);
            }
        }

        string IDumpable.Describe() { return "[slider " + valueField.ToString("0.##") + "]"; }
    }
}
