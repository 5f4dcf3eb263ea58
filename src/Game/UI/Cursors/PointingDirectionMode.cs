/*
 * Enumerates pointer facing modes: toward the camera, toward the ground, or GUI.
 */
using UnityEngine;

namespace Assets.Game.UI.Cursors
{
    enum PointingDirectionMode
    {
        LookCamera,
        LookGround,
        OnGUI,
    }

}
