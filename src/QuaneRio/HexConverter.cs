/*
 * Unpacks a 24-bit RGB integer into a Unity Color.
 */
using UnityEngine;

namespace Assets.QuaneRio
{
    public static class HexConverter
    {
        /// <summary>
        /// An opaque colour from 0xRRGGBB.
        /// </summary>
        public static Color HexToColor(int rgb)
        {
            // The masks ignore any bits above the lowest 24.
            float r = ((rgb >> 16) & 0xFF) / 255f;
            float g = ((rgb >> 8) & 0xFF) / 255f;
            float b = (rgb & 0xFF) / 255f;
            return new Color(r, g, b, 1f);
        }
    }
}
