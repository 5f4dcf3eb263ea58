/*
 * Debug-only singleton that draws splash circles as gizmos. RequestDraw queues a circle with an
 * expiry time, a coroutine started in OnEnable prunes expired entries every frame, and
 * OnDrawGizmos draws what remains. Start destroys the object when the debug config is off.
 */
namespace Assets.Game.AI.Actors
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using Assets.Game.Core;
	using Assets.Game.Entities;
	using Assets.Game.Util;
	class SplashRangeDrawer : MonoBehaviour
	{
		public static SplashRangeDrawer Instance { get; private set; }
		public Color color = Color.cyan;
		Coroutine tickCoroutine;

		void Awake()
		{
			Debug.Assert(Instance == null);
			Instance = this;
		}

		void Start()
		{
			var debugConfig = DebugConfig.Instance;
			Debug.Assert(debugConfig != null);
			if (debugConfig.isDebug == false)
			{
				Destroy(this.gameObject);
			}
		}

		void OnDestroy()
		{
			Debug.Assert(Instance == this);
			Instance = null;
		}

		void OnEnable()
		{
			this.tickCoroutine = StartCoroutine(BeginSplashRangeDrawTick());
		}

		void OnDisable()
		{
			StopCoroutine(this.tickCoroutine);
		}

		List<Command> cmds = new List<Command>(100);
		struct Command
		{
			public Vector3 pos;
			public float radius;
			public float startTime;
			public float endTime;
		}

		void OnDrawGizmos()
		{
			for (int i = 0; i < cmds.Count; i++)
			{
				Command cmd = cmds[i];
				DebugExtension.DrawCircle(cmd.pos, this.color, cmd.radius);
			}
		}

		public void RequestDraw(Vector3 pos, float radius, float duration)
		{
			// Non-positive radius or duration is ignored. Example: a duration of 2 requested at
			// time 10 gives endTime 12, and the entry is removed on the first tick where Time.time
			// exceeds 12.
			if (radius <= 0f)
				return;

			if (duration <= 0f)
				return;

			float startTime = Time.time;
			float endTime = startTime + duration;

			Command cmd = new Command()
			{
				pos = pos,
				radius = radius,
				startTime = startTime,
				endTime = endTime
			};

			this.cmds.Add(cmd);

		}

		IEnumerator BeginSplashRangeDrawTick()
		{
			while (true)
			{
				Tick();
				yield return null;
			}
		}

		void Tick()
		{
			float currTime = Time.time;
			// Walks backward so that RemoveAt does not shift entries not yet checked.
			for (int i = this.cmds.Count - 1; i >= 0; i--)
			{
				if (currTime > this.cmds[i].endTime)
				{
					this.cmds.RemoveAt(i);
				}
			}
		}
	}
}
