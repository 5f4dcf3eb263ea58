/*
 * Reads a raw troop data row once and turns its string fields into typed values. Audio and weight
 * go through enum conversion, endurable comes from a positive count, and deploy comes from a fixed
 * name table. Empty audio becomes None. Empty weight is logged and falls back to Light. An unknown
 * deploy name is logged and becomes None.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.QuaneRio;


namespace Assets.Game.Core
{
   public struct TroopEntryWrapper
   {
      readonly TroopDataEntry entry;
      public readonly TroopDeployType deploy;
      public readonly TroopAudioType audio;
      public readonly WeightType weight;
      public readonly bool endurable;

      /// <summary>
      /// Keys are matched exactly and case-sensitively, using the Dictionary default comparer.
      /// </summary>
      static readonly Dictionary<string, TroopDeployType> troopDeployTypeTable = new Dictionary<string, TroopDeployType>
      {
         {"None", TroopDeployType.None},
         {"Drop", TroopDeployType.Drop},
         {"FlowOut", TroopDeployType.FlowOut},
         {"Special", TroopDeployType.Special},
      };

      public TroopEntryWrapper( TroopDataEntry entry )
      {
         this.entry = entry;

         // 1. Audio
         if ( entry.sAudio == null || entry.sAudio == string.Empty )
         {
            this.audio = TroopAudioType.None;
         }
         else
         {
            this.audio = EnumExtensions<TroopAudioType>.ConvertEnum( entry.sAudio );
         }

         // 2. Weight
         if ( entry.sWeight == null || entry.sWeight == string.Empty )
         {
            Debug.LogFormat( "weight is not defined : {0}", entry.sName );
            this.weight = WeightType.Light;
         }
         else
         {
            this.weight = EnumExtensions<WeightType>.ConvertEnum( entry.sWeight );
         }


         // 3. Endurable
         this.endurable = (entry.nEndurable > 0);

         // 4. Deploy
         this.deploy = TroopDeployType.None;
         // deploy is set to None just above, so every field has a value before Convert, an
         // instance method, is called on this struct.
         if ( !Convert( entry.sDeploy, out this.deploy ) )
         {
               Debug.LogFormat( "unknown troop deploy type : {0}", entry.sDeploy );
         }
      }



      private bool Convert( string s, out TroopDeployType t )
      {
         // Keeps the table in step with the enum: a TroopDeployType member added without a table
         // entry trips this assert.
         Debug.Assert( troopDeployTypeTable.Count == EnumExtensions<TroopDeployType>.TotalCount );

         // The null test avoids calling TryGetValue with a null key, which Dictionary rejects with
         // an exception.
         if ( s != null && troopDeployTypeTable.TryGetValue(s, out t) )
         {
            return true;
         }

         t = TroopDeployType.None;
         return false;
      }

   }
}
