/*
 * Summarizes how hard a stage is, using PowerCalculator scores. It computes the average normal
 * spawn interval in seconds, the weighted average power of the normal spawns, their power per
 * second, and the power of the opponent tower. It also builds one entry per special wave and per
 * boss wave. The constructor computes the averages before the wave lists, because each special
 * wave reads SqrtPowPerSec from the StageDifficulty under construction. CreateRow flattens the
 * result into one CSV row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.QuaneRio.Csv;
using Assets.Game.Core;

namespace Assets.Game.Stages
{
    /// <summary>
    /// Thrown by PowerCalculator.Calc when an entry has EntityType.__NONE__, so a stage with such a
    /// spawn fails to produce a row.
    /// </summary>
    internal class InvalidTroopTypeException : System.Exception
    {
        public InvalidTroopTypeException(string msg) : base(msg)
        { }
    }

    class StageDifficulty
    {
        public class SpecialWaveDifficulty
        {
            public float sec;
            public float sqrtPower;
            public float sqrtPowerPerSec;
            /// <summary>
            /// Sums each member's power times its count over the wave delay, scaled by 0.001. Calc
            /// already returns a square-root score, so sqrtPower is a sum of such scores.
            /// </summary>
            public SpecialWaveDifficulty(StageModel m, StageDifficulty r, SpawnWave w)
            {
                float sec = w.delay * 0.001f;
                float sqrtPower = 0f;
                foreach (var c in w.members)
                {
                    float unitPower = PowerCalculator.Calc(c.entity, c.level);
                    sqrtPower += (unitPower * c.count);
                }

                this.sec = sec;
                this.sqrtPower = sqrtPower;
                // Adds the normal spawn rate to this wave's rate. With SqrtPowPerSec 50 and a wave
                // of 300 over 6 seconds, the result is 50 + 50 = 100. A zero delay makes the wave
                // term infinite, or NaN if the wave has no power.
                this.sqrtPowerPerSec = r.SqrtPowPerSec + (sqrtPower / sec);
            }
        }

        /// <summary>
        /// Scores a boss wave the same way as a special wave but keeps no per-second rate.
        /// </summary>
        public class BossWaveDifficulty
        {
            public float sec;
            public float sqrtPower;
            public BossWaveDifficulty(StageModel m, StageDifficulty r, BossWave w)
            {
                float sec = w.delay * 0.001f;
                float sqrtPower = 0f;
                foreach (var c in w.members)
                {
                    float unitPower = PowerCalculator.Calc(c.entity, c.level);
                    sqrtPower += (unitPower * c.count);
                }
                this.sec = sec;
                this.sqrtPower = sqrtPower;
            }
        }
        // -------------------------------
        public string title;
        public string desc;

        public float avgSpawn;
        public float avgSqrtPow;
        public float towerPower;

        public List<SpecialWaveDifficulty> specialWaves = new List<SpecialWaveDifficulty>();
        public List<BossWaveDifficulty> bossWaves = new List<BossWaveDifficulty>();

        /// <summary>
        /// Expects metadata, spawnList, specialSpawnList, bossWave and OpponentTowerStats to be
        /// set; unlike StageModel.GetEntityTypes, these lists are not checked for null. The wave
        /// entries keep the model's list order.
        /// </summary>
        public StageDifficulty(StageModel m)
        {
            this.title = m.metadata.title;
            this.desc = m.metadata.desc;

            this.avgSpawn = GetAvgSpawn(m);
            this.avgSqrtPow = GetUnitSpawnAvgSqrtPower(m);
            this.towerPower = GetTowerPower(m);
            

            for (int i = 0; i < m.specialSpawnList.Count; i++)
            {
                var w = new SpecialWaveDifficulty(m, this, m.specialSpawnList[i]);
                specialWaves.Add(w);
            }

            for (int i = 0; i < m.bossWave.Count; i++)
            {
                var w = new BossWaveDifficulty(m, this, m.bossWave[i]);
                bossWaves.Add(w);
            }
        }

        public float SqrtPowPerSec
        {
            get
            {
                // Average power divided by average interval. For example, 120 over 2.0 seconds
                // gives 60. An average interval of 0 gives infinity, or NaN when the power is also
                // 0.
                return avgSqrtPow / avgSpawn;
            }
        }

        private float GetAvgSpawn(StageModel m)
        {
            // The midpoint of the cooltime range, scaled by 0.001. A minimum of 1000 and a maximum
            // of 3000 give 2.0.
            return (m.TheUnitSpawnCooltimeMin + m.TheUnitSpawnCooltimeMax) * 0.5f * 0.001f;
        }

        private float GetTowerPower(StageModel m)
        {
            float damage = m.OpponentTowerStats.damage;
            float cooltime = m.OpponentTowerStats.hitSpeed * 0.001f;
            float hp = m.OpponentTowerStats.health;

            // Always scored at level 1, so the tower's power has no level factor.
            return PowerCalculator.Calc(damage, cooltime, hp, lv: 1f);
        }

        /// <summary>
        /// Normalizes the ratios so they sum to 1, then averages the unit powers. Ratios 0.5 and
        /// 1.5 become weights 0.25 and 0.75, and powers 100 and 200 give 175. An empty list returns
        /// 0, while entries whose ratios are all 0 give NaN.
        /// </summary>
        private float GetUnitSpawnAvgSqrtPower(StageModel m)
        {
            float totalWeights = 0f;

            foreach (var s in m.spawnList)
            {
                totalWeights += s.ratio;
            }

            float avgWeightedSum = 0f;

            foreach (var s in m.spawnList)
            {
                float power = PowerCalculator.Calc(s.entity, s.level);
                float w = s.ratio / totalWeights;

                avgWeightedSum += power * w;
            }

            return avgWeightedSum;
        }

        /// <summary>
        /// The column order is title, description, average interval, average power and power per
        /// second. Then come three columns per special wave and two per boss wave, with tower power
        /// last. Stages with different wave counts therefore put the tower column in different
        /// places.
        /// </summary>
        public static CsvRowBuilder CreateRow(StageDifficulty d)
        {
            var row = new CsvRowBuilder();

            row.Append(d.title);
            row.Append(d.desc);

            row.Append(d.avgSpawn);
            row.Append(d.avgSqrtPow);
            row.Append(d.SqrtPowPerSec);

            foreach (var w in d.specialWaves)
            {
                row.Append(w.sec);
                row.Append(w.sqrtPower);
                row.Append(w.sqrtPowerPerSec);
            }

            foreach (var w in d.bossWaves)
            {
                row.Append(w.sec);
                row.Append(w.sqrtPower);
            }

            row.Append(d.towerPower);

            return row;
        }
    }
}
