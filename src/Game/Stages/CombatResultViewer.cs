/*
 * Inspector helper that, on a button press, copies the world's current combat result into a
 * serialized field so it can be viewed.
 */
using Vexe.Runtime.Types;
using UnityEngine;
using UnityEngine.UI;
using Assets.Game.Core;
using Assets.Game.Entities;

namespace Assets.Game.Stages
{
    class CombatResultViewer : BaseBehaviour
    {
        [SerializeField] CombatResult combatResult;

        [Show]
        void SynchronizeCombatResult()
        {
            WorldModel world = WorldModel.Instance;
            this.combatResult = world.Result;
        }
    }
}
