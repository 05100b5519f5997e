// Stands in for UnityEngine.SpriteRenderer: holds its sprite, tint and sorting order; nothing is drawn.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
