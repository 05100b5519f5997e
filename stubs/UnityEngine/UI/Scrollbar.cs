// Stands in for UnityEngine.UI.Scrollbar: a value from 0 to 1, no drawing.
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        public float value { get; set; }
    }
}
