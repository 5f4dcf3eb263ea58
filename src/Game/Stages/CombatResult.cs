/*
 * Collects one battle's outcome and derives its rewards. Troop kill records for each side build up
 * in two entity-result tables. Submit, meant to run once at the end, captures the play time and
 * stores the gold and star totals. Gold is the stage clear reward on a win plus kill rewards for
 * opponent troops, priced by a calculator chosen from the stage key. Stars come from a rule group
 * built from the win flag, the player main tower and the play time. ApplyDatabase then credits the
 * gold and records earned stars.
 */
using System;
using System.Text;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Players;
using Assets.QuaneRio.Heartbeat;
using UnityEngine;

namespace Assets.Game.Stages
{
    [Serializable]
    public class CombatResult
    {
        public Team Winner { get; set; }

        public Team Loser
        {
            get
            {
                // Alpha is the player side, as IsCombatWin checks Alpha. Loser is defined only for
                // Alpha or Bravo; any other winner trips the assert and gives None.
                switch (Winner)
                {
                case Team.Alpha: return Team.Bravo;
                case Team.Bravo: return Team.Alpha;
                }

                Debug.Assert(false, "do not reach");
                return Team.None;
            }
        }

        public bool IsCombatWin { get { return Winner == Team.Alpha; } }
        public bool IsCombatLose { get { return Winner == Team.Bravo; } }

        /// <summary>
        /// PreviousClearCount of zero selects the first-time clear reward, and the Previous star
        /// flags are subtracted from the current ones in NewStarCount.
        /// </summary>
        public int PreviousPlayCount     { get; set; }
        public int PreviousClearCount    { get; set; }

        public bool Previous_Star1_Condition { get; set; }
        public bool Previous_Star2_Condition { get; set; }
        public bool Previous_Star3_Condition { get; set; }

        #region stage key
        [SerializeField] private StageKey _key;
        public StageKey Key
        {
            get { return _key; }
            set { _key = value; }
        }
        #endregion


        #region Kill Count
        private CombatEntityResultTable opponentTroops = new CombatEntityResultTable();
        public CombatEntityResultTable OpponentTroops { get { return opponentTroops; } }

        private CombatEntityResultTable playerTroops = new CombatEntityResultTable();
        public CombatEntityResultTable PlayerTroops { get { return playerTroops; } }


        /// <summary>
        /// The player set is checked first; a type in neither set gets null.
        /// </summary>
        public CombatEntityResultTable GetEntityResultTable(EntityType entType)
        {
            if (EntityTypeExtensions.PlayerTroopUnitTypeSet.Contains(entType))
            { return playerTroops; }

            if (EntityTypeExtensions.OpponentTroopUnitTypeSet.Contains(entType))
            { return opponentTroops; }

            return null;
        }

        #endregion


        #region GoldReward
        /// <summary>
        /// -1 means the value has not been submitted yet; the star reward and play time fields use
        /// the same convention.
        /// </summary>
        [SerializeField] private int _goldReward = -1;
        private readonly SecondTimer timer;

        public int GoldReward
        {
            get { return _goldReward; }
        }

        private IGoldRewardCalculator _goldcalc;
        /// <summary>
        /// Created on first use and cached, so the Key at that moment decides the calculator for
        /// the rest of this result's life.
        /// </summary>
        private IGoldRewardCalculator GoldCalc { get {
            if (_goldcalc == null)
            { _goldcalc = GoldRewardCalculatorFactory.Get(Key); }
            return _goldcalc;
        } }

        private int CalcGoldReward()
        {
            int gold = 0;

            gold += CalcGoldReward_Stage();
            gold += CalcGoldReward_Kill();

            return gold;
        }

        public int CalcGoldReward_Kill()
        {
            int gold = 0;
            if (OpponentTroops != null)
            {
                foreach(var unit in OpponentTroops.Values)
                {
                    int entKillCnt = unit.killcount;
                    int killGold = GoldCalc.GetKillReward(unit.type, unit.level);

                    // Four kills of a troop worth 15 gold at its level add 60.
                    gold += entKillCnt * killGold;
                }
            }

            return gold;
        }

        private int CalcGoldReward_Stage()
        {
            if (IsCombatWin)
            {
                // First clear means no earlier clears were recorded, so the reward table can
                // return its first-time amount.
                bool isFirstTime = PreviousClearCount == 0;
                int gold = GoldCalc.GetStageClearReward(Key, isFirstTime);
                return gold;
            }
            return 0;
        }
        #endregion

        #region StarReward
        [SerializeField] private int _starReward = -1;
        private readonly WorldModel world;

        public int StarReward { get { return _starReward; } }

        [SerializeField] private bool _star_1_condition;
        [SerializeField] private bool _star_2_condition;
        [SerializeField] private bool _star_3_condition;

