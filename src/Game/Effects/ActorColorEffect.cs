/*
 * Tints an actor's renderers with timed color effects. ActorColorEffectCommandList keeps requested
 * effect types, one entry per type, and hands out the most recently added one along with a repeat
 * count. While enabled, ActorColorEffect runs a coroutine that pops the next type and swaps every
 * renderer to the color material with that type's color. It then animates a factor over the
 * setting's duration and puts the default material back. Add and Remove cut a running effect short
 * when a different type arrives or the running type is withdrawn. AppliedColorEffectSet switches
 * an effect on or off for troop and tower actors and remembers which actors have it on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.QuaneRio.Utils;
using Assets.Game;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;
using Debug = UnityEngine.Debug;

/*
 * 색 착색
 */

namespace Assets.Game.Effects
{
	using Assets.Game.Core;
	using Game.Installers.Combat;

	public class ActorColorTypeExtensions : QuaneRio.EnumExtensions<ActorColorType>
	{
	}

	/// <summary>
	/// A list used as a stack: the last added entry is returned first. Each entry carries how many
	/// more times it will be returned.
	/// </summary>
	public class ActorColorEffectCommandList
	{
		struct Command
		{
			public ActorColorType type;
			public int loopcount;
		}

		List<Command> cmdlist = new List<Command>();

		public ActorColorEffectCommandList()
		{
		}

		private int FindIndex(ActorColorType type)
		{
			int count = cmdlist.Count;
			for (int i = 0; i < count; ++i)
			{
				if (cmdlist[i].type == type)
					return i;
			}

			return -1;
		}

		bool Contains(ActorColorType colortype)
		{
			int count = cmdlist.Count;
			for (int i = 0; i < count; ++i)
			{
				if (cmdlist[i].type == colortype)
					return true;
			}

			return false;
		}

		/// <summary>
		/// A type already present is ignored and keeps its existing loopcount.
		/// </summary>
		public void Add(ActorColorType colortype, int loopcount)
		{
			if (Contains(colortype))
				return;

			Command cmd = new Command
			{
				type = colortype,
				loopcount = loopcount
			};

			cmdlist.Add(cmd);
		}

		public void Remove(ActorColorType colortype)
		{
			int count = cmdlist.Count;
			if (count == 0)
				return;

			var idx = FindIndex(colortype);
			if (idx < 0)
				return;

			cmdlist.RemoveAt(idx);
		}

		public void Clear()
		{
			cmdlist.Clear();
		}

		public ActorColorType Peek()
		{
			int count = cmdlist.Count;
			if (count == 0)
				return ActorColorType.None;

			int lastidx = count - 1;
			return cmdlist[lastidx].type;
		}

		/// <summary>
		/// Returns the last entry's type and counts it down, removing it on reaching zero, so
		/// Add(t, 2) makes the next two Pops return t. A loopcount of zero or less never reaches
		/// zero by counting down, so such an entry is returned by every Pop until Remove or Clear.
		/// </summary>
		public ActorColorType Pop()
		{
			int count = cmdlist.Count;
			if (count == 0)
				return ActorColorType.None;

			var lastidx = count - 1;
			var cmd = cmdlist[lastidx];
			var outtype = cmd.type;
			cmd.loopcount -= 1;

			// Command is a struct, so the changed copy must be written back into the list.
			cmdlist[lastidx] = cmd;
			if (cmdlist[lastidx].loopcount == 0)
				cmdlist.RemoveAt(lastidx);

			return outtype;
		}
	}


	[DefineCategory("material", Pattern = "Material$")]
	class ActorColorEffect : BaseBehaviour
	{
		[SerializeField]
		Material colorMaterial;
		[SerializeField]
		Material defaultMaterial;

		public Renderer[] comp_renderers;
		Material[] materials;

		private Coroutine tickCoroutine;
		bool fastbreak;

		ActorColorType currColorEffect;

		/// <summary>
		/// Indexed by the enum's integer value; types not assigned in Construct stay null.
		/// </summary>
		AbstractColorSettings[] colorSettings = new AbstractColorSettings[QuaneRio.EnumExtensions<ActorColorType>.TotalCount];
		ActorColorEffectCommandList cmdlist = new ActorColorEffectCommandList();

