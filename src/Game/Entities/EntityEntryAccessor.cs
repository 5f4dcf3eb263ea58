using Assets.Game.AI.Actors;
using Assets.Game.Core;
using Assets.Game.Entities;
using UnityEngine;

namespace Assets.Game.Entities
{
    /// <summary>
    /// 유닛 생성 없이 Entity는 Entry 정보를 캐싱하기 위해 쓰여지는 파편화된 객체.
    /// </summary>
    public struct EntityEntryAccessor : IEntityEntryAccessor
    {
        readonly IEntityEntryAccessor accessor;
        public EntityEntryAccessor(IEntityEntryAccessor accessor)
        {
            this.accessor = accessor;
        }
        public EntityEntryAccessor(TroopDataEntry entry) : this(new TroopEntryAccessor(entry)) {  }
        public EntityEntryAccessor(SpellDataEntry entry) : this(new SpellEntryAccessor(entry)) {  }
        public EntityEntryAccessor(ProjectileDataEntry entry) : this(new ProjectileEntryAccessor(entry)) {  }


        /// <summary>
        /// 공격 사거리(와 탐지 사거리는 별개)
        /// </summary>
        public int AttackRangeScaled
        {
            get { return accessor.AttackRangeScaled; }
        }

        /// <summary>
        /// 공격 사거리(와 탐지 사거리는 별개)
        /// </summary>
        public float AttackRange
        {
            // Scaled values are hundredths: 250 becomes 2.5.
            get { return AttackRangeScaled * 0.01f; }
        }

        /// <summary>
        /// 쿨타임
        /// </summary>
        public int CooltimeMilliseconds
        {
            get { return accessor.CooltimeMilliseconds; }
        }

        /// <summary>
        /// 쿨타임
        /// </summary>
        public float CooltimeSeconds
        {
            // Milliseconds to seconds: 1500 becomes 1.5.
            get { return CooltimeMilliseconds * 0.001f; }
        }

        /// <summary>
        /// 스펠 코스트 (스펠 사용시)
        /// </summary>
        public int Cost
        {
            get { return accessor.Cost; }
        }

        /// <summary>
        /// 공격 횟수수
        /// </summary>
        public int Count
        {
            get { return accessor.Count; }
        }

        /// <summary>
        /// 데미지
        /// </summary>
        public int Damage
        {
            get { return accessor.Damage; }
        }

        /// <summary>
        /// 방어력
        /// </summary>
        public int Defense
        {
            get { return accessor.Defense; }
        }

        /// <summary>
        /// 탐지 사거리.
        /// </summary>
        public int DetectRangeScaled
        {
            get { return accessor.DetectRangeScaled; }
        }

        /// <summary>
        /// 탐지 사거리.
        /// </summary>
        public float DetectRange
        {
            get { return DetectRangeScaled * 0.01f; }
        }

        
        /// <summary>
        /// 상태기계 종류
        /// </summary>
        public ActorStateMachineType FSM
        {
            get { return accessor.FSM; }
        }

        /// <summary>
        /// 중력
        /// </summary>
        public int GravityScaled
        {
            get { return accessor.GravityScaled; }
        }

        /// <summary>
        /// 중력
        /// </summary>
        public float Gravity
        {
            get { return GravityScaled * 0.01f; }
        }

        /// <summary>
        /// 체력
        /// </summary>
        public int Health
        {
            get { return accessor.Health; }
        }

        /// <summary>
        /// 타격 속도 (하나의 공격 세트에 깔끔히 맞히는데 걸리는 시간).
        /// </summary>
        public int HitSpeedMilliseconds
        {
            get { return accessor.HitSpeedMilliseconds; }
        }

        /// <summary>
        /// 타격 속도 (하나의 공격 세트에 깔끔히 맞히는데 걸리는 시간).
        /// </summary>
        public float HitSpeedSeconds
        {
            get { return HitSpeedMilliseconds * 0.001f; }
        }

        /// <summary>
        /// 문자 키
        /// </summary>
        public string Key
        {
            get { return accessor.Key; }
        }

        public string Name
        {
            get { return accessor.Name; }
        }

        /// <summary>
        /// 투사체 종류
        /// </summary>
        public EntityType ProjectileType
        {
            get { return accessor.ProjectileType; }
        }

        /// <summary>
        /// 속력
        /// </summary>
        public int SpeedScaled
        {
            get { return accessor.SpeedScaled; }
        }

        /// <summary>
        /// 속력
        /// </summary>
        public float Speed
        {
            get { return SpeedScaled * 0.01f; }
        }
    }
}
