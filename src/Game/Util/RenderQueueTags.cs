/*
 * Names render queue values: the standard Unity queues plus five ground layers stepped by ten
 * above Background.
 */
using System;
using UnityEngine;

namespace Assets.Game.Util
{
    [Flags]
    public enum RenderQueueTags
    {
        Background = 1000,
        Geometry = 2000,
        AlphaTest = 2450,
        Transparent = 3000,
        Overlay = 4000,

        /// <summary>
        /// Evaluates to 1010, and each level adds ten more, so level 5 is 1050, still below
        /// Geometry at 2000.
        /// </summary>
        OnGroundLevel1=Background+10,
        OnGroundLevel2=Background+20,
        OnGroundLevel3=Background+30,
        OnGroundLevel4=Background+40,
        OnGroundLevel5 = Background + 50,

    }

}
