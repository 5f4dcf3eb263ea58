/*
 * Enumerates where a guide belongs, either combat or the main menu.
 */
using UnityEngine;

namespace Assets.Game.Tutorials
{
    public enum GuideType
    {
        Combat,
        MainMenu,
    }
}
