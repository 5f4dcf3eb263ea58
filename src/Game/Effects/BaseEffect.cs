/*
 * Base for pooled visual effects. OnSpawned marks the effect alive, schedules DestroyNow after
 * lifetime unless lifetime is negative, and can keep particles simulating while time is stopped.
 * DestroyNow hands the object back to its EffectPool when one is set and otherwise destroys it.
 * Subclasses create their particle object through InstantiateEffect, which PlayParticle and
 * StopParticle then act on, and play sound through PlayClip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
using Assets.QuaneRio.Extensions;
using UnityEngine;


namespace Assets.Game.Effects
{
	public class BaseEffect : BaseBehaviour, QuaneRio.Pools.ISpawnable, QuaneRio.Pools.IPoolRegistrable
	{
		[SerializeField]
		EffectPool pool;

		Transform tr;
		AudioSource audioSource;


		[Comment("minus value = infinite lifetime")]
		public float lifetime = 1f;

		[ShowOnly]
		[SerializeField]
		bool alive;

		[SerializeField]
		bool alwaysParticleSimulate = false;
		[SerializeField]
		bool waitRealtime = false;

		Coroutine particleSimulateCoroutine;

		CombinedParticleSystem combinedParticleSystem;

		/// <summary>
		/// Asserts that the given object is an EffectPool.
		/// </summary>
		public void SetPool(MonoBehaviour pool)
		{
			this.pool = pool as EffectPool;
			UnityEngine.Debug.Assert(this.pool != null);
		}

		public bool AutoDestroyEnabled
		{
			get
			{
				return lifetime >= 0;
			}
		}

		public bool IsAlive => alive;

		protected Transform Transform => tr;
		protected AudioSource AudioSource => audioSource;

		protected virtual void Awake()
		{
			ConnectComponents();
		}

		private void ConnectComponents()
		{
			this.tr = GetComponent<Transform>();
			this.audioSource = GetComponent<AudioSource>();
		}

		/// <summary>
		/// Steps particles by hand only on frames where deltaTime is zero, such as when the time
		/// scale is 0, so they keep moving while game time is frozen.
		/// </summary>
		IEnumerator BeginParticleSimulate()
		{
			while (true)
			{
				var dt = Time.deltaTime;
				if (dt == 0)
				{
					combinedParticleSystem.Simulate();
				}

				yield return null;
			}
		}

		/// <summary>
		/// The alive check makes repeated calls schedule at most one destroy and one simulation
		/// coroutine.
		/// </summary>
		public virtual void OnSpawned()
		{
			if (this.alive)
			{
				return;
			}

			this.alive = true;

			// A lifetime of 0 still schedules a destroy, which runs after a zero-length wait.
			if (AutoDestroyEnabled)
				ReserveDelayedDestroy(lifetime);

			if (alwaysParticleSimulate && this.particleSimulateCoroutine == null)
			{
				this.particleSimulateCoroutine = this.StartCoroutine(this.BeginParticleSimulate());
			}
		}

		public virtual void OnDespawned()
		{
			if (!this.alive)
			{
				return;
			}

			alive = false;

			if (this.particleSimulateCoroutine != null)
			{
				StopCoroutine(particleSimulateCoroutine);
				particleSimulateCoroutine = null;
			}
		}

	
		public void ReserveDelayedDestroy(float delay)
		{
			StartCoroutine(DelayedDestroy(delay));
		}

		IEnumerator DelayedDestroy(float delay)
		{
			if (waitRealtime)
				yield return new WaitForSecondsRealtime(delay);
			else
				yield return new WaitForSeconds(delay);

			DestroyNow();

			yield break;
		}

		public void ReserveDelayedStop(float delay)
		{
			StartCoroutine(DelayedStop(delay));
		}

		/// <summary>
		/// Always waits in scaled time, whatever waitRealtime is set to.
		/// </summary>
		IEnumerator DelayedStop(float delay)
		{
			yield return new WaitForSeconds(delay);

			StopParticle();
			yield break;
		}

		/// <summary>
		/// The alive check keeps a second call from returning the object to the pool twice.
		/// StopAllCoroutines then cancels any pending delayed destroys and stops.
		/// </summary>
		public void DestroyNow()
		{
			if (alive)
			{
				alive = false;

				// Uses Unity's object truth test, so a destroyed pool counts as absent.
				if (pool)
				{
					pool.ReturnToPool(this);
				}
				else
				{
					Destroy(gameObject);
				}
			}

			StopAllCoroutines();
			particleSimulateCoroutine = null;
		}

		protected bool PlayClip(AudioClip clip, bool force, bool loop)
		{
			if (clip == null)
			{
				return false;
			}

			// Without an AudioSource the clip plays once at this position, and force and loop are
			// ignored.
			if (audioSource == null)
			{
				AudioSource.PlayClipAtPoint(clip, tr.position);
				return true;
			}

			bool shouldplay = true;

			// Unless forced, a clip that is already playing is not interrupted.
			if (!force)
			{
				if (audioSource.isPlaying)
				{
					shouldplay = false;
				}
			}


			if (!shouldplay)
				return false;

			audioSource.clip = clip;
			audioSource.loop = loop;
			audioSource.Play();
			return true;
		}

		public void PlayParticle()
		{
			if (this.combinedParticleSystem != null)
				this.combinedParticleSystem.Play();
		}

		public void StopParticle()
		{
			if (this.combinedParticleSystem != null)
			{
				combinedParticleSystem.Stop();
			}
		}


		/// <summary>
		/// Parents the copy without keeping its world position, marks it not to be saved and drops
		/// the clone suffix from its name. It then rebuilds the particle wrapper from the copy, so
		/// PlayParticle and StopParticle act on this instance.
		/// </summary>
		protected GameObject InstantiateEffect(GameObject prefab)
		{
			var effectinst = UnityEngine.Object.Instantiate(prefab);
			effectinst.transform.SetParent(transform, false);
			effectinst.transform.localPosition = Vector3.zero;
			effectinst.hideFlags = HideFlags.DontSave;
			effectinst.name = prefab.name;

			this.combinedParticleSystem = CombinedParticleSystem.FromGameObject(effectinst);

			return effectinst;
		}

		/// <summary>
		/// Sets the scale of direct children only.
		/// </summary>
		public void SetChildrenScale(Vector3 scale)
		{
			var count = this.tr.childCount;
			for(int i=0; i<count; ++i)
			{
				var child = this.tr.GetChild(i);
				child.localScale = scale;
			}
		}
	}
}
