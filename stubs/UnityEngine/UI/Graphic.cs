// Stand-in for the Unity engine (UnityEngine.UI): the UI graphics - Graphic, MaskableGraphic, Image, Text, GraphicRaycaster.
// Nothing is drawn or laid out; the settings are stored.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum CanvasUpdate { PostLayout = 2 }

    public abstract class Graphic : UIBehaviour
    {
        [field: SerializeField] public virtual Color color { get; set; } = Color.white;

        // A UI graphic requires a RectTransform: as in Unity, a plain Transform is replaced by one.
        public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();

        /// <summary>
        /// Empty here, unlike Unity, where it marks the layout, vertices and material dirty so the
        /// next canvas update rebuilds them.
        /// </summary>
        public virtual void SetAllDirty() { }
        public virtual void Rebuild(CanvasUpdate update) { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        /// <summary>
        /// Empty here, unlike Unity, whose Image.Type has Simple, Sliced, Tiled and Filled.
        /// </summary>
        public enum Type { }

        [SerializeField] private float m_FillAmount = 1f;

        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public bool preserveAspect { get; set; }
        [field: SerializeField] public Type type { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Text : MaskableGraphic
    {
        [field: SerializeField] public virtual string text { get; set; } = "";
        [field: SerializeField] public Font font { get; set; }
        [field: SerializeField] public int fontSize { get; set; } = 14;
        [field: SerializeField] public FontStyle fontStyle { get; set; }
        [field: SerializeField] public float lineSpacing { get; set; } = 1f;
        [field: SerializeField] public bool supportRichText { get; set; } = true;
        [field: SerializeField] public TextAnchor alignment { get; set; }
        [field: SerializeField] public HorizontalWrapMode horizontalOverflow { get; set; }
        [field: SerializeField] public VerticalWrapMode verticalOverflow { get; set; }
        [field: SerializeField] public bool resizeTextForBestFit { get; set; }
        [field: SerializeField] public int resizeTextMinSize { get; set; } = 10;
        [field: SerializeField] public int resizeTextMaxSize { get; set; } = 40;
    }

    public class GraphicRaycaster : UIBehaviour { }
}
