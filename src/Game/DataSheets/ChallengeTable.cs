/*
 * A list of challenge rows, looked up by challenge number to give gold rewards and unlock costs.
 * GetEntry expects challenge num at index num − 1, e.g. challenge 3 at index 2. It returns null
 * when that row's nNum differs.
 */
using Assets.QuaneRio.DataSheets;
using Assets.Game.Core;
using Assets.Game.Stages;
using UnityEngine;
using Vexe.Runtime.Types;


namespace Assets.Game.DataSheets
{

   class ChallengeTable : EntryList<ChallengeDataEntry>
   {
      public ChallengeTable( IAssetLoader<ChallengeDataEntry> loader )
         : base( loader )
      {
      }


      #region Singleton

      /// <summary>
      /// Null until some other code assigns it.
      /// </summary>
      public static ChallengeTable Instance
      {
         get;
         set;
      }

      #endregion



      public ChallengeDataEntry GetEntry( int num )
      {
         var index = (num - 1);
         var entry = this[index];

         if ( entry.nNum == num )
         {
            return entry;
         }

         return null;
      }

      public int GetGoldReward( int num, bool isFirst )
      {
         var entry = this.GetEntry( num );

         // isFirst picks the first-clear gold; otherwise the repeat gold is returned.
         if ( isFirst )
         {
            return entry.nGoldFirst;
         }
         else
         {
            return entry.nGoldRepeat;
         }
      }

      public int GetUnlockCost( StageKey key )
      {
         // The stage number doubles as the challenge number.
         var num = key.StageNum;
         var entry = this.GetEntry( num );
         return entry.nUnlock;
      }
   }
}
