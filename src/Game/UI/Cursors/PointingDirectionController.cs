/*
 * Sets the rotation of the cursor end transform by mode. It can face away from the camera along
 * the camera-to-cursor line, face straight down, or copy another transform's rotation through
 * ApplyOnGUI.
 */
namespace Assets.Game.UI.Cursors {
    using UnityEngine;

    internal class PointingDirectionController {
        public Transform tr;
        public Transform camTr;

        public void Apply(PointingDirectionMode m)
        {
            switch (m) {
                case PointingDirectionMode.LookCamera:
                    LookCamera();
                    break;
                case PointingDirectionMode.LookGround:
                    LookGround();
                    break;
                case PointingDirectionMode.OnGUI:
                    // OnGUI mode needs a source transform, so callers must use ApplyOnGUI instead;
                    // the rotation is left unchanged here.
                    Debug.Assert(false, "use other function");
                    break;
                default:
                    Debug.Assert(false, "do not reach");
                    break;

            }
        }

        public void ApplyOnGUI(Transform tr)
        {
            this.tr.rotation = tr.rotation;
        }

        void OnRaycast(RaycastHit hit)
        {
            tr.rotation = Quaternion.LookRotation(-hit.normal);
        }

        void LookCamera()
        {
            var camPos = camTr.position;
            var selfPos = tr.position;
            // Forward points from the camera to the cursor, so the camera sees the cursor's face
            // head-on.
            var rot = Quaternion.LookRotation(selfPos - camPos);
            tr.rotation = rot;
        }

        void LookGround()
        {
            tr.rotation = Quaternion.LookRotation(Vector3.down);
        }
    }
}
