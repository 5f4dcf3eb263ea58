/*
 * A serializable set of tower combat stats, filled from an upgrade row or the inspector, with a
 * fixed DefaultValue and a blank check. The inspector comments mark -1 as "use default" and a
 * defense of -2 as "invincible". This class stores those markers without interpreting them.
 */
using System;
using Assets.QuaneRio.Utils;
using Assets.Game.DataSheets;
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.Core
{
    [Serializable]
    public class TowerStats
    {
        [Comment("-1=use default")]
        public int health;


        [Comment("-1=use default")]
        public int damage;


        [Comment("-1=use default, -2=invincible")]
        public int defense;


        [Comment("-1=use default")]
        public int attackRange;


        [Comment("-1=use default")]
        public int hitSpeed;


        /// <summary>
        /// The attack range scaled by SceneScale.WorldScale and truncated; for example, range 400
        /// at scale 0.01 gives 4.
        /// </summary>
        public int WorldScaleAttackRange { get
        {
            var f = SceneScale.WorldScale;
            return (int) (attackRange*f);
        } }



        public TowerStats()
        {
        }


        public TowerStats(TowerUpgradeDataEntry entry)
        {
            health = entry.nHealth;
            damage = entry.nDamage;
            defense = entry.nDef;
            attackRange = entry.nAttackRange;
            hitSpeed = entry.nHitSpeed;
        }


        [HideInInspector]
        public static readonly TowerStats DefaultValue = new TowerStats
        {
            health = 2000,
            damage = 20,
            defense = 0,
            attackRange = 400,
            hitSpeed = 1000,
        };


        /// <summary>
        /// True only when all five stats are zero, as in a default-constructed instance. -1 markers
        /// count as not blank.
        /// </summary>
        public bool IsBlank { get
        {
            return this.health == 0 &&
                this.damage == 0 &&
                this.defense == 0 && 
                this.attackRange == 0 && 
                this.hitSpeed == 0;
        } }


        /// <summary>
        /// Copies each field, so editing the copy leaves the original, including DefaultValue,
        /// untouched.
        /// </summary>
        public TowerStats Clone()
        {
            return new TowerStats
            {
                health = health,
                damage = damage,
                defense = defense,
                attackRange = attackRange,
                hitSpeed = hitSpeed
            };
        }
    }
}
