/*
 * Drives the crane guide, a stretchable line plus an aim marker, by mapping one CraneGuideMode
 * onto the matching modes of the CraneGuideLine and CraneGuideAim on the same object. Start
 * applies IdleMode, and SetAsIdle can apply it again later. CraneRenderer changes IdleMode, but
 * the change only appears once SetAsIdle runs.
 */
using Assets.QuaneRio.Extensions;
using UnityEngine;

namespace Assets.Game.UI.Cursors
{
    public class CraneGuide : MonoBehaviour
    {
        public Transform container;

        CraneGuideAim sub_aim;
        CraneGuideLine sub_line;
        
        [SerializeField]
        CraneGuideMode _mode;
        [SerializeField]
        CraneGuideMode _idleMode;
       
        void Awake()
        {
            Debug.Assert(container != null);
            sub_aim = gameObject.MustGetComponent<CraneGuideAim>();
            sub_line = gameObject.MustGetComponent<CraneGuideLine>();
        }
        void Start()
        {
            SetAsIdle();
        }

        /// <summary>
        /// Scales only the container's local y; for example, len 3 gives a scale of (1, 3, 1),
        /// which stretches the guide along its local up axis.
        /// </summary>
        public void SetLength(float len)
        {
            Vector3 s = new Vector3(1, len, 1);
            container.localScale = s;
        }

        public CraneGuideMode Current
        {
            get { return _mode; }
        }
        
        /// <summary>
        /// The line and the aim each get the value of the same name, and Hide hides both. _mode is
        /// stored before the switch, so an unhandled value is recorded even though the assert
        /// fires.
        /// </summary>
        public void SetGuideMode(CraneGuideMode m)
        {
            _mode = m;
            switch (m)
            {
                case CraneGuideMode.Hide:
                    {
                        sub_line.SetMode(CraneGuideLine.LineMode.Hide);
                        sub_aim.SetMode(CraneGuideAim.AimMode.Hide);
                    }
                    break;
                case CraneGuideMode.TroopDeployAvailable:
                    {
                        sub_line.SetMode(CraneGuideLine.LineMode.Available);
                        sub_aim.SetMode(CraneGuideAim.AimMode.Available);
                    }
                    break;
                case CraneGuideMode.TroopDeployInvalid:
                    {
                        sub_line.SetMode(CraneGuideLine.LineMode.Invalid);
                        sub_aim.SetMode(CraneGuideAim.AimMode.Invalid);
                    }
                    break;
                case CraneGuideMode.Relocate:
                    {
                        sub_line.SetMode(CraneGuideLine.LineMode.Relocate);
                        sub_aim.SetMode(CraneGuideAim.AimMode.Relocate);
                    }
                    break;
                default:
                    Debug.Assert(false, "do not reach");
                    break;
            }
        }

        public CraneGuideMode IdleMode
        {
            get
            {
                return _idleMode;
            }
            // Setting this does not change what is shown; call SetAsIdle to apply it.
            set
            {
                _idleMode = value;
            }
        }
        public void SetAsIdle()
        {         
            SetGuideMode(IdleMode);
        }
    }
}
