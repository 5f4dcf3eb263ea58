/*
 * Declares a rule that returns a star count as an integer.
 */
using Assets.Game.Core;
using Assets.Game.UI;
using UnityEngine;

namespace Assets.Game.Stages
{
    interface IStarRewardRule
    {
        int GetStarCount();
    }
}
