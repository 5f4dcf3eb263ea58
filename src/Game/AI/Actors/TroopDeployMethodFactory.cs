/*
 * Maps each TroopDeployType to a small creator object in a static table built once. Create wraps a
 * troop's data entry, reads its deploy type, and returns a new deploy-method instance for that
 * type. The returned object is not initialized here; calling Initialize(entry) on it is left to
 * the caller.
 */
using Assets.QuaneRio;
using Assets.Game.Core;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    internal class TroopDeployMethodFactory
    {
        /// <summary>
        /// Each creator builds a new object on every call, so no two troops share a deploy method
        /// or its state.
        /// </summary>
        private interface ICreator
        {
            ITroopDeployMethod Create();
        }

        private class Creator_None : ICreator
        {
            public ITroopDeployMethod Create()
            {
                return new TroopDeployMethod_None();
            }
        }

        private class Creator_Drop : ICreator
        {
            public ITroopDeployMethod Create()
            {
                return new TroopDeployMethod_Drop();
            }
        }

        private class Creator_FlowOut : ICreator
        {
            public ITroopDeployMethod Create()
            {
                return new TroopDeployMethod_FlowOut();
            }
        }

        private class Creator_Special : ICreator
        {
            public ITroopDeployMethod Create()
            {
                return new TroopDeployMethod_Special();
            }
        }

        //=====================

        private static readonly Dictionary<TroopDeployType, ICreator> table;

        static TroopDeployMethodFactory()
        {
            // The table uses the library's enum comparer for its keys; Add throws if the same type
            // is registered twice.
            var smap = new Dictionary<TroopDeployType, ICreator>(ObralinUtils.EnumComparer<TroopDeployType>.Instance);
            smap.Add(TroopDeployType.None, new Creator_None());
            smap.Add(TroopDeployType.Drop, new Creator_Drop());
            smap.Add(TroopDeployType.FlowOut, new Creator_FlowOut());
            smap.Add(TroopDeployType.Special, new Creator_Special());
            table = smap;
        }

        public static ITroopDeployMethod Create(TroopDataEntry entry)
        {
            // The table must have one entry per enum value; a deploy type with no entry would make
            // the indexer below throw KeyNotFoundException.
            Debug.Assert(table.Count == EnumExtensions<TroopDeployType>.TotalCount);

            TroopEntryWrapper wrap = new TroopEntryWrapper(entry);
            return table[wrap.deploy].Create();
        }
    }
}
