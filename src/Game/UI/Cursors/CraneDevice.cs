/*
 * Single crane cursor that follows the pointing device, carries a held piece and tilts its model.
 * Each frame Tick advances the pointing device. While a piece is pinched, Tick moves the piece so
 * its offset point sits on the crane; otherwise it asks for a tilt toward the floor or back to
 * idle, depending on the pointing state. Tilts are short unscaled-time coroutines, restarted only
 * when the direction changes, and Rotatable decides whether looking at the ground really tilts. A
 * second coroutine shows the guide line only while the model sits at the floor tilt, the device
 * points at the ground and the guide flag is set.
 */
using System.Collections.Generic;
using UnityEngine;
using Vexe.Runtime.Types;
using Assets.Game.Sounds;
using Assets.QuaneRio.Extensions;

namespace Assets.Game.UI.Cursors
{
    /// <summary>
    /// Groups the fields whose names match the rotation_ pattern into one inspector category.
    /// </summary>
    [DefineCategory("rotation", Pattern = "^rotation_")]
    public class CraneDevice : BaseBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; Awake asserts that no other instance is
        /// registered.
        /// </summary>
        public static CraneDevice Instance { get; private set; }

        [SerializeField] private PointingDevice pointingDev = null;
        [SerializeField] private bool _rotatable;

        public bool Rotatable {
            get { return _rotatable; }
            set {
                this.dLog("Rotatable {0} => {1}", _rotatable, value);
                _rotatable = value;
            }
        }

        /// <summary>
        /// Holds a single saved value, so a second BackupRotatable overwrites the first.
        /// </summary>
        private bool prevRotatable = false;
        public void BackupRotatable() {
            this.dLog("current {0} backup", this.Rotatable);
            prevRotatable = this.Rotatable;
        }

        public void RestoreRotatable() {
            this.dLog("current {0} => restore {1}", this.Rotatable, prevRotatable);
            this.Rotatable = prevRotatable;
        }

        /// <summary>
        /// These Euler angles are turned into quaternions only in Awake, so later changes to them
        /// do not affect the tilt.
        /// </summary>
        public Vector3 rotation_floor = new Vector3(0f, 43.535f, -104.717f);
        public Vector3 rotation_idle = new Vector3(16.876f, 45.479f, -18.506f);

        private Quaternion quatForFloor;
        private Quaternion quatForIdle;
        [SerializeField] private Transform modelTransform;

        public Transform ModelTransform { get { return modelTransform; } }

        public enum DirectionType
        {
            Forward,
            LookGround,
        }

        /// <summary>
        /// Starts as Forward to match the idle tilt set in Awake, so the first request for Forward
        /// does nothing.
        /// </summary>
        private DirectionType currdir = DirectionType.Forward;
        
        private Coroutine rotationCoroutine = null;

        public void StartRotation(DirectionType dir)
        {
            // A request for the current direction returns early, so a change to Rotatable while
            // looking at the ground takes effect only on the next change of direction.
            if (currdir == dir)
                return;

            // Stops any tilt still running so two coroutines don't write the rotation in the same
            // frame.
            if (rotationCoroutine != null)
            {
                StopCoroutine(rotationCoroutine);
            }
            rotationCoroutine = StartCoroutine(BeginRotation(dir));
        }

        private System.Collections.IEnumerator BeginRotation(DirectionType dir)
        {
            // The direction is recorded at the start, so a repeated request made during the tilt
            // is ignored.
            currdir = dir;

            var finalQuat = Quaternion.identity;
            switch (dir)
            {
                case DirectionType.Forward:
                    {
                        finalQuat = quatForIdle;
                        break;
                    }
                case DirectionType.LookGround:
                    {
                        // When rotation is not allowed, looking at the ground keeps the idle tilt.
                        if (Rotatable)
                        {
                            finalQuat = quatForFloor;
                        }
                        else
                        {
                            finalQuat = quatForIdle;
                        }
                        
                        break;
                    }
                default:
                    {
                        Debug.Assert(false, "do not reach");
                        break;
                    }
            }

            var q1 = modelTransform.localRotation;
            var q2 = finalQuat;
            float duration = 0.1f;

            // Unscaled time keeps the tilt moving even when the game's time scale is zero.
            float start = Time.unscaledTime;
            float curr = Time.unscaledTime;
            float t = 0f;
            // The loop runs once more after t passes 1. Quaternion.Lerp clamps t, so with 0.05 s
            // frames t goes 0, 0.5, 1.0, 1.5 and the last value still gives the target.
            while (t <= 1f)
            {
                curr = Time.unscaledTime;
                var elapsed = curr - start;
                t = elapsed / duration;
                var q = Quaternion.Lerp(q1, q2, t);
                modelTransform.localRotation = q;
                yield return null;
            }

            // Sets the exact target so the model ends on it, which GuideLineTick's comparison with
            // the floor rotation relies on.
            modelTransform.localRotation = finalQuat;
        }

        [SerializeField] private Transform pinchedTransform;
        [SerializeField] private Transform pinchOffsetTr;

        private SkinnedMeshRenderer smr = null;

        private CraneRenderer _renderer;
        public CraneRenderer Renderer {
            get {
                // Looks up the CraneRenderer on the first access and requires it to exist.
                if(_renderer == null) {
                    _renderer = gameObject.MustGetComponent<CraneRenderer>();
                }
                return _renderer;
            }
        }

        public Vector3 GroundPosition {
            get {
                Vector3 ret = this.transform.position;
                // The crane position projected onto the y = 0 plane.
                ret.y = 0;
                return ret;
            }
        }

        private Coroutine tickCoroutine = null;

