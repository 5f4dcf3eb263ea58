/*
 * Shows an upgrade panel's required resource as text and switches the panel's material and text
 * color between available, normal and max looks.
 */
using TMPro;
using UnityEngine;

namespace Assets.Game.UI.Combat.DeployBoards
{
    class UpgradePanel : Vexe.Runtime.Types.BaseBehaviour
    {
        public Transform PanelRigTransform;

        public TMP_Text requiredText;
        public Material panel_active;
        public Material panel_normal;
        public Material panel_max;

        public Color textColor_available;
        public Color textColor_normal;

        public MeshRenderer panelRenderer;

        const string ON = "ON";
        const string MAX = "MAX";

        void Awake()
        {
            Debug.Assert(requiredText != null);
            Debug.Assert(panel_active != null);
            Debug.Assert(panel_normal != null);
            Debug.Assert(panel_max != null);
            Debug.Assert(panelRenderer != null);
        }

        [Vexe.Runtime.Types.Show]
        public void SetRequiredResource(int res)
        {
            // Only the text changes, so the material and color stay as the last state call left
            // them.
            requiredText.text = res.ToString();
        }

        public void ChangeRequiredResourceToMax()
        {
            // The max look replaces the material, and a later SetBackgroundAvailableFlag call will
            // replace it again.
            panelRenderer.sharedMaterial = panel_max;
            requiredText.text = MAX;
            requiredText.color = textColor_normal;
        }

        public void ChangeRequiredResourceToZero()
        {
            // Unlike the max state, this keeps the current material and only swaps the text and
            // color.
            requiredText.text = ON;
            requiredText.color = textColor_available;
        }

        public void SetBackgroundAvailableFlag(bool b)
        {
            if (b)
            {
                // sharedMaterial is assigned, so the renderer uses the given material asset
                // directly instead of a per-renderer copy.
                panelRenderer.sharedMaterial = panel_active;
                requiredText.color = textColor_available;
            }
            else
            {
                panelRenderer.sharedMaterial = panel_normal;
                requiredText.color = textColor_normal;
            }
        }

        [Vexe.Runtime.Types.Show]
        void SetBackgroundAsAvailable() { SetBackgroundAvailableFlag(true); }

        [Vexe.Runtime.Types.Show]
        void SetBackgroundAsInvalid() { SetBackgroundAvailableFlag(false); }

    }
}