		AbstractColorSettings GetBlinkSettings(ActorColorType t)
		{
			int arrayidx = (int)t;
			return colorSettings[arrayidx];
		}

		/// <summary>
		/// Reading Renderer.material gives each renderer its own material instance. The instance
		/// made on the previous call is destroyed first so instances do not pile up.
		/// </summary>
		void UpdateMaterials(Color c)
		{
			for (int i = 0; i < this.comp_renderers.Length; ++i)
			{
				Renderer r = this.comp_renderers[i];
				Debug.Assert(r != null, "actor blink renderer is null!");
				if (materials[i] != null)
					Destroy(materials[i]);
				var mtl = r.material;
				materials[i] = mtl;

				mtl.SetColor("_color", c);
			}
		}

		void ApplyMaterialToRenderers(Material mtl)
		{
			foreach (var r in this.comp_renderers)
			{
				r.material = mtl;
			}
		}


		[Inject]
		public void Construct(
			PickHoverSettings pickHoverSettings,
			LightningHoverSettings lightningHoverSettings,
			FireballHoverSettings fireballHoverSettings,
			RageHoverSettings rageHoverSettings,
			HealHoverSettings healHoverSettings,
			HealBlinkSettings healBlinkSettings,
			RageBlinkSettings rageBlinkSettings,
			PlayerTowerHitBlinkSettings playerTowerHitBlinkSettings,
			OpponentTowerHitBlinkSettings opponentTowerHitBlinkSettings
			)
		{
			colorSettings[(int)ActorColorType.Blink_FriendHit] = pickHoverSettings;
			colorSettings[(int)ActorColorType.Blink_Fireball] = fireballHoverSettings;
			colorSettings[(int)ActorColorType.Blink_Lightning] = lightningHoverSettings;
			colorSettings[(int)ActorColorType.Hover_Rage] = rageHoverSettings;
			colorSettings[(int)ActorColorType.Hover_Heal] = healHoverSettings;
			colorSettings[(int)ActorColorType.Blink_Heal] = healBlinkSettings;
			colorSettings[(int)ActorColorType.Blink_Rage] = rageBlinkSettings;
			colorSettings[(int)ActorColorType.Hover_PlayerTower] = playerTowerHitBlinkSettings;
			colorSettings[(int)ActorColorType.Blink_OpponentTower] = opponentTowerHitBlinkSettings;
		}

		
		void Awake()
		{
			Debug.Assert(comp_renderers != null && comp_renderers.Length > 0, "renderer not connedted");

			// The first renderer's shared material becomes the one that Restore puts on every
			// renderer.
			this.defaultMaterial = this.comp_renderers[0].sharedMaterial;
			this.materials = new Material[comp_renderers.Length];
		}

		void SetColorFactor(float val)
		{
			foreach (var mtl in materials)
			{
				mtl.SetFloat("_factor", val);
			}
		}

		void SetColorFactor(Material mtl, float val)
		{
			mtl.SetFloat("_factor", val);
		}

		void OnEnable()
		{
			this.tickCoroutine = this.StartCoroutine(BeginColorEffectTick());
		}

		void OnDisable()
		{
			this.StopCoroutine(this.tickCoroutine);
		}

		/// <summary>
		/// Runs for as long as the component is enabled and plays one effect at a time. It waits a
		/// frame whenever nothing is queued.
		/// </summary>
		IEnumerator BeginColorEffectTick()
		{
			while (true)
			{
				var last = this.cmdlist.Pop();
				if (last != ActorColorType.None)
				{
					var settings = this.GetBlinkSettings(last);

					// The color material goes on first so that UpdateMaterials copies it rather
					// than the default material.
					this.ApplyMaterialToRenderers(this.colorMaterial);
					this.UpdateMaterials(settings.color);

					// Cleared before play so that a flag set during the previous effect does not
					// end this one at once.
					this.fastbreak = false;
					this.currColorEffect = last;
					yield return this.BeginPlay(settings);
					this.currColorEffect = ActorColorType.None;

					this.Restore();
				}
				else
				{
					yield return null;
				}
			}
		}

