// Stands in for UnityEngine.UI.ToggleGroup (set on toggles in a prefab): of the toggles in a group,
// turning one on turns the others off, and a click cannot turn off the one that is on unless
// allowSwitchOff, as Unity's does.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class ToggleGroup : UnityEngine.EventSystems.UIBehaviour
    {
        public bool allowSwitchOff { get; set; }

        internal readonly List<Toggle> toggles = new List<Toggle>();

        internal void NotifyToggleOn(Toggle on)
        {
            foreach (Toggle t in toggles.ToArray())
                if (t != on) t.isOn = false;
        }
    }
}
