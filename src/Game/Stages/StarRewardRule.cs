/*
 * Builds and evaluates the rules that award stars after a battle. The factory's Create returns the
 * normal group: one star for winning, one for keeping the player tower at the health ratio, and
 * one for clearing under the time limit. A group sums its rules' stars, each leaf rule awards 0 or
 * 1, and every leaf rule awards nothing on a loss. CombatResult reads the rules by index, so
 * insertion order decides which star slot each one fills.
 */
using Assets.Game.Core;
using UnityEngine;

namespace Assets.Game.Stages
{
    class StarRewardRuleFactory
    {
        /// <summary>
        /// Play time must be strictly below this, in the same units as the play time, so 120.9
        /// qualifies and 121 does not.
        /// </summary>
        private const float ClearLimit = 121f;
        /// <summary>
        /// A ratio of 1 requires the tower to be at full health.
        /// </summary>
        private const float TowerHPLimitRatio = 1f;

        #region Create
        public static IStarRewardRule Create(StageKey key, bool isWin, Actor tower, float playtime)
        {
            // Every stage key gets the normal rule set.
            return CreateNormal(isWin, tower, playtime);
        }

        private static StarRewardRuleGroup CreateNormal(bool isWin, Actor tower, float playtime)
        {
            Debug.Assert(tower != null, "Player tower not exist?");

            StarRewardRuleGroup group = new StarRewardRuleGroup();

            group.AddRule(new StarRewardRule_Win(isWin));
            group.AddRule(new StarRewardRule_TowerHealth(isWin, tower, TowerHPLimitRatio));
            group.AddRule(new StarRewardRule_ClearTime(isWin, playtime, ClearLimit));

            return group;
        }

        private static StarRewardRuleGroup CreateChallenge(bool isWin, Actor tower, float playtime)
        {
            Debug.Assert(tower != null, "Player tower not exist?");

            StarRewardRuleGroup group = new StarRewardRuleGroup();

            group.AddRule(new StarRewardRule_Win(isWin));

            return group;
        }

        private static StarRewardRuleGroup CreateTutorial(bool isWin, Actor tower, float playtime)
        {
            Debug.Assert(tower != null, "Player tower not exist?");

            StarRewardRuleGroup group = new StarRewardRuleGroup();

            group.AddRule(new StarRewardRule_Win(isWin));

            return group;
        }
        #endregion
    }

    class StarRewardRuleGroup : IStarRewardRule
    {
        System.Collections.Generic.List<IStarRewardRule> rules = new System.Collections.Generic.List<IStarRewardRule>();

        public System.Collections.Generic.List<IStarRewardRule> Rules { get { return rules; } }

        public void AddRule(IStarRewardRule rule)
        {
            rules.Add(rule);
        }

        public int GetStarCount()
        {
            int star = 0;
            for (int i = 0; i < rules.Count; i++)
            {
                // A group is itself a rule, so groups can nest and their stars add up.
                star += rules[i].GetStarCount();
            }
            return star;
        }

        public int RuleCount { get { return rules.Count; } }
    }

    class StarRewardRule_TowerHealth : IStarRewardRule
    {
        Actor tower;
        float ratio;
        bool isWin;

        public StarRewardRule_TowerHealth(bool isWin, Actor tower, float ratio)
        {
            this.isWin = isWin;
            this.tower = tower;
            this.ratio = ratio;
        }

        public int GetStarCount()
        {
            if (!isWin)
            {
                return 0;
            }

            // Health is read when the count is requested, not at construction, so the result
            // follows the tower's current state.
            var h = tower.Health;
            var maxHP = h.MaxValue;
            var curHP = h.Value;

            // With a max of 2000 and a ratio of 1 the limit is 2000, so 1999 fails and 2000
            // passes.
            var hpLimit = maxHP * ratio;
            if (curHP >= hpLimit)
            {
                return 1;
            }

            return 0;
        }
    }

    class StarRewardRule_ClearTime : IStarRewardRule
    {
        float cleartime;
        float limit;
        bool isWin;

        public StarRewardRule_ClearTime(bool isWin, float cleartime, float limit)
        {
            this.isWin = isWin;
            this.cleartime = cleartime;
            this.limit = limit;
        }

        public int GetStarCount()
        {
            if (!isWin)
            {
                return 0;
            }

            // The comparison is strict, so a time equal to the limit earns nothing.
            if (cleartime < limit)
            {
                return 1;
            }

            return 0;
        }
    }

    class StarRewardRule_Win : IStarRewardRule
    {
        bool isWin;

        public StarRewardRule_Win(bool isWin)
        {
            this.isWin = isWin;
        }

        public int GetStarCount()
        {
            if (isWin) { return 1; }
            return 0;
        }
    }
}
