// Stands in for UnityEngine.UI's graphics: Graphic, Image and Text are state holders (nothing is
// drawn); Text shows its text in the screen dump.
namespace UnityEngine.UI
{
    public abstract class Graphic : UnityEngine.EventSystems.UIBehaviour
    {
        Material materialField;
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
        public virtual Material material { get { return materialField ??= new Material { name = "Default UI Material" }; } set { materialField = value; } }
        public virtual void SetNativeSize() { }
        public virtual Texture mainTexture => null;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        /// <summary>Serialized as in Unity, so a copy of the object shows the same sprite.</summary>
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get; set; } = 1f;
        public Sprite overrideSprite { get { return overrideSpriteField ?? sprite; } set { overrideSpriteField = value; } }
        Sprite overrideSpriteField;
        public override Texture mainTexture => sprite?.texture;

        public override void SetNativeSize()
        {
            if (sprite is not null && rectTransform is not null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic, IDumpable
    {
        string textField = "";

        /// <summary>Null is kept as an empty text, as Unity does.</summary>
        public virtual string text { get { return textField; } set { textField = value ?? ""; } }
        public Font font { get; set; } = new Font();
        public int fontSize { get; set; } = 14;
        public bool resizeTextForBestFit { get; set; }
        public FontStyle fontStyle { get; set; }

        /// <summary>The one-line width of the text at fontSize (see Font).</summary>
        public float preferredWidth
        {
            get
            {
                float width = 0;
                foreach (char ch in text) { CharacterInfo info; font.GetCharacterInfo(ch, out info, fontSize); width += info.advance; }
                return width;
            }
        }

        string IDumpable.Describe() { return "\"" + text.Replace("\n", "\\n") + "\""; }
    }
}
