/*
 * Shows a spell's range as an icon, a caption and a bar width. Setting Value looks up the icon and
 * caption in arrays indexed by the enum's integer value. Those arrays are built on first use from
 * the public sprite and text fields. The setter then resizes both the current and the upgrade bar
 * to a fixed share of barOriginWidth. The SetValue(prev, next) override does nothing, so this row
 * changes only through Value. The two [Show] methods refresh barOriginWidth from valuePanel before
 * they assign Value.
 */
using Assets.QuaneRio;
using Vexe.Runtime.Types;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Game.UI.Menus.Manage.FieldRows
{
    internal class SpellRangeFieldRow : AbstractFieldRow
    {
        [SerializeField]
        SpellRangeType _value;

        Sprite[] _iconList;
        public Sprite sprite_small;
        public Sprite sprite_large;

        string[] _textList;
        public string text_small = "small";
        public string text_large = "large";

        public SpellRangeType Value
        {
            get { return _value; }
            set
            {
                _value = value;
                var icon = IconList[(int)value];
                // A null slot leaves the image's previous sprite in place rather than clearing it.
                if(icon != null)
                    image.sprite = icon;

                var t = TextList[(int)value];
                descText.text = t;

                // The width stays 0 for any enum value other than Small or Large. With
                // barOriginWidth 200, Small gives 60 and Large gives 160.
                float width = 0;
                switch (_value)
                {
                    case SpellRangeType.Small:
                        width = (0.3f * barOriginWidth);
                        break;
                    case SpellRangeType.Large:
                        width = (0.8f * barOriginWidth);
                        break;
                }

                // Both bars get the same size, and the height is kept from currBar, so no upgrade
                // extension shows for this row.
                var size = new Vector2(width, currBar.rectTransform.sizeDelta.y);
                upgradeBar.rectTransform.sizeDelta = currBar.rectTransform.sizeDelta = size;
            }
        }

        Sprite[] IconList
        {
            get
            {
                // The array is rebuilt when it is null or empty, so a serialized empty array does
                // not block the build.
                if (_iconList == null || _iconList.Length == 0)
                {
                    _iconList = CreateIconList();
                }

                return _iconList;
            }
        }
        Sprite[] CreateIconList()
        {
            // The array length follows the enum's total count. Slots for any values other than
            // Large and Small stay null.
            var length = (int)EnumExtensions<SpellRangeType>.TotalCount;
            var result = new Sprite[length];
            
            result[(int)SpellRangeType.Large] = sprite_large;
            result[(int)SpellRangeType.Small] = sprite_small;

            return result;
        }
        
        string[] TextList
        {
            get
            {
                if (_textList == null || _textList.Length == 0)
                {
                    var length = (int)EnumExtensions<SpellRangeType>.TotalCount;
                    _textList = new string[length];
                    _textList[(int)SpellRangeType.Large] = text_large;
                    _textList[(int)SpellRangeType.Small] = text_small;
                }
                
                return _textList;
            }
        }

        public override void SetValue(float prev, float next)
        {
        }

        [Show]
        void SetValue_Small()
        {
            // barOriginWidth must be captured before Value is assigned, because the setter scales
            // the bars from it.
            barOriginWidth = valuePanel.sizeDelta.x;
            Value = SpellRangeType.Small;
            // _textList is non-null here, because the Value setter has just filled it through
            // TextList.
            descText.text = _textList[(int)Value];
        }
        [Show]
        void SetValue_Large()
        {
            barOriginWidth = valuePanel.sizeDelta.x;
            Value = SpellRangeType.Large;
            descText.text = _textList[(int)Value];
        }
    }
}
