/*
 * Holds the cost column of a tower upgrade row in serializable form.
 */
using System;
using Assets.Game.DataSheets;
using UnityEngine;

namespace Assets.Game.Core
{
    [Serializable]
    public class TowerUpgradeCost
    {
        public int cost;

        public TowerUpgradeCost(TowerUpgradeDataEntry entry)
        {
            this.cost = entry.nCost;
        }
    }
}
