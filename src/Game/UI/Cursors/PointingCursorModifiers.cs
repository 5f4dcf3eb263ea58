/*
 * Provides interchangeable ways to place and orient a pointing transform each frame: a caller
 * holds one PointingModifier_Base, calls Tick for per-frame input and UpdatePosition to write the
 * pose into the given transform. The camera variant copies the main camera pose, the Daydream
 * variant aims from the camera through a point along the laser pointer, the hide variant parks the
 * transform far away, and the mouse variant turns it by accumulated mouse motion. Constructors
 * read Camera.main, so a main camera must exist when a modifier is created.
 */
namespace Assets.Game.UI.Cursors {
    using Assets.QuaneRio.Extensions;
    using Game.Launcher;
    using UnityEngine;
    using Vexe.Runtime.Types;

    public abstract class PointingModifier_Base {
        public abstract void UpdatePosition(Transform tr);
        public abstract void Tick();

    }

    public class PointingModifier_Camera : PointingModifier_Base {
        Transform camTr;
        public PointingModifier_Camera()
        {
            // The camera transform is captured once here, so a later change of main camera is not
            // followed.
            camTr = Camera.main.transform;
        }
        void Start()
        {
        }
        public override void UpdatePosition(Transform tr)
        {
            tr.position = camTr.position;
            tr.rotation = camTr.rotation;
        }

        public override void Tick()
        {
        }
    }

    public class PointingModifier_Daydream : PointingModifier_Base {
        GvrLaserPointer laserPointer;
        Transform camTr;

        [SerializeField] bool showDebugRay = false;

        public PointingModifier_Daydream()
        {
            // Requires DeviceConnection_Daydream.Instance to be set already; a null pointer read
            // here makes UpdatePosition return without doing anything.
            laserPointer = DeviceConnection_Daydream.Instance.gvr_laserPointer;
            camTr = Camera.main.transform;
        }
        void Start()
        {
        }

        public override void Tick()
        {
        }


        /// <summary>
        /// Places tr at the camera and turns it toward the point pd.Length along the laser, so a
        /// ray from the eye passes through the laser tip. Example: a laser at (0.2,-0.3,0) facing
        /// +z with Length 2 gives a goal of (0.2,-0.3,2), and with the camera at the origin the
        /// cursor looks along (0.2,-0.3,2).
        /// </summary>
        public override void UpdatePosition(Transform tr)
        {
            if (laserPointer == null) {
                return;
            }
            var pd = PointingDevice.Instance;
            var length = pd.Length;
            var laserDir = laserPointer.transform.forward;
            var laserFrom = laserPointer.transform.position;
            var laserGoal = laserFrom + laserDir * length;
            var camPos = camTr.position;
            var camToGoalDir = laserGoal - camPos;
            var cursorPos = camPos;
            var cursorDir = camToGoalDir;
            var cursorRot = Quaternion.LookRotation(cursorDir);
            tr.position = cursorPos;
            tr.rotation = cursorRot;
            if (showDebugRay) {
                Debug.DrawRay(camPos, camPos + camToGoalDir * 100, Color.white, 0, depthTest: true);
            }
        }
    }

    public class PointingModifier_Hide : PointingModifier_Base {

        public PointingModifier_Hide()
        {
        }

        public override void Tick()
        {
        }

        public override void UpdatePosition(Transform tr)
        {
            // Moves the transform to a fixed far-off point instead of disabling it; its rotation
            // is left unchanged.
            tr.position = new Vector3(999, 999, 999);
        }
    }

    [DefineCategory("angle", Pattern = "^angle_")]
    [DefineCategory("speed", Pattern = "^speed_")]
    public class PointingModifier_Mouse : PointingModifier_Base {

        Transform camTr;
        [SerializeField] float angle_horizontal;
        [SerializeField] float angle_vertical;
        float sign_horizontal;
        float sign_vertical;
        [SerializeField] float speed_horizontal = 10f;
        [SerializeField] float speed_vertical = -10f;

        public PointingModifier_Mouse()
        {
            camTr = Camera.main.transform;
        }

        void Start()
        {
            // Records the direction of each speed so that the bracket keys in Tick change only its
            // magnitude: with speed_vertical -10 the sign is -1, so holding [ makes it -11, then
            // -12, one step per frame.
            sign_horizontal = speed_horizontal > 0 ? +1 : -1;
            sign_vertical = speed_vertical > 0 ? +1 : -1;
        }


        void ResetAngle()
        {
            angle_horizontal = 0;
            angle_vertical = 0;
        }

        public override void Tick()
        {
            if (Input.GetKeyDown(KeyCode.R)) {
                ResetAngle();
            }
            // Applied on every frame the key is held, not once per press.
            if (Input.GetKey(KeyCode.LeftBracket)) {
                speed_horizontal += sign_horizontal;
                speed_vertical += sign_vertical;
            }
            if (Input.GetKey(KeyCode.RightBracket)) {
                speed_horizontal -= sign_horizontal;
                speed_vertical -= sign_vertical;
            }
        }


        public override void UpdatePosition(Transform tr)
        {
            tr.position = camTr.position;
            var mouseY = Input.GetAxis("Mouse Y");
            var mouseX = Input.GetAxis("Mouse X");
            var deltaTime = TimeExtensions.NotZeroDeltaTime;
            // Angles accumulate: with deltaTime 0.02, Mouse Y 1 and speed_vertical -10, the pitch
            // drops by 0.2 degrees this frame, which in Unity's Euler convention tilts the view
            // up.
            angle_vertical += deltaTime * mouseY * speed_vertical;
            angle_horizontal += deltaTime * mouseX * speed_horizontal;
            // Keeps pitch short of straight up or straight down, so the view cannot turn over the
            // top.
            if (angle_vertical >= 89) {
                angle_vertical = 89;
            }
            else if (angle_vertical <= -89) {
                angle_vertical = -89;
            }

            var q = Quaternion.Euler(angle_vertical, angle_horizontal, 0);
            tr.localRotation = q;
        }
    }

}
