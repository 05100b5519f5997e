// Stands in for UnityEngine.Canvas: holds its sorting settings; nothing is drawn. Called members only.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }
}
