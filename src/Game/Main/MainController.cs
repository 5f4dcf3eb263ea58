/*
 * Drives the combat scene as a small state machine keyed by GameStates. The constructor makes sure
 * a launchable stage is registered, links the players and hooks back to this controller, and
 * builds one state object each for WaitingToStart, Playing and GameFinish. Initialize, Tick and
 * FixedTick are the Zenject entry points, and each one forwards to whichever state settings.State
 * selects. FixedTick advances the global clock first. States queue combat commands through
 * PushCommand, and FlushCommand dispatches them to the world model in queue order. Back and pause
 * presses are also handed to the current state.
 */
using Assets.Game.Arena;
using Assets.Game.Commands;
using Assets.Game.Core;
using Assets.Game.Effects;
using Assets.Game.Entities;
using Assets.Game.Installers.Combat;
using Assets.Game.Installers.Sounds;
using Assets.Game.Players;
using Assets.Game.Sounds;
using Assets.Game.Stages;
using Assets.Game.UI.Combat;
using Assets.Game.UI.Combat.DeployBoards;
using Assets.Game.UI.Combat.Panels;
using Assets.Game.Util;
using Assets.QuaneRio;
using Assets.QuaneRio.Heartbeat;
using Assets.QuaneRio.UI;
using Sphere2D;
using UnityEngine;
using Zenject;

namespace Assets.Game.Main
{
    [System.Serializable]
    public class MainController : IInitializable, ITickable, IFixedTickable, IModalessPanel
    {
        private DiContainer container;

        internal MainControllerHooks hooks;
        internal PhysicsManager phyManager;
        internal StandalonePlayer player;
        internal ComputerPlayer opponentPlayer;
        private SoundEffectAssets ses;
        private SecondTimer timer;
        internal Shelf shelf;

        [SerializeField]
        internal Settings settings;

        /// <summary>
        /// The constructor fills only WaitingToStart, Playing and GameFinish, so settings.State
        /// must hold one of these before CurrentState is read.
        /// </summary>
        private TinyDictionary<GameStates, IMainState> stateTable = new TinyDictionary<GameStates, IMainState>(ObralinUtils.EnumComparer<GameStates>.Instance);

        /// <summary>
        /// Filled by PushCommand and drained by FlushCommand; the Playing state also clears it when
        /// it starts and stops.
        /// </summary>
        private CombatCommandQueue cmdQueue = new CombatCommandQueue();

        private UIManager _uimgr;

        [System.Serializable]
        public class Settings
        {
            public bool useSeed;
            public int RandomSeed;

            /// <summary>
            /// Serves as both the serialized starting state and the live current state; ChangeState
            /// and SetInitialState overwrite it.
            /// </summary>
            public GameStates State;

            /// <summary>
            /// Seconds after GameFinish starts before the win sound and salute, or the lose sound,
            /// are played.
            /// </summary>
            public float finish_delayForWinSalute = 3f;

            /// <summary>
            /// Seconds GameFinish waits before switching the combat UI to the win or lose view;
            /// with the defaults the sound comes at 3 s and the view at 4 s.
            /// </summary>
            public float finish_delayBeforeUIModify = 4f;

            /// <summary>
            /// Seconds into the shelf rise before its build effect starts; the effect starts on the
            /// first frame whose elapsed time exceeds this value.
            /// </summary>
            public float wait_shelfRaiseFogDelay = 0.50f;
        }

        public MainController(
            DiContainer container,
            MainControllerHooks hooks,
            Settings settings,
            PhysicsManager phyManager,
            StandalonePlayer player,
            ComputerPlayer opponentPlayer,
            SoundEffectAssets ses,
            Shelf shelf,
            CombatInstaller.Settings.StageConfig stageConfig)
        {
            // set up stage
            MainController.Instance = this;
            // A stage registered before this constructor runs is kept. Otherwise the configured
            // StageName is tried, and an empty name skips creation.
            if (!LaunchableStageRegistry.IsRegistered())
            {
                var stageName = stageConfig.StageName;
                if (stageName != string.Empty)
                {
                    var stage = LaunchableStage.Create(stageName);
                    LaunchableStageRegistry.Register(stage);
                }
            }
            // Fallback so the states, which read LaunchableStageRegistry.Current, always have a
            // registered stage.
            if (!LaunchableStageRegistry.IsRegistered())
            {
                Debug.Log("Cannot find connect stage, use default valuse, 1-1");
                LaunchableStageRegistry.Register(LaunchableStage.DefaultValue);
            }

            this.container = container;
            this.settings = settings;
            this.phyManager = phyManager;
            this.player = player;
            // The players and hooks receive their back-reference before any state object is built.
            this.player.Main = this;
            this.opponentPlayer = opponentPlayer;
            this.opponentPlayer.Main = this;
            this.ses = ses;
            this.shelf = shelf;

            this.hooks = hooks;
            this.hooks.main = this;

            // The timer has to exist before the states are built, because the MainState_Playing
            // constructor resets it and wraps it in a GamePauser.
            Clock.Global.CreateTimer(out this.timer, false);

            // The state constructors run here. MainState_WaitingToStart, for example, moves the
            // shelf below the ground immediately.
            this.stateTable[GameStates.WaitingToStart] = new MainState_WaitingToStart(this);
            this.stateTable[GameStates.Playing] = new MainState_Playing(this);
            this.stateTable[GameStates.GameFinish] = new MainState_GameFinish(this);
        }

