/*
 * Pins an entity in place: assigning Entity records its current position and rotation, and each
 * Update call writes them back and zeroes its physics velocity.
 */
using Assets.Game.Entities;
using UnityEngine;

namespace Assets.Game.AI
{
	public class EntityTransformFixer
	{
		private Vector3 pos;
		private Quaternion rot;
		private Entity ent;
		private Transform tr;

		public Entity Entity
		{
			set
			{
				ent = value;
				if (ent != null)
				{
					// The pose is captured at assignment, so assigning the same entity again
					// re-pins it where it stands now.
					tr = ent.transform;
					pos = tr.position;
					rot = tr.rotation;
				}
				else
				{
					tr = null;
					pos = Vector3.zero;
					rot = Quaternion.identity;
				}
			}
		}

		public void Update()
		{
			if (ent == null) return;

			tr.position = pos;
			tr.rotation = rot;

			ent.PhysicsComponent.velocity = Vector3.zero;
		}
	}
}