        public bool Star_1_Condition { get { return _star_1_condition; } }
        public bool Star_2_Condition { get { return _star_2_condition; } }
        public bool Star_3_Condition { get { return _star_3_condition; } }

        private int CalcStarReward()
        {
            // Uses the world passed to the constructor. Tower health and _playtime feed the rules,
            // so Submit must set _playtime before this runs.
            var tower = world.KnownCache.TowerMainAlpha;
            var group = (StarRewardRuleGroup)StarRewardRuleFactory.Create(Key, IsCombatWin, tower, _playtime);

            for (int i=0;i<group.RuleCount;i++)
            {
                var rule = group.Rules[i];

                // The factory's rule order decides which flag is set: index 0 is the win, 1 is
                // tower health, 2 is clear time. The flags are only ever set to true here, so
                // repeated calls keep earlier results.
                if (i == 0 && rule.GetStarCount() == 1) { _star_1_condition = true; }
                else if (i == 1 && rule.GetStarCount() == 1) { _star_2_condition = true; }
                else if (i == 2 && rule.GetStarCount() == 1) { _star_3_condition = true; }
            }

            // Sums all the rules. A win with the tower at full health and a time of 150 gives 1 +
            // 1 + 0 = 2.
            int star = group.GetStarCount();
            return star;
        }

        /// <summary>
        /// Counts stars earned now but not before; previous 1,0,0 and current 1,1,0 give 1.
        /// </summary>
        public int NewStarCount
        {
            get
            {
                int starCnt = 0;
                if (!Previous_Star1_Condition && Star_1_Condition) { starCnt++; }
                if (!Previous_Star2_Condition && Star_2_Condition) { starCnt++; }
                if (!Previous_Star3_Condition && Star_3_Condition) { starCnt++; }

                return starCnt;
            }
        }

        #endregion

        #region PlayTime
        [SerializeField] private float _playtime = -1f;
        public float PlayTime
        {
            get { return _playtime; }
        }
        #endregion

        private bool submitted;

        // called only once
        public void Submit()
        {
            // The flag makes later calls do nothing, so the stored play time and rewards reflect
            // the first call.
            if (!submitted)
            {
                submitted = true;

                {
                    // Play time is captured first because the star rules read _playtime.
                    _playtime = timer.Elapsed;
                }

                {
                    _goldReward = CalcGoldReward();
                }

                {
                    _starReward = CalcStarReward();
                }
            }
        }

        public string TextLog()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("result: stage={0}", Key.StageName);
            {
                // Gold is recomputed here rather than read from GoldReward, and the assert checks
                // that the total equals its two parts.
                int total = CalcGoldReward();
                int stage = CalcGoldReward_Stage();
                int kill = CalcGoldReward_Kill();
                Debug.Assert(total == stage + kill);

                sb.AppendFormat(", money={0}", total);
                sb.AppendFormat(", killreward={0}", kill);
                sb.AppendFormat(", stage={0}", stage);
            }


            // Calling CalcStarReward here also sets the star condition flags that are logged
            // below.
            sb.AppendFormat(", star={0}", CalcStarReward());
            {
                string history = string.Empty;

                history += Previous_Star1_Condition ? "1" : "0";
                history += Previous_Star2_Condition ? "1" : "0";
                history += Previous_Star3_Condition ? "1" : "0";

                sb.AppendFormat(", prevstar={0}", history);
            }


            {
                string detail = string.Empty;

                detail += Star_1_Condition ? "1" : "0";
                detail += Star_2_Condition ? "1" : "0";
                detail += Star_3_Condition ? "1" : "0";

                sb.AppendFormat(", currstar={0}", detail);
            }

            sb.AppendFormat(", time={0}", PlayTime);

            return sb.ToString();
        }

        public void ApplyDatabase()
        {
            // Gold is recomputed from the current state instead of read from GoldReward, and only
            // a positive amount is credited.
            int gold = CalcGoldReward();
            if (gold > 0)
            {
                var db = PlayerPersistentDatabase.Instance;
                var model = db.Model;
                model.MoneyView.Gain(gold);
            }

            SaveStarHistory();
        }

        private bool SaveStarHistory()
        {
            // History is written only when at least one star was earned, using the flags that
            // CalcStarReward just set.
            int star = CalcStarReward();
            if (star > 0)
            {
                var db = HistoryDatabase.Instance;
                db.Model.UpdateStarCount(Key, Star_1_Condition, Star_2_Condition, Star_3_Condition);
                return true;
            }

            return false;
        }

        public CombatResult(WorldModel world, SecondTimer timer)
        {
            this.world = world;
            this.timer = timer;
        }
    }
}
