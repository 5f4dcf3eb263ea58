/*
 * A table of level-up rows keyed by entity type, where KeyConverter turns each row's sKey into the
 * key. It offers star-threshold queries across all rows and builds UpgradeCost and EntityUnlock
 * objects for one type. The static Instance is assigned from outside, and the parameterless
 * constructor uses a NullAssetLoader.
 */
using System;
using UnityEngine;

using Assets.QuaneRio.DataSheets;
using Assets.Game.Core;


namespace Assets.Game.DataSheets
{
   [Serializable]
    public class LevelUpTable : EntryTable<EntityType, LevelUpDataEntry>
   {
      #region Key Converter

      public class KeyConverter : IKeyConverter<EntityType,LevelUpDataEntry>
      {
         public EntityType Convert( LevelUpDataEntry entry )
         {
            var t = EntityTypeExtensions.KeyToType( entry.sKey );
            return t;
         }
      }
      #endregion



      #region Singleton

      public static LevelUpTable Instance
      {
         get;
         set;
      }

      #endregion


      /// <summary>
      /// Used for a type with no row: 1000 at level 1 plus 10 for each level above it.
      /// </summary>
      static readonly UpgradeCost DefaultCost = new UpgradeCost( 1000f, 10f, 0f );



      public LevelUpTable( IAssetLoader<LevelUpDataEntry> loader ) 
         : base( loader, new KeyConverter() )
      {
      }

      public LevelUpTable()
         : this( new NullAssetLoader<LevelUpDataEntry>() )
      {
      }

      #region methods

      /// <summary>
      /// Highest nUnlockStar across all rows; an empty table returns int.MinValue.
      /// </summary>
      public int GetLastestUnlockStar()
      {
         var r = int.MinValue;

         foreach( var val in this.Values)
         {
            if ( r < val.nUnlockStar )
            {
               r = val.nUnlockStar;
            }
         }

         return r;
      }


      public int GetNextUnlockStar( EntityType entType )
      {
         var e = this.Find(entType);
         return e.nUnlockStar;
      }

      /// <summary>
      /// Gap to the nearest lower threshold. Example: rows at 0, 5 and 12 stars with this type at
      /// 12 give diffs 12 and 7, so the result is 7. Returns int.MaxValue when no row is lower.
      /// </summary>
      public int GetUnlcokStarDiffFromPrev( EntityType entType )
      {
         var e = this.Find( entType );

         var minDiff = int.MaxValue;

         foreach ( var val in this.Values )
         {
            var diff = e.nUnlockStar - val.nUnlockStar;
            if ( diff > 0 && diff < minDiff )
            {
               minDiff = diff;
            }
         }

         return minDiff;
      }


      /// <summary>
      /// Same scan as above, but returns the nearest lower threshold itself (5 in that example), or
      /// int.MaxValue when none is lower.
      /// </summary>
      public int GetPrevUnlockStar( EntityType entType )
      {
         var e = this.Find( entType );

         var minDiff = int.MaxValue;
         var nearestVal = int.MaxValue;

         foreach( var val in this.Values)
         {
            var diff = e.nUnlockStar - val.nUnlockStar;
            if ( diff > 0 && diff < minDiff )
            {
               minDiff = diff;
               nearestVal = val.nUnlockStar;
            }
         }

         return nearestVal;
      }




      public UpgradeCost GetUpgradeCost( EntityType entType )
      {
         var e = this.Find( entType ); 

         // A type without a row falls back to DefaultCost instead of failing.
         if ( e == null )
         {
            return DefaultCost;
         }

        var c = new UpgradeCost( e );
        return c;
      }

      public EntityUnlock GetTroopUnlock( EntityType entType )
      {
         var e = this.Find( entType );

         Debug.Assert( e != null, "Cannot find Unlock info : {0}", entType );

         // Builds a new EntityUnlock from the type and its row on each call.
         var r = new EntityUnlock( entType, e );
         return r;
      }


      #endregion
   }
}
