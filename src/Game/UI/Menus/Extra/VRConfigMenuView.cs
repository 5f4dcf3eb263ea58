/*
 * Developer panel that steps the shared VirtualRealityConfig render scale percent by one per click
 * and shows the new value in a text label.
 */
using Assets.QuaneRio.UI;
using Assets.Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Game.UI.Menus.Extra
{
    class VRConfigMenuView : AbstractDevMenuView
    {
        public Button renderScalePlusButton;
        public Button renderScaleMinusButton;
        public Text renderScaleValueText;

        public override void Initialize(UIManager uimgr)
        {
            base.Initialize(uimgr);

            if (renderScaleMinusButton != null)
            {
                renderScaleMinusButton.onClick.AddListener(OnRenderScaleMinusClicked);
            }

            if (renderScalePlusButton != null)
            {
                renderScalePlusButton.onClick.AddListener(OnRenderScalePlusClicked);
            }
        }

        private void OnRenderScalePlusClicked()
        {
            OnRenderScaleChanged(1);
        }

        private void OnRenderScaleMinusClicked()
        {
            OnRenderScaleChanged(-1);
        }

        /// <summary>
        /// The result is clamped to a minimum of 20 with no upper limit: at 20, minus one gives 19,
        /// which is raised back to 20. The label is set only here, so it stays unchanged until the
        /// first click, and renderScaleValueText must be assigned.
        /// </summary>
        private void OnRenderScaleChanged(int diff)
        {
            var vrconfig = VirtualRealityConfig.Instance;
            var val = vrconfig.RenderScalePercent + diff;
            if (val < 20)
            {
                val = 20;
            }

            vrconfig.RenderScalePercent = val;

            renderScaleValueText.text = string.Format("RenderScale={0}", val);
        }
    }
}
