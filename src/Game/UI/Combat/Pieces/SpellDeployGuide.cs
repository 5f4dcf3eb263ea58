/*
 * Shows where a spell will land and the arc it flies along. At injection, two deploy point markers
 * are wrapped in a proxy, sized from the spell's display radius, and attached under the guide. The
 * trajectory renderer is detached to the scene root. While the guide is enabled, a coroutine waits
 * until a deploy point exists, reads the spell's gravity and speed, and then each frame stretches
 * and rotates the renderer from the spell's start position to the deploy point. The deploy point's
 * position is set from outside, by SpellDeployPiece.
 */
using Assets.Game.Core;
using Assets.Game.Decks.DeployRegion;
using Assets.Game.Entities;
using Assets.Game.Spells;
using Assets.Game.UI.Cursors;
using System.Collections;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.UI.Combat.Pieces
{
    [System.Serializable]
    public class SpellDeploySettings
    {
        /// <summary>
        /// Multiplies the spell's own gravity when the arc is drawn; for example, 0.5 halves it.
        /// </summary>
        public float gravityScale = 0.5f;
        public float trajectoryDeltaTime = 0.2f;
    }

    internal class SpellDeployGuide : AbstractGuide
    {
        TrajectoryRenderer trajectoryRenderer;
        SpellDeploySettings settings;
        SpellDataEntry entry;
        Coroutine tickCoroutine;

        [Inject]
        public void Construct(SingleRangeDeployPoint singleRangeDeployPoint, MultiRangeDeployPoint multiRangeDeployPoint, TrajectoryRenderer trajectoryRenderer, SpellDeploySettings settings)
        {
            this.settings = settings;

            singleRangeDeployPoint.name = "SpellDeployPoint_Single";
            multiRangeDeployPoint.name = "SpellDeployPoint_Multi";
            // The proxy drives both markers together through Position, radius, rotation and
            // visibility.
            this.DeployPoint = new DeployPointProxy(singleRangeDeployPoint, multiRangeDeployPoint);
            this.DeployPoint.Position = Vector3.zero;
            var enttype = GetEntityType();
            var enttyCategory = EntityCategoryTable.Get(enttype);

            // Uses level 1 parameters, so the marker radius does not follow any other spell level.
            var param = SpellParameterHelper.CreateParameter(enttype, 1);
            float radius = param.DisplayRadius;
            this.DeployPoint.UpdateRadius(radius);

            singleRangeDeployPoint.transform.SetParent(this.transform);
            multiRangeDeployPoint.transform.SetParent(this.transform);

            var proxy = DeployPoint;
            proxy.SetRotationAsIdentity();

            this.trajectoryRenderer = trajectoryRenderer;
            // With no parent, localPosition works as world position, which Tick relies on when it
            // places the arc at its start point.
            this.trajectoryRenderer.transform.SetParent(null);
            this.trajectoryRenderer.transform.localPosition = Vector3.zero;
            this.trajectoryRenderer.gameObject.SetActive(false);

            entry = EntityDataTable.Instance.GetSpell(enttype);
        }

        public void SetDeployInformationVisible(bool b)
        {
            SetDeployPointVisible(b);
            this.trajectoryRenderer.gameObject.SetActive(b);
        }

        void Awake()
        {
        }

        void Start()
        {
            SetDeployInformationVisible(false);
        }

        void OnEnable()
        {
            // Restarted on every enable and stopped on disable, so at most one tick loop runs.
            tickCoroutine = StartCoroutine(BeginTickSpellDeployGuide());
        }

        void OnDisable()
        {
            if (tickCoroutine != null)
            {
                StopCoroutine(tickCoroutine);
                tickCoroutine = null;
            }
        }

        IEnumerator BeginTickSpellDeployGuide()
        {
            while (true)
            {
                if (CheckCoroutineCondition()) { break; }
                yield return null;
            }
            var accessor = new EntityEntryAccessor(entry);
            var wrapper = new SpellEntryWrapper(entry);
            var startmode = wrapper.startMode;

            // Get projectile properties. Helper for simulation.
            float gravity = settings.gravityScale * accessor.Gravity;
            float speed = accessor.Speed;
            // With zero gravity or non-positive speed the arc cannot be computed, so the loop ends
            // and the renderer stays in its last state.
            if (gravity == 0f) { yield break; }
            if (speed <= 0f) { yield break; }
            // Kept as a reciprocal so that each frame's flight time is a multiplication: distance
            // times invSpeed.
            float invSpeed = 1f / speed;

            // Simulation.
            while (true)
            {
                Tick(startmode, gravity, invSpeed);

                yield return null;
            }
        }

        bool CheckCoroutineCondition()
        {
            if (this.DeployPoint == null)
            {
                return false;
            }
            return true;
        }

        void Tick(SpellStartMode startmode, float gravity, float invSpeed)
        {
            Vector3 dest = this.DeployPoint.Position;
            Vector3 src = startmode.CreateStartPosition(dest);
            // Both ends are flattened to the ground plane; the arc's height comes only from the
            // scale set below.
            src.y = 0;
            dest.y = 0;
            Debug.Assert(src.y == 0f, "시작 =0인것만 처리하게 한정하면 최적화할 가능성이 열린다");
            Debug.Assert(dest.y == 0f, "끝 y=0인것만 처리하게 한정하면 최적화할 가능성이 열린다");
            if (invSpeed > 0f && DeployPoint.Visible)
            {
                this.trajectoryRenderer.transform.localPosition = Vector3.zero;
                this.trajectoryRenderer.gameObject.SetActive(true);
                // Calculate the highest point (max altitude).
                float highestAltitude = GetHighestAltitude(src, dest, gravity, invSpeed);

                Vector3 trajectory = dest - src;
                var distance = trajectory.magnitude;
                // The renderer's unit shape is stretched: y becomes the peak height and z becomes
                // the ground distance, while x is left at 1.
                var scale = new Vector3(
                    1f,
                    highestAltitude,
                    distance);
                this.trajectoryRenderer.transform.localScale = scale;
                // Points the stretched z axis from the start toward the deploy point.
                this.trajectoryRenderer.transform.localRotation = Quaternion.LookRotation(trajectory);

                Debug.Assert(this.trajectoryRenderer.transform.parent == null, " 궤도에 부모가 없다면 로컬 위치조정을 월드위치 조정으로 쓸수있다");
                this.trajectoryRenderer.transform.localPosition = src;
            }
            else
            {
                this.trajectoryRenderer.gameObject.SetActive(false);
            }
        }

        float GetHighestAltitude(Vector3 src, Vector3 dst, float gravity, float invSpeed)
        {
            // They're grounded on y=0 plane.
            float distance = (src - dst).magnitude;
            // Example: distance 10 and speed 5 give invSpeed 0.2, so the flight takes 2 and the
            // peak is at 1.
            float timeToArrive = distance * invSpeed;

            float peakTime = timeToArrive * 0.5f;
            // Highest time on y = g*t'
            float peak_vertical_speed = gravity * peakTime;


            // y' = g * t'
            // y = y_0 + (g * t') t' * (1/2) = y_0 + 0.5f * gr * t'^2
            float altitude = peak_vertical_speed * peakTime * -0.5f;

            return altitude;
        }

        /// <summary>
        /// Set once in Construct; after that, SpellDeployPiece writes its Position every frame.
        /// </summary>
        public DeployPointProxy DeployPoint { get; set; }

        public void SetDeployPointVisible(bool b)
        {
            if (b)
            {
                DeployPoint.Show();
            }
            else
            {
                DeployPoint.Hide();
            }
        }

        public bool DeployPointVisible
        {
            get
            {
                return DeployPoint.Visible;
            }
        }
    }
}
