/*
 * Handles a spell piece while the player drags it over the arena. Each frame, once the world model
 * and guide exist, the piece moves according to the combat phase and selection. While selected and
 * over the spell area, it glides to a floating point above the floor hit and places the guide's
 * deploy point under itself. Otherwise it follows the crane, or returns to its saved position when
 * not selected. Selecting also makes the crane rotatable and can turn on the ball's sound. While
 * the game is paused, the ball's particles are advanced by hand.
 */
using Assets.QuaneRio.Extensions;
using Assets.QuaneRio.Heartbeat;
using Assets.QuaneRio.Utils;
using Assets.Game.Arena;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Spells;
using Assets.Game.UI.Cursors;
using System.Collections;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;
using Assets.Game.Players;
using Assets.Game.Installers;
using Assets.Game.Effects;

namespace Assets.Game.UI.Combat.Pieces
{
    public class SpellDeployPiece : AbstractDeployPiece,
        IGamePauserEventListner
    {
        ICraneRaycast raycast;

        PrefabHolder ballPrefabHolder;
        public GameObject ball;
        ParticleSystem ballParticle;
        AudioSource ballAudio;

        bool selected;
        /// <summary>
        /// Found through SpellPieceFacade on every access, using this piece's type.
        /// </summary>
        public SpellWaitingPiece WaitingPiece { get { return SpellPieceFacade.Find(Type).WaitingPiece; } }
        CommonSettings commonSettings;
        SpellDeployGuide guide;
        ISpellParameter param;
        ActorColorType _hoverType;

        public void PlayBallAudio()
        {
            if (ballAudio != null)
            {
                ballAudio.enabled = true;
            }
        }

        public bool Selected
        {
            get
            {
                return this.selected;
            }
            set
            {
                // Selecting backs up the crane's rotatable flag and forces it on; deselecting
                // restores the backed-up value.
                this.selected = value;

                var crane = CraneDevice.Instance;
                if (selected)
                {
                    crane.BackupRotatable();
                    crane.Rotatable = true;
                }
                else
                {
                    crane.RestoreRotatable();
                }

                if (!selected)
                {
                    guide.SetDeployInformationVisible(false);
                    crane.Guide.SetAsIdle();
                }

                // Only the two named spells turn their ball sound on when selected; deselecting
                // turns the sound off for every spell.
                bool plays = false;
                if (NameEntityTypeTable.Instance.Spell_Fireball == this.Type)
                {
                    plays = true;
                }
                if (NameEntityTypeTable.Instance.Spell_Lightning == this.Type)
                {
                    plays = true;
                }

                if (ballAudio != null)
                {
                    if (selected)
                    {
                        if (plays)
                        {
                            ballAudio.enabled = true;
                        }
                    }
                    else
                    {
                        ballAudio.enabled = false;
                    }
                }
            }
        }

        public bool DeployPointVisible { get { return guide.DeployPointVisible; } }

        public float SpellRadius
        {
            get
            {
                return param.DisplayRadius;
            }
        }

        public ISpellParameter SpellParam { get { return param; } }
        public ActorColorType HoverType { get { return this._hoverType; } }

        [Inject]
        public void Construct(CommonSettings commonsettings, StandalonePlayer player)
        {
            this.commonSettings = commonsettings;

            this.guide = transform.MustGetComponent<SpellDeployGuide>();
            this.ballPrefabHolder = transform.SafeGetComponent<PrefabHolder>();
            // The ball is optional; without a prefab, ball, its particle and its audio all stay
            // null, and the pause simulation does nothing.
            if (this.ballPrefabHolder.prefab != null)
            {
                this.ball = GameObject.Instantiate(this.ballPrefabHolder.prefab);
                this.ball.SetParent(this.transform);
                this.ball.transform.localPosition = Vector3.zero;
                if (ballParticle == null)
                {
                    ballParticle = ball.GetComponent<ParticleSystem>();
                }
                // Looks for the particle system on the ball itself first, then in its children.
                if (ballParticle == null)
                {
                    ballParticle = ball.GetComponentInChildren<ParticleSystem>();
                }
                ballAudio = ball.GetComponent<AudioSource>();
                if (ballAudio != null)
                {
                    // Starts silent; Selected or PlayBallAudio turns the sound on later.
                    ballAudio.enabled = false;
                }
            }
            param = SpellParameterHelper.CreateParameter(Type, 1);

            var spellentry = EntityDataTable.Instance.GetSpell(Type);
            var wrapper = new SpellEntryWrapper(spellentry);
            _hoverType = wrapper.hoverType;
        }

        void Start()
        {
            this.raycast = SharedCraneRaycast.Instance;
            Debug.Assert(this.raycast != null, "cannot find crane raycast");

            var groupalpha = SpawnRegionGroup.Find(Team.Alpha);
            var spellregionpref = groupalpha.GetAnyRegion(SpawnRegionCategory.SpellArea);
            var spellregion = spellregionpref.GetComponent<SpawnRegion>();
            // Vertices come from any spell area region of team Alpha.
            areaVertices = spellregion.Vertices;
        }

        void OnDestroy()
        {
        }

        void OnEnable()
        {
            // The tick loop waits inside itself until the world model and guide exist, so it is
            // safe to start it before they do.
            this.tickCoroutine = StartCoroutine(BeginTick());

            var pauser  = QuaneRio.Heartbeat.GamePauser.Instance;
            if (pauser != null)
            {
                pauser.OnPause += OnPauseCallback;
                pauser.OnResume += OnResumeCallback;
            }
        }

        void OnDisable()
        {
            // This also stops any ball simulation started by a pause.
            StopAllCoroutines();

            var pauser  = QuaneRio.Heartbeat.GamePauser.Instance;
            if (pauser != null)
            {
                pauser.OnPause -= OnPauseCallback;
                pauser.OnResume -= OnResumeCallback;
            }
        }

        public bool IsReady { get { return this.Strategy.IsReady; } }
        public bool Draggable { get { return this.Strategy.Draggable; } }


        Vector2[] areaVertices;

        void OnCooltimeReady()
        {
            this.gameObject.SetActive(true);
        }

        Coroutine ballSimulationCoroutine;
        IEnumerator BeginBallSimulationTick()
        {
            if (ball == null)
            {
                yield break;
            }

            while (true)
            {
                // Advances the particles by real, unscaled time, with children and without
                // restarting, so the ball keeps moving while scaled time is paused.
                this.ballParticle.Simulate(Time.unscaledDeltaTime, true, false);
                yield return null;
            }
        }

        Coroutine tickCoroutine;
        IEnumerator BeginTick()
        {
            while (true)
            {
                if (CheckCoroutineCondition()) { break; }
                yield return null;
            }

            while (true)
            {
                Tick();
                yield return null;
            }
        }

        bool CheckCoroutineCondition()
        {
            var model = WorldModel.Instance;
            if (model == null)
            {
                return false;
            }
            if (this.guide == null)
            {
                return false;
            }
            return true;
        }

        void Tick()
        {
            var model = WorldModel.Instance;
            if (model.CombatPhase == CombatPhase.Running)
            {
                Tick_CombatRunning();
            }
            else
            {
                Tick_CombatNotRunning();
            }
        }

        void Tick_CombatNotRunning()
        {
            UpdateDeployPointWhenNotSelected();
        }

        void Tick_CombatRunning()
        {
            // Cleared every frame, so it is true only while a selected piece is over the spell
            // area.
            this.InSpawnRegion = false;

            if (this.Selected)
            {
                UpdateDeployPointWhenSelected();
            }
            else
            {
                UpdateDeployPointWhenNotSelected();
            }
        }

        /// <summary>
        /// The floating height is scaled with the scene; for example, a world scale of 2 and a
        /// layer height of 0.5 give 1.
        /// </summary>
        float WorldScaleFloatingHeight { get { return SceneScale.WorldScale * commonSettings.uiLayerHeight; } }

        void UpdateDeployPointWhenSelected()
        {
            Vector3 floorPosition;
            // If no floor is hit, or the hit is outside the spell area, the markers are hidden and
            // the piece chases the crane.
            if (!raycast.FindCraneFloor(out floorPosition))
            {
                guide.SetDeployInformationVisible(false);

                SetTransformAsFollowCursorModel();

                return;
            }

            this.InSpawnRegion = IsSpwanRegion(SpawnRegionCategory.SpellArea);
            if (!this.InSpawnRegion)
            {
                guide.SetDeployInformationVisible(false);

                SetTransformAsFollowCursorModel();
                return;
            }

            var targetPos = new Vector3(floorPosition.x, WorldScaleFloatingHeight, floorPosition.z);
            this.targetPos = targetPos;
            SetTransformExponentially();


            var localoffset = commonSettings.ZFightingFloorOffset;
            // Uses the piece's smoothed position, not the raw floor hit, so the marker moves
            // together with the piece. The y value is a small offset above the floor.
            var deploypos = new Vector3(transform.position.x, localoffset, transform.position.z);
            guide.DeployPoint.Position = deploypos;
            guide.SetDeployInformationVisible(true);

            var proxy = guide.DeployPoint;
            proxy.SetRotationAsIdentity();
        }

        /// <summary>
        /// Treats initialPos as local to the topmost ancestor, converts it to world space, and
        /// lifts it to the floating height.
        /// </summary>
        void SetTransformAsDefaultPick()
        {
            var parent = transform;
            while (parent.parent != null)
            {
                parent = parent.parent;
            }
            var worldpos = parent.TransformPoint(initialPos);
            var upper = worldpos;
            upper.y = WorldScaleFloatingHeight;
            this.transform.position = upper;
        }

        void UpdateDeployPointWhenNotSelected()
        {
            // 맨 처음 작동 패널 가운에서 작동하도록하자
            RestoreTransform();

            guide.SetDeployPointVisible(false);
        }

        void SetTransformAsFollowCursorModel()
        {
            guide.SetDeployPointVisible(false);

            var craneParent = Assets.Game.UI.Cursors.CraneDevice.Instance;
            targetPos = craneParent.transform.position;
            SetTransformExponentially();
        }

        Vector3 targetPos;
        void SetTransformExponentially()
        {
            var deltatime = TimeExtensions.NotZeroDeltaTime;
            // Frame-rate independent easing: after one second in total, 0.1% of the gap is left.
            // At 60 fps, exp ≈ 0.891, so each frame closes about 11% of the gap.
            var exp = Mathf.Pow(0.001f, deltatime);
            transform.position = (transform.position * exp) + (targetPos * (1f - exp));
        }

        public void OnPauseCallback()
        {
            // Starts a new simulation loop on every pause event.
            ballSimulationCoroutine = StartCoroutine(BeginBallSimulationTick());
        }
        public void OnResumeCallback()
        {
            // Stops the hand simulation and lets the particle system play on its own again. The
            // coroutine field keeps its old value.
            if (ballSimulationCoroutine != null)
            {
                StopCoroutine(ballSimulationCoroutine);
                if (ballParticle != null)
                {
                    ballParticle.Play();
                }
            }
        }
    }
}
