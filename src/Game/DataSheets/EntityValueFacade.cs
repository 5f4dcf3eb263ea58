/*
 * Answers level, cost and unlock questions for any entity type by routing it to the right data.
 * Types in PlayerTowerUnitTypeSet use TowerUpgradeList and the player's tower record. Other types
 * use LevelUpTable and the player's per-card status. Every method reads the singleton instances at
 * call time, so they must be assigned before any call.
 */
using Assets.Game.Core;
using Assets.Game.Players;

namespace Assets.Game.DataSheets
{
   class EntityValueFacade
   {
      public static EntityValueFacade Instance = new EntityValueFacade();

      public EntityValueFacade()
      {
      }


      public int GetMaxLevel( EntityType enttype )
      {
         if ( EntityTypeExtensions.PlayerTowerUnitTypeSet.Contains( enttype ) )
         {
            var towerUpgradeList = TowerUpgradeList.Instance;
            return towerUpgradeList.MaxLevel;
         }
         else
         {
            // GetTroopUnlock asserts that the type has a LevelUpTable row.
            var troopUnlock = LevelUpTable.Instance.GetTroopUnlock( enttype );
            return troopUnlock.maxLevel;
         }
      }

      public int GetUpgradeCost( EntityType enttype, int currlv )
      {
         if ( EntityTypeExtensions.PlayerTowerUnitTypeSet.Contains( enttype ) )
         {
            var towerUpgradeList = TowerUpgradeList.Instance;
            // The tower list's cost for the current level is returned from its cost field.
            var upgradeCost = towerUpgradeList.GetUpgradeCost( currlv );
            return upgradeCost.cost;
         }
         else
         {
            var c = LevelUpTable.Instance.GetUpgradeCost( enttype );
            // An entity missing from LevelUpTable gets the default cost, 1000 + 10 per level past
            // the first, e.g. level 4 costs 1030.
            return c.Calc( currlv );
         }
      }

      public int GetCurrentLevel( EntityType enttype )
      {
         var model = PlayerPersistentDatabase.Instance.Model;

         if ( EntityTypeExtensions.PlayerTowerUnitTypeSet.Contains( enttype ) )
         {
            return model.Tower.Level;
         }
         else
         {
            var cs = model.GetCardStatus( enttype );
            return cs.Level;
         }
      }

      /// <summary>
      /// Towers always return 0. For other types a positive unlockCost wins; failing that, a
      /// positive unlockStar is returned in its place, so the result can be a cost or a star count.
      /// Both being zero gives 0.
      /// </summary>
      public int GetUnlockRequiredCost( EntityType enttype )
      {
         if ( EntityTypeExtensions.PlayerTowerUnitTypeSet.Contains( enttype ) )
         {
            return 0;
         }

         var table = LevelUpTable.Instance;
         var entry = table.GetTroopUnlock( enttype );

         if ( entry.unlockCost > 0 )
         {
            return entry.unlockCost;
         }

         if ( entry.unlockStar > 0 )
         {
            return entry.unlockStar;
         }

         return 0;
      }


      /// <summary>
      /// Towers read the model's TowerUpgradeView; other types build a fresh upgrade facade for
      /// each call.
      /// </summary>
      public bool IsUpgradable( EntityType enttype )
      {
         var model = PlayerPersistentDatabase.Instance.Model;

         if ( EntityTypeExtensions.PlayerTowerUnitTypeSet.Contains( enttype ) )
         {
            var player = model.TowerUpgradeView;
            return player.Upgradable;
         }
         else
         {
            var player = model.CreateUpgradeFacade( enttype );
            return player.Upgradable;
         }
      }

      /// <summary>
      /// A three-way split: towers are always unlockable, troop types use the troop unlock facade,
      /// and every other type goes through the spell unlock facade.
      /// </summary>
      public bool IsUnlockable( EntityType enttype )
      {
         var model = PlayerPersistentDatabase.Instance.Model;

         if ( EntityTypeExtensions.PlayerTowerUnitTypeSet.Contains( enttype ) )
         {
            return true;
         }
         else if ( EntityTypeExtensions.PlayerTroopUnitTypeSet.Contains( enttype ) )
         {
            var player = model.CreateTroopUnlockFacade( enttype );
            return player.Unlockable;
         }
         else
         {
            var player = model.CreateSpellUnlockFacade( enttype );
            return player.Unlockable;
         }
      }
   }
}