        //안내선
        [SerializeField] private GameObject guidePrefab;
        private Coroutine guideLineTickCoroutine = null;
        private CraneGuide guide = null;
        public CraneGuide Guide { get { return guide; } }

        private bool useGuideLineFlag = true;

        private void ConnectComponents()
        {
            if(smr == null)
            {
                smr = GetComponentInChildren<SkinnedMeshRenderer>();
            }
        }

        private void Awake()
        {
            // Only one crane may exist; the pointing device is initialized before any tick uses
            // it.
            Debug.Assert(Instance == null);
            Instance = this;
            pointingDev.Initialize();
            InitializeGuideLine();
            ConnectComponents();
            quatForFloor = Quaternion.Euler(rotation_floor);
            quatForIdle = Quaternion.Euler(rotation_idle);

            Debug.Assert(modelTransform != null, "model transform not connected!");
            // The model starts at the idle tilt, matching the initial Forward direction.
            modelTransform.localRotation = quatForIdle;
        }

        private void OnDestroy()
        {
            this.dLog("cursor model : on destory");
            Debug.Assert(Instance == this);
            Instance = null;
        }
        
        public void SetVisible(bool b)
        {
            smr.enabled = b;
        }

        public void SetGuideLineFlag(bool b)
        {
            useGuideLineFlag = b;
        }

        private void OnEnable()
        {
            // Both loops restart on each enable and are stopped in OnDisable.
            tickCoroutine = StartCoroutine(BeginTick());
            guideLineTickCoroutine = StartCoroutine(BeginGuideLineTick());
        }

        private void OnDisable()
        {
            StopCoroutine(tickCoroutine);
            StopCoroutine(guideLineTickCoroutine);
        }

        private System.Collections.IEnumerator BeginTick()
        {
            while (true)
            {
                Tick();
                yield return null;
            }
        }

        private void Tick()
        {
            Debug.Assert(pointingDev != null);
            pointingDev.Tick();

            float dt = TimeExtensions.NotZeroDeltaTime;

            //물건을 집고 있을 때는 상황이 다름
            if (pinchedTransform != null)
            {
                // The held piece is moved so that its pinch-offset point lands on the crane
                // position. This works from the offset expressed in world space.
                var COPInPinchedTr = pinchOffsetTr.position;
                // Example: offset point at (1,0,0) and piece at (0,0,0) give an offset of (1,0,0);
                // with the crane at (5,2,0) the piece moves to (4,2,0), placing the offset point
                // at (5,2,0).
                var offsetInPinchedTr = COPInPinchedTr - pinchedTransform.position;
                var currCOP = transform.position;
                var finalToCOP = currCOP - offsetInPinchedTr;
                pinchedTransform.position = finalToCOP;
            }
            
            //물건을 잡고 있지 않는 경우
            if (pinchedTransform == null)
            {
                if (pointingDev.CurrentStateType == PointingStateType.LookGround)
                {
                    StartRotation(DirectionType.LookGround);
                }
                else
                {
                    StartRotation(DirectionType.Forward);
                }
            }
        }

        public void Pinch(Transform transformToPinch, Transform pinchOffsetTr)
        {
            this.dLog("Pinch deploy piece");
            pinchedTransform = transformToPinch;
            // The parameter has the same name as the field, so this. is needed to store it in the
            // field.
            this.pinchOffsetTr = pinchOffsetTr;
            StartRotation(DirectionType.LookGround);
        }

        public void Unpinch()
        {
            this.dLog("Unpinch deploy piece");
            pinchedTransform = null;
            pinchOffsetTr = null;
            StartRotation(DirectionType.Forward);
        }


        private void InitializeGuideLine()
        {
            if (this.guidePrefab != null)
            {
                // The guide is created as a child placed at the crane's origin; without a prefab,
                // guide stays null and BeginGuideLineTick keeps waiting.
                var newguide = GameObject.Instantiate<GameObject>(guidePrefab);
                guide = newguide.MustGetComponent<CraneGuide>();
                guide.SetParent(gameObject);
                guide.transform.localPosition = Vector3.zero;
            }
        }

        private System.Collections.IEnumerator BeginGuideLineTick()
        {
            while (guide == null)
            {
                yield return null;
            }

            while (true)
            {
                GuideLineTick();
                yield return null;
            }
        }

        private void GuideLineTick()
        {
            var currRot = modelTransform.localRotation;
            // The guide is hidden during the 0.1 s tilt and whenever Rotatable keeps the idle
            // tilt, since the rotation then differs from the floor rotation.
            if (currRot != quatForFloor)
            {
                guide.gameObject.SetActive(false);
                return;
            }

            //포인트 상태가 아니면 비활성화시켜야 한다
            if (pointingDev.CurrentStateType != PointingStateType.LookGround)
            {
                guide.gameObject.SetActive(false);
                return;
            }

            //안내선 비활성화 flag확인
            if (useGuideLineFlag)
            {
                guide.gameObject.SetActive(true);
                // The length is the crane's height above y = 0 less 0.001, e.g. 2 gives 1.999.
                var x = transform.position.y - 0.001f;
                guide.SetLength(x);
            }
            else
            {
                guide.gameObject.SetActive(false);
            }
        }

        private CraneAnim _craneAnim = null;
        public void ReleaseCrane()
        {
            // The CraneAnim lookup is cached once found and retried on each call until then; with
            // none present, the call does nothing.
            if(_craneAnim == null)
            {
                _craneAnim = GetComponent<CraneAnim>();
            }
            if (_craneAnim != null)
            {
                _craneAnim.ReleaseCrane();
            }
        }
    }
}
