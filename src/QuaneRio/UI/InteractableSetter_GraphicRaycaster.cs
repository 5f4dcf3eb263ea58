/*
 * Makes a canvas interactable or not by enabling or disabling its GraphicRaycaster, which decides
 * whether its UI elements receive pointer raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.QuaneRio.UI
{
class InteractableSetter_GraphicRaycaster: IInteractableSetter
{
    private GraphicRaycaster graphicRaycaster;

    public InteractableSetter_GraphicRaycaster(GraphicRaycaster graphicRaycaster)
    {
        Debug.Assert(graphicRaycaster != null);
        this.graphicRaycaster = graphicRaycaster;
    }

    public void SetInteractable(bool b)
    {
        graphicRaycaster.enabled = b;
    }
}
}
