/*
 * Declares an actor's information label with a visibility toggle and write-only level and health
 * ratio values.
 */
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.UI.Combat.StatusBars
{
    public interface IActorInformationLabel
    {

        void SetVisible(bool b);

        int Level { set; }
        float HealthRatio { set; }


    }
}
