// Stands in for UnityEngine.UI.Dropdown: the option list and the chosen index, whose change fires
// onValueChanged as Unity fires it when an option is picked. No list is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable, IDumpable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        int valueField;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get { return valueField; }
            set
            {
                if (valueField == value) return;
                valueField = value;
                onValueChanged.Invoke(value);
            }
        }

        string IDumpable.Describe() { return "[dropdown " + valueField + (valueField < options.Count ? " \"" + options[valueField].text + "\"" : "") + "]"; }
    }
}
