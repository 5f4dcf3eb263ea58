/*
 * Selects the desk lightmap either without the field (0) or with it (1).
 */
using System;

namespace Assets.Game.UI.Backgrounds
{
    [Flags]
    public enum DeskLightmapType
    {
        WithoutField = 0,
        WithField = 1,

    }
}
