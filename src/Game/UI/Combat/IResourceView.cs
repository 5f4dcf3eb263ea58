/*
 * Declares a view that shows the current resource value, available and total counts, and reacts
 * when the game finishes.
 */
using UnityEngine;

namespace Assets.Game.UI.Combat
{
    public interface IResourceView
    {
        void SetResourceStatus(float curr, int available, int total);
        void OnGameFinish();
    }
}