        public DiContainer Container { get { return container; } }
        public SoundEffectAssets SoundEffects { get { return ses; } }
        
        /// <summary>
        /// Set at the very start of the constructor, so it refers to the most recently constructed
        /// controller.
        /// </summary>
        public static MainController Instance { get; private set; }

        public SecondTimer Timer
        {
            get { return this.timer; }
        }

        /// <summary>
        /// Looked up on every access rather than cached, so any write to settings.State changes
        /// which state receives the forwarded calls.
        /// </summary>
        public IMainState CurrentState
        {
            get
            {
                return this.stateTable[this.settings.State];
            }
        }

        public CombatCommandQueue CmdQueue
        {
            get { return this.cmdQueue; }
        }

        private bool _interactable = true;
        public bool Interactable { get { return _interactable; } set { _interactable = value; } }

        public void PushCommand(CombatCommand cmd)
        {
            this.cmdQueue.Push(cmd);
        }

        /// <summary>
        /// Pops commands until the queue reports empty, so a command pushed while another is being
        /// dispatched is also dispatched in the same call.
        /// </summary>
        public void FlushCommand()
        {
            var world = WorldModel.Instance;
            while (!this.cmdQueue.IsEmpty)
            {
                var cmd = this.cmdQueue.Pop();
                cmd.DispatchCommand(world);
            }
        }

        /// <summary>
        /// Starts the configured initial state without stopping anything, and only then registers
        /// this controller with the UI manager.
        /// </summary>
        public void Initialize()   // it may be invoked by DI
        {
            this.SetInitialState(this.settings.State);

            var uimgr = UIManager.Instance;
            uimgr.AddModaless(this, 0);
        }

        public void Tick()
        {
            this.CurrentState.Tick(this);
        }

        /// <summary>
        /// Always targets the WaitingToStart state object, whatever the current state is.
        /// PrepareCombat's own guard turns repeated calls into no-ops.
        /// </summary>
        public void StartCombat()
        {
            var state = this.stateTable[GameStates.WaitingToStart] as MainState_WaitingToStart;
            state.PrepareCombat();
        }

        /// <summary>
        /// Clock.Global advances before the state steps, so timers created from it, Timer included,
        /// are already updated when the state runs.
        /// </summary>
        public void FixedTick()
        {
            float dt = Time.fixedDeltaTime;

            Clock.Global.FixedTick(dt);
            this.CurrentState.FixedTick(this, dt);
        }

        /// <summary>
        /// Stops the old state and then starts the new one. Passing the current state stops it and
        /// starts it again.
        /// </summary>
        public void ChangeState(GameStates nextstate)
        {
            if (this.CurrentState != null) this.CurrentState.Stop(this);
            this.settings.State = nextstate;
            this.CurrentState.Start(this);
        }

        /// <summary>
        /// Starts the given state without calling Stop on whatever was current, so it is only
        /// suitable for the first entry.
        /// </summary>
        public void SetInitialState(GameStates state)
        {
            this.settings.State = state;
            this.CurrentState.Start(this);
        }

        public bool OnBackButtonPressed()
        {
            return this.CurrentState.OnBackButtonPressed();
        }

        public bool OnPauseButtonPressed()
        {
            return this.CurrentState.OnPauseButtonPressed();
        }

        public bool PauseReceivable { get { return true; } }

        public void SetUIManager(UIManager mgr)
        {
            this._uimgr = mgr;
        }
    }
}
