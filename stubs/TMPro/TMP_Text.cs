// Stand-in for TextMeshPro (TMPro): the text components and the font asset. Nothing is drawn; the settings are stored.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject { }

    public abstract class TMP_Text : MaskableGraphic
    {
        [field: SerializeField] public virtual string text { get; set; } = "";
        [field: SerializeField] public float fontSize { get; set; } = 36f;
        [field: SerializeField] public TMP_FontAsset font { get; set; }
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }
}
