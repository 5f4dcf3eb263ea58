/*
 * Per-level stat multipliers for player and opponent troops, read through the static Instance when
 * the level calculator factory initializes.
 */
using System;
using UnityEngine;

namespace Assets.Game.Core
{
    [Serializable]
    public class LevelUpSettings
    {
        public float[] playerTroopRatioList =
            { 1.0f, 1.5f, 1.334f, 1.25f, 1.2f, 1.2f, 1.2f, 1.2f, };

        public float[] opponentTroopRatioList =
            { 1.0f, 1.1f, };

        public static LevelUpSettings Instance { get; set; }
    }
}
