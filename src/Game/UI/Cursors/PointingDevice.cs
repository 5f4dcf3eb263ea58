/*
 * Maintains the pointer that the cursor system follows. On each Zenject tick it picks an input
 * modifier, lets that modifier move this transform, then tries the pointing states in priority
 * order: Gui, then LookGround, falling back to Idle. The state that accepted the frame is recorded
 * and used to color the renderer. Initialize registers the singleton, detects a Daydream
 * environment and creates the camera, mouse, Daydream and hide modifiers. Start creates the
 * states, and Tick does nothing until then. CranePositionController reads CurrentStateType and
 * EndTr from here.
 */
using Vexe.Runtime.Types;
using Zenject;
using UnityEngine;
using Assets.QuaneRio;
using Assets.QuaneRio.Extensions;
using Assets.Game.Installers;
using Assets.Game.UI.Cameras;

namespace Assets.Game.UI.Cursors
{
    class PointingStateTypeExtensions : EnumExtensions<PointingStateType>
    {
    }

    [RequireComponent(typeof(PointingRenderer))]
    [RequireComponent(typeof(SharedPointingRaycast))]
    public class PointingDevice : MonoBehaviour, IInitializable, ITickable
    {
        /// <summary>
        /// Assigned in Initialize rather than Awake, so it stays null until Zenject initializes
        /// this object; CranePositionController waits for it.
        /// </summary>
        public static PointingDevice Instance { get; private set; }

        PointingRenderer _renderer;
        public PointingRenderer Renderer
        {
            get { return _renderer; }
        }


        /// <summary>
        /// Order matters: the first state whose Update returns true wins, so Gui beats LookGround.
        /// Idle is left out because it is the fallback.
        /// </summary>
        readonly PointingStateType[] statePriorities = new PointingStateType[] {
            PointingStateType.Gui,
            PointingStateType.LookGround
        };
        PointingModifier_Camera _modifier_camera;
        PointingModifier_Mouse _modifier_mouse;
        PointingModifier_Daydream _modifier_daydream;
        PointingModifier_Hide _modifier_hide;

        PointingModifier_Base selectedModifier;

        [SerializeField]
        bool _useMouse;
        bool UseMouse
        {
            get { return _useMouse; }
            // Turning mouse mode on locks and hides the OS cursor; turning it off frees it and
            // shows it again.
            set
            {
                _useMouse = value;
                if (_useMouse)
                {
                    Cursor.lockState = CursorLockMode.Locked;
                    Cursor.visible = false;
                }
                else
                {
                    Cursor.lockState = CursorLockMode.None;
                    Cursor.visible = true;
                }
            }
        }

        /// <summary>
        /// Mouse input when mouse mode is on, otherwise the camera.
        /// </summary>
        PointingModifier_Base DefaultModifier
        {
            get
            {
                if (UseMouse)
                {
                    return _modifier_mouse;
                }
                return _modifier_camera;
            }
        }

        [SerializeField]
        Transform endTr;
        public Transform EndTr
        {
            get { return endTr; }
        }


        [SerializeField]
        float _length = 1;
        public float Length
        {
            get { return _length; }
            // Moves the end transform Length units ahead along forward; for example, position (0,
            // 1, 0), forward (0, 0, 1) and Length 2 put it at (0, 1, 2). Only this setter moves
            // it.
            set
            {
                _length = value;

                Vector3 pos = this.transform.position + this.transform.forward * _length;
                endTr.position = pos;
            }
        }
        public float idleDistance = 3;

        IPointingState[] states;
        [SerializeField]
        PointingStateType currState;
        public IPointingState CurrentState
        {
            get { return states[(int)currState]; }
        }
        public PointingStateType CurrentStateType
        {
            get { return currState; }
        }

        [SerializeField]
        bool isDaydream;

