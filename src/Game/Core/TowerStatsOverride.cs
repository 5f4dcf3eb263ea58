/*
 * Layers optional per-field replacements over a set of tower stats. Apply returns the input as is
 * when overrideEnabled is false. Otherwise it clones the input, and each Apply_ helper copies this
 * object's own inherited field onto the clone when that field is zero or more. A negative value,
 * such as UseDefaultValue, keeps the parent's number.
 */
using System;


namespace Assets.Game.Core
{
   [System.Serializable]
   public class TowerStatsOverride : TowerStats
   {
      public bool overrideEnabled;

      public const int UseDefaultValue = -1;
      public const int InvincibleDefense = -2;
      
      public TowerStatsOverride()
      {
      }



      /// <param name="orig">Parent's values</param>
      public TowerStats Apply(TowerStats orig)
      {
         if (!this.overrideEnabled)
         {
            return orig;
         }

         // Working on a clone leaves orig unchanged, so one parent's stats can feed several
         // overrides.
         var next = (TowerStats) orig.Clone();

         // Example: health -1 and damage 50 give a clone that keeps the parent's health and has
         // damage 50.
         this.Apply_Health(next);
         this.Apply_Damage(next);
         this.Apply_Defense(next);
         this.Apply_AttackRange(next);
         this.Apply_HitSpeed(next);

         return next;
      }

      #region Apply Methods

      private void Apply_Health(TowerStats next)
      {
         if (health < 0)
         {
            return;
         }

         next.health = health;
      }

      private void Apply_Damage(TowerStats next)
      {
         if (damage < 0)
         {
            return;
         }

         next.damage = damage;
      }

      private void Apply_Defense(TowerStats next)
      {
         // default value
         if (defense >= 0)
         {
            next.defense = defense;
         }

         // special case
         if (defense == InvincibleDefense)
         {
            // InvincibleDefense (-2) is copied as is, so the result keeps a negative defense; any
            // other negative value, such as -1, leaves the parent's defense.
            next.defense = defense;
         }
      }

      private void Apply_AttackRange(TowerStats next)
      {
         if (attackRange < 0)
         {
            return;
         }

         next.attackRange = attackRange;
      }

      private void Apply_HitSpeed(TowerStats next)
      {
         if (hitSpeed < 0)
         {
            return;
         }

         next.hitSpeed = hitSpeed;
      }

      #endregion




   }
}
