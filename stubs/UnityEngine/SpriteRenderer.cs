// Stands in for UnityEngine.SpriteRenderer: holds its sprite (a blank one on prefab content), tint and
// sorting order; nothing is drawn.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get; set; } = Color.white;
    }
}
