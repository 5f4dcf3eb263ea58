/*
 * Draws the cursor image in a color chosen by the current pointing state, and shows or hides it by
 * switching its canvas.
 */
namespace Assets.Game.UI.Cursors {
    using Assets.QuaneRio;
    using UnityEngine;
    using UnityEngine.UI;
    using Vexe.Runtime.Types;

    [DefineCategory("color", Pattern = "^color_")]
    public class PointingRenderer : BaseBehaviour {
        [SerializeField] Image image;
        [SerializeField] Canvas canvas;
        public Color color_idle = Color.red;
        public Color color_gui = Color.green;
        public Color color_lookGround = Color.blue;
        private Color[] _colorTable = null;

        /// <summary>
        /// Built on first access from the color fields, so later edits to those fields are not
        /// reflected.
        /// </summary>
        private Color[] ColorTable { get { if (_colorTable == null) _colorTable = CreateCursorColorTable(); return _colorTable; } }

        void Awake()
        {
            // When nothing is assigned in the inspector, Awake falls back to the first Image and
            // the first Canvas found among the children.
            if (image == null) {
                image = GetComponentInChildren<Image>();
            }
            Debug.Assert(image != null);

            if (canvas == null) {
                canvas = GetComponentInChildren<Canvas>();
            }
            Debug.Assert(canvas != null);
        }
        private Color[] CreateCursorColorTable()
        {
            // Indexed by the enum's integer value. A state without an entry here gets the default
            // all-zero color, which is transparent black.
            var h = new Color[EnumExtensions<PointingStateType>.TotalCount];
            h[(int)PointingStateType.Gui] = color_gui;
            h[(int)PointingStateType.LookGround] = color_lookGround;
            h[(int)PointingStateType.Idle] = color_idle;
            return h;
        }


        public Color GetColor(PointingStateType s)
        {
            var index = (int)s;
            Debug.Assert(index >= 0);
            Debug.Assert(index < EnumExtensions<PointingStateType>.TotalCount);
            return ColorTable[index];
        }

        internal void UpdateColor(PointingStateType t)
        {
            image.color = GetColor(t);
        }

        public void SetVisible(bool b)
        {
            canvas.enabled = b;
        }
    }
}