		/// <summary>
		/// Drives _factor from settings.GetValue(t), where t is elapsed time divided by Duration;
		/// with Duration 0.5, t is 0.5 after 0.25 s. Stops once t reaches 1 or fastbreak is set.
		/// Uses Time.time, so it follows the game's time scale.
		/// </summary>
		IEnumerator BeginPlay(AbstractColorSettings settings)
		{
			float duration = settings.Duration;
			float invDuration = 1f / duration;

			float start = Time.time;
			float curr = start;
			float t = 0;

			while (t < 1f && !fastbreak)
			{
				curr = Time.time;
				float elapsed = curr - start;

				t = elapsed * invDuration;

				var val = settings.GetValue(t);
				this.SetColorFactor(val);

				yield return null;
			}
		}

		public void Restore()
		{
			this.ApplyMaterialToRenderers(this.defaultMaterial);
		}

		public void Reset()
		{
			Restore();
			this.cmdlist.Clear();
		}

		/// <summary>
		/// When an effect is playing and a different type is added, fastbreak ends it early so the
		/// coroutine can pop the newest entry. Adding the type that is already playing leaves it
		/// running.
		/// </summary>
		public void Add(ActorColorType colortype, int loopcount)
		{
			cmdlist.Add(colortype, loopcount);

			if (currColorEffect != ActorColorType.None)
			{
				if (colortype != currColorEffect)
					fastbreak = true;
			}
		}

		/// <summary>
		/// Ends the running effect early only when it is the type being removed.
		/// </summary>
		public void Remove(ActorColorType colortype)
		{
			cmdlist.Remove(colortype);

			if (currColorEffect != ActorColorType.None)
			{
				if (currColorEffect == colortype)
					fastbreak = true;
			}
		}
	}


	/// <summary>
	/// Tracks actors by identity only, not by type, so Add on an actor already present does nothing
	/// even for another type.
	/// </summary>
	public class AppliedColorEffectSet
	{
		HashSet<Actor> actors = new HashSet<Actor>();

		public AppliedColorEffectSet()
		{
		}

		/// <summary>
		/// Actors that are neither troops nor towers are ignored and not recorded.
		/// </summary>
		public void Add(Actor actor, ActorColorType type)
		{
			if (type == ActorColorType.None)
				return;

			if (actors.Contains(actor) == false)
			{
				if (actor.Category == EntityCategory.Troop)
				{
					actor.TroopFacade.SetEnable_ColorEffect(type, true);
					this.actors.Add(actor);
				}
				else if (actor.Category == EntityCategory.Tower)
				{
					actor.Tower.SetEnable_ColorEffect(type, true);
					this.actors.Add(actor);
				}
			}
		}

		public void Remove(Actor actor, ActorColorType type)
		{
			if (type == ActorColorType.None)
				return;

			if (actors.Contains(actor))
			{
				if (actor.Category == EntityCategory.Troop)
				{
					actor.TroopFacade.SetEnable_ColorEffect(type, false);
					this.actors.Remove(actor);
				}
				else if (actor.Category == EntityCategory.Tower)
				{
					actor.Tower.SetEnable_ColorEffect(type, false);
					this.actors.Remove(actor);
				}
			}
		}

		public void RemoveAll(ActorColorType type)
		{
			// Copies to an array first because Remove changes the set being walked.
			var itemlist = actors.ToArray();

			foreach (var a in itemlist)
			{
				this.Remove(a, type);
			}
		}

		/// <summary>
		/// Brings the set in line with entlist: actors missing from entlist are switched off, then
		/// actors in entlist not yet present are switched on. For example, a set {A,B} with list
		/// [B,C] removes A and adds C.
		/// </summary>
		public void UpdateBulk(List<Actor> entlist, ActorColorType type)
		{
			var currentActors = this.actors.ToArray();

			foreach (var a in currentActors)
			{
				if (entlist.Contains(a) == false)
				{
					this.Remove(a, type);
				}
			}

			var count = entlist.Count;
			for (int i = 0; i < count; ++i)
			{
				Actor e = entlist[i];
				if (this.actors.Contains(e) == false)
				{
					this.Add(e, type);
				}
			}
		}
	}






}
