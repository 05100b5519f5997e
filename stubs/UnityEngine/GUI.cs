// Stands in for Unity's immediate-mode GUI (OnGUI): nothing is drawn and nothing can be pressed,
// so a button is never clicked. Called members only.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text) { return false; }
        public static void Label(Rect position, string text) { }
    }
}
