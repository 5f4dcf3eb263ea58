/*
 * Rebuilds two per-team obstacle lists every 0.1 seconds and publishes them through the static
 * Instance, which steering code reads. Each list holds the obstacles found by tag once at Start,
 * followed by the obstacles that Obstacle.AddFromWorld gathers for that team. The tick coroutine
 * starts in OnEnable and waits frame by frame until WorldModel.Instance exists, then ticks
 * forever. The published lists are the same objects on every tick: they are cleared and refilled,
 * so their contents change under any reader that keeps them.
 */
using UnityEngine;
using Vexe.Runtime.Types;

using Zenject;

using Assets.Game.Core;
using Assets.Game.Entities;

using System.Collections;
using System.Collections.Generic;

namespace Assets.Game.AI.Steering
{
	class SteeringBehaviourManager : BaseBehaviour
	{
		/// <summary>
		/// Both Construct and Awake set this, so registration has to tolerate being called twice by
		/// the same object.
		/// </summary>
		public static SteeringBehaviourManager Instance;

		Coroutine tickCoroutine;
		/// <summary>
		/// The lists behind ObstaclesForAlpha and ObstaclesForBravo. Readers get these exact
		/// instances, so they see each refill.
		/// </summary>
		List<Obstacle> obstaclesCache_alpha = new List<Obstacle>(20);
		List<Obstacle> obstaclesCache_bravo = new List<Obstacle>(20);

		List<Obstacle> obstacles_tag = new List<Obstacle>(10);
		List<Obstacle> obstacles_troopAlpha = new List<Obstacle>(20);
		List<Obstacle> obstacles_troopBravo = new List<Obstacle>(20);

		/// <summary>
		/// A single WaitForSeconds is reused by every loop iteration, so no new yield object is
		/// allocated on each tick.
		/// </summary>
		YieldInstruction tickInterval = new WaitForSeconds(0.1f);

		public List<Obstacle> ObstaclesForAlpha
		{
			get { return obstaclesCache_alpha; }
		}

		public List<Obstacle> ObstaclesForBravo
		{
			get { return obstaclesCache_bravo; }
		}

		void RegisterSingleton()
		{
			// Allows a repeat call from this object when both Awake and Construct run, but asserts
			// if another instance is already registered.
			Debug.Assert(Instance == null || Instance == this);
			Instance = this;
		}

		void UnRegisterSingleton()
		{
			Debug.Assert(Instance == this);
			Instance = null;
		}

		[Inject]
		public void Construct()
		{
			RegisterSingleton();
		}

		void Awake()
		{
			RegisterSingleton();
		}

		void OnDestroy()
		{
			UnRegisterSingleton();
		}

		void Start()
		{
			// Start runs once, so tagged obstacles are collected only here and are never refreshed
			// by Tick.
			obstacles_tag.Clear();
			Obstacle.AddFromTag(ref obstacles_tag);
		}

		void OnEnable()
		{
			tickCoroutine = StartCoroutine(BeginSteeringBehaviourManagerTick());
		}

		void OnDisable()
		{
			StopCoroutine(tickCoroutine);
		}

		IEnumerator BeginSteeringBehaviourManagerTick()
		{
			// Tick dereferences WorldModel.Instance, so ticking begins only once a world model
			// exists.
			while (CheckTickCoroutineCondition() == false)
			{
				yield return null;
			}

			while (true)
			{
				Tick();
				yield return tickInterval;
			}
		}

		bool CheckTickCoroutineCondition()
		{
			if (WorldModel.Instance == null)
				return false;

			return true;
		}
		
		void Tick()
		{
			var world = WorldModel.Instance;

			obstacles_troopAlpha.Clear();
			Obstacle.AddFromWorld(world, Team.Alpha, ref obstacles_troopAlpha);

			obstacles_troopBravo.Clear();
			Obstacle.AddFromWorld(world, Team.Bravo, ref obstacles_troopBravo);

			// Tagged obstacles go first in each team list, followed by that team's world
			// obstacles.
			obstaclesCache_alpha.Clear();
			obstaclesCache_alpha.AddRange(obstacles_tag);
			obstaclesCache_alpha.AddRange(obstacles_troopAlpha);

			obstaclesCache_bravo.Clear();
			obstaclesCache_bravo.AddRange(obstacles_tag);
			obstaclesCache_bravo.AddRange(obstacles_troopBravo);
		}
	}
}
