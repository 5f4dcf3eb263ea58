/*
 * Maps a run of consecutive EntityType values to one SecondCooltimer each, stored at the index
 * type minus the first type. Initialize must run before any lookup: it copies the types, asserts
 * they are consecutive, and creates one global clock timer per type with that type's configured
 * cooldown. Deinitialize removes those timers from the global clock and drops the array, so the
 * group needs a new Initialize before further use.
 */
using System;
using Assets.Game.Core;
using UnityEngine;
using Assets.QuaneRio.Heartbeat;
using Assets.Game.Entities;

namespace Assets.Game.Players
{
    [Serializable]
    public class CooltimerGroup : ICooltimerGroup
    {
        [SerializeField]
        private SecondCooltimer[] cooltimers;

        [SerializeField]
        EntityType[] types;
        
        public CooltimerGroup()
        {
            
        }


        public void Initialize(EntityType[] types)
        {
            // The array is cloned so later changes to the caller's array do not shift the index
            // mapping.
            this.types = (EntityType[])types.Clone();
            this.cooltimers = new SecondCooltimer[types.Length];

            Debug.Assert(types.Length > 0);
            // 연속적이지 않으면 그룹이 아니야. 배열 idx로 getCoolimer하니까
            for (var i = 1; i < types.Length; ++i)
            {
                int a = (int)(types[i - 1]);
                int b = (int)(types[i]);

                Debug.Assert(a + 1 == b, "연속적이지 않은 entity type 목록");
            }
            

            for (var i = 0; i < types.Length; ++i)
            {
                EntityType type = types[i];

                var findResult = EntityEntryAccessorFactory.Instance.Get(types[i]);

                var cooltime = findResult.CooltimeSeconds;

                IClock timer = Clock.Global;

                timer.CreateTimer(out SecondTimer st,false);
                
                cooltimers[i] = new SecondCooltimer( st, cooltime );
            }
        }


        /// <summary>
        /// 쿨타임 변경
        /// </summary>
        /// <param name="ratio"></param>
        public void ModifyRatio(float ratio)
        {
            for (var i = 0; i < types.Length; ++i)
            {
                EntityEntryAccessor eea = EntityEntryAccessorFactory.Instance.Get(types[i]);

                float cooltime = eea.CooltimeSeconds;
                // Always starts from the base cooldown in entity data, so successive ratios do not
                // compound. The product is truncated to an int, e.g. 5 s at ratio 0.9 gives 4.5,
                // stored as 4.
                int modified = (int)( cooltime * ratio);

                SecondCooltimer temp = cooltimers[i];
                temp.ChangeCooltime(modified);
            }
        }



        public void Deinitialize()
        {
            foreach (var cool in cooltimers)
            {
                Clock.Global.RemoveTimer(cool.Timer);
            }

            cooltimers = null;
        }

        public void Resume()
        {
            foreach (var cooltimer in cooltimers)
            {
                cooltimer.Resume();
            }
        }


        public void Pause()
        {
            foreach (var cooltimer in cooltimers)
            {
                cooltimer.Pause();
            }
        }


        public bool CanUse(EntityType t)
        {
            return this.GetCooltimer(t).CanFire();
        }

        /// <summary>
        /// 쿨타임을 꽉채우는 것.
        /// </summary>
        /// <param name="t"></param>
        public void Fill(EntityType t)
        {
            GetCooltimer(t).Fill();
        }

        /// <summary>
        /// 쿨타임을 0으로 만드는 것.
        /// </summary>
        /// <param name="t"></param>
        public void ResetTimer(EntityType t)
        {
            GetCooltimer(t).SetZero();
        }


        public float GetNormalizedValue(EntityType t)
        {
            return this.GetCooltimer(t).NormalizedValue;
        }

        public SecondCooltimer GetCooltimer(EntityType t)
        {
            // Example: with types starting at value 10, type 12 maps to index 2. A type outside
            // the run gives an index outside the array.
            int offset = (int)(types[0]);
            int delta = ((int)t - offset);
            return this.cooltimers[delta];
        }
    }
}
