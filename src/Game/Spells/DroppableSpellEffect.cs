/*
 * Spawns and stops the visual effects of a droppable spell from three prefabs: a drop effect, a
 * trigger effect and an optional arrive effect. Construct looks up a pool for each prefab by name
 * in the injected EffectPoolGroup. Each pool property falls back to a DummyEffectPool built from
 * the prefab when no pool was found. The Play methods must run before the matching Stop methods,
 * which use the spawned instance without a null check. IsAllParticlesFinish looks only at the
 * trigger effect.
 */
using Assets.Game.Effects;
using Vexe.Runtime.Types;
using Assets.QuaneRio.Pools;
using Assets.QuaneRio.Utils;
using Assets.QuaneRio.Extensions;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Zenject;
using UnityEngine;

namespace Assets.Game.Spells
{
    public class DroppableSpellEffect : BaseBehaviour
    {
		[SerializeField] private GameObject dropEffectPrefab;
        [SerializeField] private GameObject triggerEffectPrefab;
		[SerializeField] private GameObject arriveEffectPrefab;

        IComponentPool<BaseEffect> _triggerPool;
		IComponentPool<BaseEffect> _dropPool;
		IComponentPool<BaseEffect> _arrivePool;

        BaseEffect triggerEffect;
        BaseEffect dropEffect;
		BaseEffect arriveEffect;

        /// <summary>
        /// Yields null only when both the pool and the prefab are missing; otherwise the dummy pool
        /// is created once and kept in the field.
        /// </summary>
        IComponentPool<BaseEffect> TriggerPool
        {
            get
            {
                if (_triggerPool == null
                    && triggerEffectPrefab != null) // for deadlock
                {
                    Debug.LogFormat("cannot find effect pool, create dummy : {0}", triggerEffectPrefab.name);
                    _triggerPool = new DummyEffectPool(triggerEffectPrefab);
                }
                return _triggerPool;
            }
        }

		IComponentPool<BaseEffect> DropPool
		{
			get
			{
				if (_dropPool == null
				    && dropEffectPrefab != null) // for deadlock
				{
					Debug.LogFormat("cannot find effect pool, create dummy : {0}", dropEffectPrefab.name);
					_dropPool = new DummyEffectPool(dropEffectPrefab);
				}
				return _dropPool;
			}
		}

        IComponentPool<BaseEffect> ArrivePool
        {
            get
            {
                if (_arrivePool == null
                    && arriveEffectPrefab != null) // for deadlock
                {
                    Debug.LogFormat("cannot find effect pool, create dummy : {0}", arriveEffectPrefab.name);
                    _arrivePool = new DummyEffectPool(arriveEffectPrefab);
                }
                return _arrivePool;
            }
        }

        public BaseEffect TriggerEffect
        {
            get { return triggerEffect; }
        }

		public BaseEffect DropEffect
		{
			get { return dropEffect; }
		}

        public BaseEffect ArriveEffect
        {
            get { return arriveEffect; }
        }

		[Inject]
		public void Construct(EffectPoolGroup effectPoolGroup)
		{
			// The trigger and drop prefabs are read without a check, so both must be assigned
			// before injection; only the arrive prefab may be left empty.
			_triggerPool = effectPoolGroup.GetPool(triggerEffectPrefab.name);
			_dropPool = effectPoolGroup.GetPool(dropEffectPrefab.name);

            if (arriveEffectPrefab != null)
			    _arrivePool = effectPoolGroup.GetPool(arriveEffectPrefab.name);
		}

		public enum StopType
		{
			StopAndWait, None
		}

        public bool IsAllParticlesFinish
        {
            get
            {
                // An effect whose GameObject has been deactivated counts as finished. Its
                // reference is dropped, so later checks return true at once.
                if (triggerEffect != null && !triggerEffect.gameObject.activeSelf)
                {
                    triggerEffect = null;
                }

                if (triggerEffect == null)
                    return true;

                return false;
            }
        }

