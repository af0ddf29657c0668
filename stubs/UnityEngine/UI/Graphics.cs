// Stand-in for the engine: UI graphics that keep what they show; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material defaultMaterial;

        /// <summary>The material a graphic without one of its own uses.</summary>
        public static Material defaultGraphicMaterial
        {
            get
            {
                if (defaultMaterial == null)
                    defaultMaterial = new Material { name = "Default UI Material" };
                return defaultMaterial;
            }
        }

        [SerializeField]
        Color m_Color = Color.white;

        /// <summary>
        /// Only stores the colour; Unity's setter also marks the graphic for a redraw when the
        /// colour changes.
        /// </summary>
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField]
        string m_Text = "";
        [SerializeField]
        Font m_Font;

        public string text { get { return m_Text; } set { m_Text = value; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
    }

    public class Image : Graphic
    {
        [SerializeField]
        Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }

    public class RawImage : Graphic
    {
        [SerializeField]
        Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }

    /// <summary>Keeps the outline colour only.</summary>
    public class Outline : UIBehaviour
    {
        [SerializeField]
        Color m_EffectColor;

        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
    }

    /// <summary>Lays nothing out; only switched on and off.</summary>
    public class GridLayoutGroup : UIBehaviour { }
}

namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        [SerializeField]
        float m_Alpha = 1f;

        /// <summary>Clamped to 0..1.</summary>
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
    }

    public class CanvasRenderer : Component
    {
        [System.NonSerialized]
        Material material;
        [System.NonSerialized]
        Texture texture;

        /// <summary>
        /// Only keeps both values, which this class never reads; Unity's CanvasRenderer uses them
        /// when drawing.
        /// </summary>
        public void SetMaterial(Material material, Texture texture)
        {
            this.material = material;
            this.texture = texture;
        }
    }
}
