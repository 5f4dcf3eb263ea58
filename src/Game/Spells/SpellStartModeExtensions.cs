/*
 * Chooses where a spell starts and which trajectory calculator moves it, based on its start mode.
 * CreateStartPosition maps each mode to a point: the deploy target itself, a main tower's position
 * from the world cache, a point above the target at the UI layer height, the origin, or a point
 * derived from the main camera. CreateMover gives Head starts a flat or ballistic path depending
 * on gravity, and Drop starts a gravity path.
 */
using Assets.QuaneRio;
using Assets.QuaneRio.MathLib;
using Assets.Game.Entities;
using Assets.Game.Installers;
using UnityEngine;

namespace Assets.Game.Spells
{
    public class SpellStartModeExtensions : EnumExtensions<SpellStartMode>
    {
        /// <summary>
        /// Only Head and Drop get a mover; every other mode returns null, so callers must not
        /// assume a mover exists.
        /// </summary>
        public static TrajectoryMover CreateMover(SpellStartMode startmode, float gravity)
        {
            if (startmode == SpellStartMode.Head)
            {
                // This is an exact zero comparison, so any nonzero gravity, however small, selects
                // the ballistic calculator.
                if (gravity == 0)
                {
                    return new TrajectoryMover(new FlatTrajectoryCalculator());
                }
                else
                {
                    return new TrajectoryMover(new BallisticTrajectoryCalculator());
                }
            }
            else if (startmode == SpellStartMode.Drop)
            {
                return new TrajectoryMover(new GravityTrajectoryCalculator());
            }

            return null;
        }

        public static Vector3 CreateStartPosition(SpellStartMode startmode, Vector3 targetPos)
        {
            WorldModel world = WorldModel.Instance;

            switch (startmode)
            {
                case SpellStartMode.Head:           return CreateStartPosition_Head(targetPos);
                case SpellStartMode.Drop:           return CreateStartPosition_Drop(targetPos);
                case SpellStartMode.Deploy:         return targetPos;
                // Opponent starts use the Bravo main tower and player starts use the Alpha one.
                case SpellStartMode.OpponentTower:  return world.KnownCache.TowerMainBravo.transform.position;
                case SpellStartMode.PlayerTower:    return world.KnownCache.TowerMainAlpha.transform.position;
                case SpellStartMode.Passive:        return Vector3.zero;
            }

            // Reached only for a value outside the listed cases; the assert fires and the origin
            // is returned.
            Debug.Assert(false, "invalid start mode");
            return Vector3.zero;
        }

        private static Vector3 CreateStartPosition_Drop(Vector3 targetPos)
        {
            float ui_layer_height = CommonSettings.Instance.uiLayerHeight;
            // Keeps the target's x and z and lifts the point to the UI layer height, so the spell
            // comes straight down onto the target.
            Vector3 startPos = new Vector3(targetPos.x, ui_layer_height, targetPos.z);
            return startPos;
        }
        /// <summary>
        /// targetPos is ignored; the Head start depends only on the main camera.
        /// </summary>
        private static Vector3 CreateStartPosition_Head(Vector3 targetPos)
        { return CreateStartPosition_Head_BallisticFire(); }
        private static Vector3 CreateStartPosition_Head_DirectFire()
        {
            Transform cam_trn = Camera.main.transform;
            var cam_pos = cam_trn.position;
            var cam_up = cam_trn.up;
            var cam_right = cam_trn.right;
            var cam_forward = cam_trn.forward;

            var startPos = cam_pos + cam_up * 0.5f + cam_right * 0.3f;
            return startPos;
        }
        private static Vector3 CreateStartPosition_Head_BallisticFire()
        {
            Transform cam_trn = Camera.main.transform;
            var cam_pos = cam_trn.position;
            var cam_up = cam_trn.up;
            var cam_right = cam_trn.right;
            var cam_forward = cam_trn.forward;

            // Projects the camera position and its right vector onto the ground plane, then
            // offsets half a unit right and half a unit up. A camera at (0,10,-5) with right
            // (1,0,0) yields (0.5,0.5,-5).
            var startPos = new Vector3(cam_pos.x,0,cam_pos.z) + 0.5f * new Vector3(cam_right.x,0,cam_right.z) + 0.5f * Vector3.up;
            return startPos;
        }
    }
}