		public void PlayDropEffect()
		{
			// Spawned without a position, then placed under this object at local zero by
			// SetEffectAsInitialState, so the drop effect moves with it.
			dropEffect = DropPool.Spawn();

            dropEffect.transform.localScale = Vector3.one;

            SetEffectAsInitialState(dropEffect);

            // 실 사운드 플레이
            var source = dropEffect.GetComponent<AudioSource>();

            // A prefab without an AudioSource just plays with no sound.
            if (source != null)
                source.enabled = true;
		}

        public void PlayTriggerEffect()
        {
            // Spawned at this object's position and then parented at local zero, so it also
            // follows this object afterwards.
            triggerEffect = TriggerPool.Spawn(transform.position);
            triggerEffect.transform.localScale = Vector3.one;

            SetEffectAsInitialState(triggerEffect);
        }

        void SetEffectAsInitialState(BaseEffect effect)
        {
            effect.transform.SetParent(transform);
            effect.transform.localPosition = Vector3.zero;
        }

        public void PlayArriveEffect()
        {
            // With no arrive prefab there is no pool, so the call does nothing and ArriveEffect
            // keeps its previous value.
            if (ArrivePool == null)
                return;

            // Unlike the drop and trigger effects, this one is not parented and stays at the spawn
            // position.
            arriveEffect = ArrivePool.Spawn(transform.position);
            arriveEffect.transform.localScale = Vector3.one;
        }

		public void StopDropEffect(StopType t)
		{
			// StopAndWait stops the particles and reserves destruction after 3 seconds; None
			// leaves the effect running. The AudioSource is disabled in both cases.
			switch (t)
			{
				case StopType.StopAndWait:
					dropEffect.StopParticle();
					dropEffect.ReserveDelayedDestroy(3.0f);
					break;

				case StopType.None:
				default:
					break;
			}

            // 사운드 플레이 중지
            var source = dropEffect.GetComponent<AudioSource>();

            if (source != null)
                source.enabled = false;
		}

        /// <summary>
        /// Same choice as StopDropEffect, but audio is left untouched. triggerEffect stays set
        /// until IsAllParticlesFinish finds it deactivated.
        /// </summary>
        public void StopTriggerEffect(StopType t)
        {
            switch (t)
            {
            case StopType.StopAndWait:
                triggerEffect.StopParticle();
                triggerEffect.ReserveDelayedDestroy(3.0f);
                break;

            case StopType.None:
            default:
                break;
            }
        }

    	[Show]
		void SetAsHeal()
		{
			string a = "Spell_Heal_Move";
            string b = "Spell_Heal_Trigger";
            string c = "Spell_Heal_Arrive";
        }

		[Show]
		void SetAsRage()
		{
			string a = "Spell_Rage_Move";
			string b = "Spell_Rage_Trigger";
            string c = "Spell_Rage_Arrive";
        }

		[Show]
		void SetAsLightning()
		{
			string a = "Spell_Lightning_Move";
			string b = "Spell_Lightning_Trigger";
        }

		[Show]
		void SetAsMeteor()
		{
			string a = "Spell_Fireball_Move";
			string b = "Spell_Fireball_Trigger";
		}

		/// <summary>
		/// Because of the Conditional attribute, calls to this method are compiled only when
		/// UNITY_EDITOR is defined. A prefab slot is filled by name only when it is empty and a
		/// name is given, so prefabs already assigned are never replaced.
		/// </summary>
		[Conditional("UNITY_EDITOR")]
		void AutoConnectEffectPrefabs(string drop, string trigger, string arrive)
		{
			if (dropEffectPrefab == null && drop != null)
				dropEffectPrefab = AssetFinder.FindPrefab(drop);

			if (triggerEffectPrefab == null && trigger != null)
				triggerEffectPrefab = AssetFinder.FindPrefab(trigger);

            if (arriveEffectPrefab == null && arrive != null)
                arriveEffectPrefab = AssetFinder.FindPrefab(arrive);

			gameObject.SetDirtyIfGuiChanged();
		}
    }
}
