using Assets.QuaneRio.Utils;
using Zenject;

namespace Assets.Game.UI.Cameras
{
	/// <summary>
	/// Offer base function that raycast can be cached.
	/// </summary>
	abstract class AbstractRaycastCache<T>
	{
		/// <summary>
		/// Starts dirty, so the first Update always refreshes.
		/// </summary>
		public bool dirty = true;

		public abstract void Refresh(T raycast);

		public void Update(T camRaycast)
		{
			if (!dirty)
			{
				return;
			}
			// Refresh runs before the flag clears, so if Refresh throws, the cache stays dirty and
			// the next call tries again.
			Refresh(camRaycast);
			dirty = false;
		}
	}
}
