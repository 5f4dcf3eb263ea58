/*
 * Answers pointing raycast queries from per-frame caches, so many callers share one cast per query
 * each frame. The object registers itself as a singleton from Awake or Zenject injection. In Start
 * it creates a PointingRaycast on the pointing device's transform. A coroutine started in OnEnable
 * waits until that raycast exists, then marks all five caches dirty every frame. Each query
 * refreshes its own cache only when dirty and copies the stored result out, so repeated calls in
 * one frame return the same values.
 */
using System.Collections.Generic;
using UnityEngine;
using Vexe.Runtime.Extensions;
using Zenject;
using Assets.QuaneRio.Utils;
using System.Collections;

namespace Assets.Game.UI.Cameras
{
	/// <summary>
	/// Pointing device can use only single pointing raycast. <br/>
	/// If there can be multiple pointing raycast, if should be used with sharing.
	/// </summary>
	class SharedPointingRaycast : MonoBehaviour, IPointingRaycast
	{
		public static SharedPointingRaycast Instance { get; private set; }

		PointingRaycast camRaycast;
		Coroutine tickCoroutine;
		AbstractRaycastCache<PointingRaycast>[] caches;

		readonly FindAnyUI_Cache cache_findAnyUI = new FindAnyUI_Cache();
		readonly FindUINonAlloc_Cache cache_findUINonAlloc = new FindUINonAlloc_Cache();
		readonly FindUI_Cache cache_findUI = new FindUI_Cache();
		readonly FindSpellPieceArea_Cache cache_findSpellPieceArea = new FindSpellPieceArea_Cache();
		readonly IsHitCraneFloor_Cache cache_isHitCraneFloor = new IsHitCraneFloor_Cache();

		/// <summary>
		/// Both Construct and Awake call this; re-registering the same instance is a no-op.
		/// </summary>
		void RegisterSingleton()
		{
			if (Instance == this) 
			{
				//do nothing
			}
			else if (Instance == null)
			{
				Instance = this;
			}
			else
			{
				Debug.Assert(false, "already shared camera raycast single setted");
			}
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
			Debug.Assert(Instance == this);
			Instance = null;
		}

		void Start()
		{
			var pointingDevice = Cursors.PointingDevice.Instance;
			var tr = pointingDevice.transform;
			camRaycast = new PointingRaycast(tr);
		}

		void OnEnable()
		{
			tickCoroutine = StartCoroutine(BeginTick());
		}

		void OnDisable()
		{
			StopCoroutine(tickCoroutine);
		}

		IEnumerator BeginTick()
		{
			// OnEnable runs before Start, so camRaycast is still null at first; this loop yields
			// until Start has built it.
			while (!CheckTickCoroutineCondition())
			{
				yield return null;
			}
			while (true)
			{
				Tick();
				yield return null;
			}
		}

		bool CheckTickCoroutineCondition()
		{
			if (camRaycast == null)
			{
				return false;
			}
			return true;
		}

		void Tick()
		{
			// The cache array is built on the first tick.
			if (caches.IsNullOrEmpty())
			{
				caches = new AbstractRaycastCache<PointingRaycast>[]
				{
					cache_findAnyUI,
					cache_findSpellPieceArea,
					cache_findUI,
					cache_findUINonAlloc,
					cache_isHitCraneFloor
				};
			}

			// Marking caches dirty does not cast. The recast happens only when a query is next
			// called, so a query nobody calls in a frame costs nothing.
			foreach (var cache in caches)
			{
				cache.dirty = true;
			}
		}

		#region IPointingRaycast implementation

		class FindAnyUI_Cache : AbstractRaycastCache<PointingRaycast>
		{
			public bool retval;
			public List<SimpleRaycastResult> results = new List<SimpleRaycastResult>();

			public override void Refresh(PointingRaycast camRaycast)
			{
				retval = camRaycast.FindAnyUI(ref results);
			}
		}

		public bool FindAnyUI(ref List<SimpleRaycastResult> results)
		{
			FindAnyUI_Cache cache = cache_findAnyUI;
			cache.Update(camRaycast);
			// The caller gets a copy, because the cached list is cleared and refilled on the next
			// refresh.
			results.Clear();
			results.AddRange(cache.results);
			return cache.retval;
		}

		class FindUINonAlloc_Cache : AbstractRaycastCache<PointingRaycast>
		{
			public int retval;
			/// <summary>
			/// Fixed internal buffer, so at most 16 UI hits are kept per frame, whatever the
			/// caller's array size.
			/// </summary>
			public RaycastHit[] cache = new RaycastHit[16];

			public override void Refresh(PointingRaycast raycast)
			{
				retval = raycast.FindUINonAlloc(cache);
			}
		}


		public int FindUINonAlloc(RaycastHit[] cache)
		{
			FindUINonAlloc_Cache tick = cache_findUINonAlloc;
			tick.Update(camRaycast);

			FindUINonAlloc_Cache found = cache_findUINonAlloc;
			// Copies the first retval hits and fills the rest with defaults. With retval 3 and an
			// 8-slot array, 3 hits and 5 empty entries result. With a 2-slot array and retval 5,
			// only 2 are copied but 5 is still returned.
			for (int i = 0; i < cache.Length; ++i)
			{
				if (i < found.retval)
				{
					cache[i] = found.cache[i];
				}
				else
				{
					cache[i] = default(RaycastHit);
				}
			}
			return found.retval;
		}

		class FindUI_Cache : AbstractRaycastCache<PointingRaycast>
		{
			public GameObject retval;
			public RaycastHit hit;

			public override void Refresh(PointingRaycast camRaycast)
			{
				retval = camRaycast.FindUI(out hit);
			}
		}

		public GameObject FindUI(out RaycastHit hit)
		{
			var cache = cache_findUI;
			cache.Update(camRaycast);
			// The out hit comes from the cache, so it matches the hit recorded when this frame's
			// cache was refreshed.
			hit = cache.hit;
			return cache.retval;
		}

		class FindSpellPieceArea_Cache : AbstractRaycastCache<PointingRaycast>
		{
			public GameObject retval;
			public RaycastHit hit;

			public override void Refresh(PointingRaycast camRaycast)
			{
				retval = camRaycast.FindSpellPieceArea(out hit);
			}
		}

		public GameObject FindSpellPieceArea(out RaycastHit hit)
		{
			var cache = cache_findSpellPieceArea;
			cache.Update(camRaycast);
			hit = cache.hit;
			return cache.retval;
		}

		class IsHitCraneFloor_Cache : AbstractRaycastCache<PointingRaycast>
		{
			public bool retval;
			public RaycastHit hit;

			public override void Refresh(PointingRaycast camRaycast)
			{
				retval = camRaycast.IsHitCraneFloor(out hit);
			}
		}

		public bool IsHitCraneFloor(out RaycastHit hit)
		{
			var cache = this.cache_isHitCraneFloor;
			cache.Update(camRaycast);
			hit = cache.hit;
			return cache.retval;
		}

		#endregion
	}
}
