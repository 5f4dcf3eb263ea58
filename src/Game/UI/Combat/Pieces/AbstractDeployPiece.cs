/*
 * Base for pieces that can be dropped on the arena. It supplies a pinch target transform that
 * falls back to the piece itself, a deploy position read from the crane's ground point, and a
 * check that raycasts from the crane to see whether the cursor is over a spawn region of a given
 * category.
 */
using Assets.Game.Arena;
using Assets.Game.UI.Combat;
using Assets.Game.UI.Cursors;
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Combat.Pieces
{
    public abstract class AbstractDeployPiece : AbstractPiece
    {
        [SerializeField]
        Transform pinchTargetTr;
        /// <summary>
        /// Caches the fallback in the field, so the notice is logged only once.
        /// </summary>
        public Transform PinchTargetTransform
        {
            get
            {
                if (pinchTargetTr == null)
                {
                    dLogFormat("predefined pinch target transform not exsit, use default transform, {0}", name);
                    pinchTargetTr = this.transform;
                }
                return pinchTargetTr;
            }
        }

        /// <summary>
        /// This is read fresh from the crane on every access; it is not stored.
        /// </summary>
        public Vector3 DeployPosition { get { var crane = CraneDevice.Instance; return crane.GroundPosition; } }

        bool _inSpawnRegion;
        /// <summary>
        /// Subclasses reset and set this every frame; here it is only stored.
        /// </summary>
        public bool InSpawnRegion { get { return this._inSpawnRegion; } set { this._inSpawnRegion = value; } }

        /// <summary>
        /// Picks the raycast that matches the category and returns only whether a region was hit.
        /// The hit point, hit data and region found are thrown away. Any other category triggers
        /// the assert and returns false.
        /// </summary>
        protected bool IsSpwanRegion(SpawnRegionCategory cat)
        {
            var rayguard = SharedCraneRaycast.Instance;
            RaycastHit hit = new RaycastHit();
            SpawnRegion mybound = null;
            Vector3 outHit;
            bool onBound = false;

            if (cat == SpawnRegionCategory.SpellArea)
            {
                onBound = rayguard.FindSpellSpawnRegion(out outHit, out hit, out mybound);
            }
            else if (cat == SpawnRegionCategory.TroopArea)
            {
                onBound = rayguard.FindTroopSpawnRegion(out outHit, out hit, out mybound);
            }
            else if (cat == SpawnRegionCategory.RelocateArea)
            {
                onBound = rayguard.FindRelocateRegion(out outHit, out hit, out mybound);
            }
            else
            {
                Debug.Assert(false, "do not reach");
            }

            return onBound;
        }
    }
}
