/*
 * Declares a pointing state that is updated, returning a bool, and reports its state type.
 */
using UnityEngine;

namespace Assets.Game.UI.Cursors
{
    public interface IPointingState
    {
        bool Update();
        PointingStateType State { get; }
    }
}
