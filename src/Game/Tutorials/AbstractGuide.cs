/*
 * Base for tutorial guides placed in a scene. Each guide decides in Awake and Start, through the
 * subclass's IsRequired, whether its phase is still needed, and deactivates its GameObject if not.
 * Starting a guide runs the subclass's BeginTutorial once as a coroutine. The popup-chain helpers
 * lock the device back and pause buttons (in combat, they also pause the game when PauseRequired),
 * start the TutorialPopupChain and poll until it reports Done. They then record the phase if
 * allowed, restore input and call OnTutorialFinish. Progress marks are forwarded to Flow, which
 * must be assigned before they are used.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.QuaneRio.UI;
using Assets.QuaneRio.UI.Devices;
using Assets.Game.Main;
using Assets.Game.Stages;
using TMPro;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;
using Assets.QuaneRio.Heartbeat;
using UnityEngine.UI;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Assets.Game.Players;

namespace Assets.Game.Tutorials
{
    /// <summary>
    /// Phase와는 달리 Guide는 게임이 시작될때 마다 한번씩 만들어진다(Combat씬 에 지역 객체로 놓여있다)
    /// </summary>
    public abstract class AbstractGuide : BaseBehaviour
    {
        TutorialFlow_Base _flow;
        public TutorialFlow_Base Flow { get { return _flow; } set { _flow = value; } }

        public void MarkProgressStep()
        {
            Flow.ProgressStep(this.Phase);
        }

        public void MarkProgressStart()
        {
            Flow.SetPhaseAsStart(this.Phase);
        }

        public void MarkProgressFinish()
        {
            Flow.SetPhaseAsFinish(this.Phase);
        }

        public TutorialPopupChain Chain { get { return chain; } }

        public abstract Phase Phase { get; }
        public abstract GuideType GuideType { get; }
        public abstract bool PauseRequired { get; }

        [SerializeField] TutorialPopupChain chain;

        /// <summary>
        /// A combat guide checks the current stage first and stops here if disabled, so its chain
        /// is not wired. A main-menu guide always continues because its check returns false. The
        /// chain falls back to one on the same GameObject and is given this guide as its parent.
        /// </summary>
        void Awake()
        {
            switch(this.GuideType)
            {
                case GuideType.Combat:
                    if (DisableIfNotRequiredCombatGuide())
                    {
                        return;
                    }
                    break;
                case GuideType.MainMenu:
                    if (DisableIfNotRequiredMainMenuGuide())
                    {
                        return;
                    }
                    break;
                default:
                    Debug.Assert(false, "do not reach");
                    break;
            }
            
            if (chain == null)
            {
                chain = base.GetComponent<TutorialPopupChain>();
            }
            this.chain.ParentGuide = this;
            Debug.Assert(chain != null);
        }

        /// <summary>
        /// IsRequired is asked again here. Main-menu guides pass a default StageKey since they are
        /// not tied to a stage. A required guide runs Initialize; otherwise its GameObject is
        /// deactivated.
        /// </summary>
        void Start()
        {
            if(this.GuideType == GuideType.Combat)
            {
                var key = LaunchableStageRegistry.Current.StageKey;
                if (IsRequired( key ))
                {
                    Initialize();
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
            else
            {
                if (IsRequired(new StageKey()))
                {
                    Initialize();
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }

        public abstract void Initialize();

        public virtual void OnMoveNextPopup( AbstractTutorialPopup nextPopup )
        {
        }


        /// <summary>
        /// Combat씬에서 사용될 튜토리얼 가이드가 로드되었을때 스테이지 키를 검사하고 튜토리얼 활성화여부를 결정한다.
        /// </summary>
        bool DisableIfNotRequiredCombatGuide()
        {
            var key = LaunchableStageRegistry.Current.StageKey;
            if (IsRequired( key ) == false)
            {
                gameObject.SetActive( false );
                return true;
            }

            // Returning false lets Awake go on to wire the chain.
            gameObject.SetActive( true );
            return false;
        }

        /// <summary>
        /// Main씬에서 사용될 튜토리얼 가이드가 로드되었을때 스테이지 키를 검사하고 튜토리얼 활성화여부를 결정한다.
        /// </summary>
        bool DisableIfNotRequiredMainMenuGuide()
        {
            return false;
        }

        protected abstract bool IsRequired( StageKey key );

        protected abstract IEnumerator BeginTutorial();
        protected abstract void OnTutorialFinish();

        /// <summary>
        /// Polls Chain.Done every 0.1 seconds of real time, which Time.timeScale does not affect.
        /// The phase is written only when it is marked writable and the config allows phase writes.
        /// </summary>
        public IEnumerator WaitUntilChainFinish()
        {
            // 현재까지 진행된 페이즈를 매니저에 적용시키기 때문에, 그 구간을 체크해야 합니다.
            while ( Chain.Done == false)
            {
                yield return new WaitForSecondsRealtime( 0.1f );
            }

            var db = TutorialDatabase.Instance.Model;
            var config = TutorialConfig.Instance;
            var phase = this.Phase;
            if (phase.writable && config.WritePhase)
            {
                db.AddPhase(phase);
            }
        }

        

        /// <summary>
        /// Pairs with EnableAllInput. Pausing and resuming both depend on the same two conditions,
        /// a GamePauser existing and PauseRequired, so they skip together.
        /// </summary>
        private void DisableAllInput()
        {
            DeviceBackButton.Instance.ClickEnabled = false;
            DevicePauseButton.Instance.ClickEnabled = false;

            if (GamePauser.Instance != null && PauseRequired)
            {
                GamePauser.Instance.Pause();
            }
        }

        private void EnableAllInput()
        {
            DeviceBackButton.Instance.ClickEnabled = true;
            DevicePauseButton.Instance.ClickEnabled = true;

            if (GamePauser.Instance != null && PauseRequired)
            {
                GamePauser.Instance.Resume();
            }
        }

        /// <summary>
        /// 팝업 체인 전체가 끝날때까지 대기한다.
        /// </summary>
        protected IEnumerator BeginPopupChainTutorial_Menu()
        {
            // The menu version only blocks the back and pause buttons and never pauses the game.
            // One frame is yielded after StartChain before polling begins.
            DeviceBackButton.Instance.ClickEnabled = false;
            DevicePauseButton.Instance.ClickEnabled = false;
            
            Chain.StartChain( this.Flow, this );
            yield return null;
            yield return WaitUntilChainFinish();

            DeviceBackButton.Instance.ClickEnabled = true;
            DevicePauseButton.Instance.ClickEnabled = true;

            OnTutorialFinish();
            yield return null;
        }

        /// <summary>
        /// 팝업 체인 전체가 끝날때까지 대기한다.
        /// </summary>
        protected IEnumerator BeginPopupChainTutorial_Combat()
        {
            // Unlike the menu version, this may also pause the game through DisableAllInput. Input
            // is restored before OnTutorialFinish runs.
            DisableAllInput();

            Chain.StartChain( this.Flow, this );
            yield return null;
            yield return WaitUntilChainFinish();

            EnableAllInput();

            OnTutorialFinish();
            yield return null;
        }

        bool tutorialStarted;
        protected bool IsTutorialStarted { get { return tutorialStarted; } }

        [Show]
        public void StartTutorial()
        {
            // tutorialStarted keeps BeginTutorial from starting twice; the editor-only
            // StartTutorial_Force ignores and never sets this flag.
            if (tutorialStarted) { return; }

            this.StartCoroutine( BeginTutorial() );
            tutorialStarted = true;
        }

        /// <summary>
        /// Calls to this are compiled away outside the editor by the Conditional attribute. It
        /// reactivates the object first so that the coroutine can start.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        [Show]
        void StartTutorial_Force()
        {
            if (gameObject.activeSelf == false)
            {
                gameObject.SetActive( true );
            }

            this.StartCoroutine( BeginTutorial() );
        }

        /// <summary>
        /// Each AttachHandler needs a matching DetachHandler, since the dispatcher's event keeps
        /// calling this guide's OnSystemEvent until the handler is removed.
        /// </summary>
        protected void AttachHandler()
        {
            var dispatcher = SystemEventDispatcher.Instance;
            dispatcher.OnSystemEvent += OnSystemEvent;
        }

        protected void DetachHandler()
        {
            var dispatcher = SystemEventDispatcher.Instance;
            dispatcher.OnSystemEvent -= OnSystemEvent;
        }

        protected virtual void OnSystemEvent( SystemEvent evt )
        {
        }

        /// <summary>
        /// A guide is required only if its phase is not yet complete in the tutorial database and
        /// the stage number equals lockstage; the world number is not checked. For example, with
        /// lockstage 3, stage 3 with the phase incomplete gives true, and any other stage gives
        /// false.
        /// </summary>
        public static bool IsRequiredWithPhaseCheck( StageKey key, Phase phase, int lockstage )
        {
            var db = TutorialDatabase.Instance.Model;
            bool isPhaseComplete = db.IsPhaseComplete( phase );
            if(isPhaseComplete)
            {
                return false;
            }

            if (key.StageNum == lockstage )
            {
                return true;
            }
            return false;
        }
    }
}
