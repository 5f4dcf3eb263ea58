/*
 * Declares gold reward rules: a stage-clear amount that depends on the stage key and on whether
 * this is the first clear, and a kill amount per entity type and level.
 */
using System.CodeDom;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.QuaneRio.UI;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Stages
{
    interface IGoldRewardCalculator
    {
        int GetStageClearReward(StageKey key, bool isFirst);


        // from troop
        int GetKillReward(EntityType entType, int lv);


    }
}
