/*
 * Defines the cursor states a pointing device can try. Update returns true when the state applies
 * and has set the cursor's length, scale and heading, and false when it does not. Every state
 * builds a scaler and a heading controller that act on the device's end transform together with
 * the main camera, so the states differ only in the length, scale mode and direction they pick.
 * The GUI state applies when a Daydream cursor object is active or a camera raycast finds UI, the
 * ground state when the crane floor is hit, and the idle state always.
 */
namespace Assets.Game.UI.Cursors {
    using Game.UI.Cameras;
    using UnityEngine;

    // Base class for types implementing state
    internal abstract class AbstractPointingState : IPointingState {
        protected readonly Transform startTr;
        protected readonly PointingScaler scaler;
        protected readonly PointingDirectionController heading;
        private readonly PointingStateType state;

        public PointingStateType State { get { return state; } }

        /// <summary>
        /// Requires Camera.main and dev.EndTr to exist at construction; both are captured for the
        /// lifetime of the state.
        /// </summary>
        public AbstractPointingState(PointingDevice dev, PointingStateType state)
        {
            this.state = state;
            this.startTr = dev.transform;

            var camTr = Camera.main.transform;
            Debug.Assert(camTr != null, "camera not exist");
            var endTr = dev.EndTr;

            scaler = new PointingScaler() {
                tr = endTr,
                camTr = camTr,
                idleDistance = dev.idleDistance,
            };

            heading = new PointingDirectionController() {
                tr = endTr,
                camTr = camTr,
            };
        }

        public abstract bool Update();
    }

    internal class PointingState_GUI : AbstractPointingState {
        private readonly IPointingRaycast camRaycast;
        private readonly PointingDevice dev;
        private RaycastHit hit;
        private GameObject selected;
        public GameObject Selected { get { return selected; } }


        public PointingState_GUI(PointingDevice dev) : base(dev, PointingStateType.Gui)
        {
            this.dev = dev;
            this.camRaycast = SharedPointingRaycast.Instance;
            Debug.Assert(camRaycast != null, "cannot find camera raycast");
        }

        public override bool Update()
        {
            var daydreamPointer = CustomGvrPointerInputModule.Instance;
            var hitObj =daydreamPointer.GetCursorObj();
            
            // When the Daydream cursor object is active the raycast is skipped, and Selected keeps
            // whatever it held before.
            if (hitObj.activeSelf) {
                ApplyDisplay();
                return true;
            }

            selected = camRaycast.FindUI(out hit);
            if (selected != null) {
                ApplyDisplay();
                return true;
            }
            return false;
        }

        void ApplyDisplay()
        {
            // Resets the device length to its idle distance and scales with distance, so the
            // cursor keeps a constant apparent size over UI.
            var initLength = dev.idleDistance;
            dev.Length = initLength;
            scaler.Apply(PointingScaleType.Relative);
            heading.Apply(PointingDirectionMode.LookCamera);
        }
    }

    internal class PointingState_Idle : AbstractPointingState {
        private readonly PointingDevice dev;
        public PointingState_Idle(PointingDevice dev) : base(dev, PointingStateType.Idle)
        {
            this.dev = dev;

        }

        public override bool Update()
        {
            var initLength = dev.idleDistance;
            dev.Length = initLength;
            scaler.Apply(PointingScaleType.Absolute);
            heading.Apply(PointingDirectionMode.LookCamera);
            // Always reports success after resetting the length to the idle distance.
            return true;
        }
    }

    internal class PointingState_LookGround : AbstractPointingState {
        private IPointingRaycast camRaycast;
        private PointingDevice dev;
        private RaycastHit hit;

        public PointingState_LookGround(PointingDevice dev) : base(dev, PointingStateType.LookGround)
        {
            this.dev = dev;
            this.camRaycast = SharedPointingRaycast.Instance;
            Debug.Assert(camRaycast != null, "cannot find camera raycast");
        }

        public override bool Update()
        {
            if (!camRaycast.IsHitCraneFloor(out hit)) {
                return false;
            }


            // Extends the device to the floor hit distance so the cursor lies on the floor, facing
            // down.
            dev.Length = hit.distance;
            scaler.Apply(PointingScaleType.Absolute);
            heading.Apply(PointingDirectionMode.LookGround);
            return true;
        }
    }
}