        IPointingState[] CreateStates()
        {
            // The array is sized by the enum's member count and indexed by each state's integer
            // value, which CurrentState and Tick rely on.
            var ss = new IPointingState[EnumExtensions<PointingStateType>.TotalCount];

            ss[(int)PointingStateType.Gui] = new PointingState_GUI(this);
            ss[(int)PointingStateType.Idle] = new PointingState_Idle(this);
            ss[(int)PointingStateType.LookGround] = new PointingState_LookGround(this);

            // Asserts that every enum value got a state object.
            foreach (var it in ss)
            {
                Debug.Assert(it != null);
            }
            return ss;
        }


        public void Initialize()
        {
            Debug.Assert(Instance == null);
            Instance = this;

            var pf = Assets.QuaneRio.Utils.PlatformConfig.Instance;
            // Daydream input is used only when the platform is configured as Daydream and the
            // environment check also passes.
            if (pf.Platform == Assets.QuaneRio.Utils.PlatformType.Daydream)
            {
                isDaydream = Assets.QuaneRio.UI.Devices.DaydreamDevice.IsDaydreamEnvironment();
            }
            else
            {
                isDaydream = false;
            }

            _modifier_camera = new PointingModifier_Camera();
            _modifier_mouse = new PointingModifier_Mouse();
            _modifier_daydream = new PointingModifier_Daydream();
            _modifier_hide = new PointingModifier_Hide();

            this._renderer = gameObject.MustGetComponent<PointingRenderer>();

            Debug.Assert(endTr != null);
            // Keeps a modifier that was already selected; otherwise starts with the default.
            if (selectedModifier == null)
            {
                selectedModifier = DefaultModifier;
            }
        }
        void Start()
        {
            states = CreateStates();
            // Starts as Idle until the first Tick picks a state.
            currState = PointingStateType.Idle;
        }

        void OnDestroy()
        {
            Debug.Assert(PointingDevice.Instance == this);
            Instance = null;
        }
        public void Tick()
        {
            if (states == null)
            {
                return;
            }

            IPointingState intendedState = null;

            // The mouse toggle runs before the Daydream refresh, so on Daydream the controller
            // state can replace the toggle's choice in the same tick.
            Refresh_MouseModifier();
            if (isDaydream)
            {
                RefreshDevice_Daydream();
            }

            selectedModifier.Tick();
            // The modifier positions this transform before the states update, so the states see
            // this frame's pointer pose.
            selectedModifier.UpdatePosition(this.transform);

            bool prioritySucceed = false;
            foreach (var p in statePriorities)
            {
                intendedState = states[(int)p];

                if (intendedState.Update())
                {
                    prioritySucceed = true;
                    break;
                }
            }
            if (prioritySucceed == false)
            {
                intendedState = states[(int)PointingStateType.Idle];
                // Idle's Update result is ignored, and Idle is used whenever no priority state
                // accepts.
                intendedState.Update();
            }

            Renderer.UpdateColor(intendedState.State);

            currState = intendedState.State;
        }

        public void RefreshDevice_Daydream()
        {
            var state = GvrController.State;
            // Connected selects Daydream input, Disconnected and Connecting select the hide
            // modifier, and Scanning and Error keep the current one.
            switch (state)
            {
                case GvrConnectionState.Connected:
                    selectedModifier = _modifier_daydream;
                    break;
                case GvrConnectionState.Disconnected:
                    selectedModifier = _modifier_hide;
                    break;
                case GvrConnectionState.Scanning:
                    break;
                case GvrConnectionState.Connecting:
                    selectedModifier = _modifier_hide;
                    break;
                case GvrConnectionState.Error:
                    break;
                default:
                    Debug.LogError("Invalid controller state: " + GvrController.State);
                    break;
            }
        }




        void Refresh_MouseModifier()
        {
            // Editor only: pressing M toggles mouse mode and resets the modifier to the new
            // default.
            if (Application.isEditor == false)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.M))
            {
                UseMouse = !UseMouse;
                selectedModifier = DefaultModifier;
            }
        }

    }
}
