/*
 * Declares how combat input is handled. The drag start, drag move, drag finish and click handlers
 * each receive the pointing and crane devices and return a bool, and Cancel takes no arguments.
 */
using Assets.Game.UI.Cursors;
using UnityEngine;

namespace Assets.Game.UI.Combat
{
    public interface ICombatInputStrategy
    {
        bool OnDragStart(PointingDevice pointing, CraneDevice crane);
        bool OnDragMove(PointingDevice pointing, CraneDevice crane);
        bool OnDragFinish(PointingDevice pointing, CraneDevice crane);

        bool OnClick(PointingDevice pointing, CraneDevice crane);

        void Cancel();
    }
}
