/*
 * Combat guide for the skill-introduction phase that starts once on Combat_ReadyFinish. It waits
 * until the spell in hand slot 0 has a full cooldown and the preceding guide's popups are closed,
 * then pauses briefly, fills the cooldown and runs its own popup chain. On finish it marks
 * progress and, after a delay, activates and starts the injected follow-up guide.
 */
using System.Collections;
using UnityEngine;
using Assets.Game.Core;
using Assets.Game.Decks;
using Assets.Game.Installers.Tutorials;
using Assets.Game.Players;
using Assets.Game.Stages;
using Zenject;
using Assets.Game.Main;
using Assets.QuaneRio.Heartbeat;

namespace Assets.Game.Tutorials
{
    /// <summary>
    /// 스펠 손패 0 대기
    /// </summary>
    public class Guide_CastSpell: AbstractGuide
    {
        #region 설정 값
        
        private Guide_CastSpell_Before prevGuide;
        private Guide_CastSpell_After nextGuide;

        [SerializeField]
        private bool _pauseRequired = true;

        #endregion

        #region 이후 시간

        /// <summary>
        /// 스펠 가이드 완료한 직후의 공백 시간 (초)
        /// </summary>
        public float delayAfterSpellSpawned = 2;

        /// <summary>
        /// 쿨타임이 차서, 스펠해금 아이콘이 눈에 들어오도록하는
        /// 지연 시간 (초)
        /// </summary>
        public float delayForTwinklingTime = 0.6f;

        #endregion

        public override Phase Phase
        {
            get { return PhaseKeys.IntroduceSkill; }
        }

        public override GuideType GuideType
        {
            get { return GuideType.Combat; }
        }

        public override bool PauseRequired
        {
            get { return _pauseRequired; }
        }
        
        [Inject]
        public void Construct(Guide_CastSpell_Before prev, Guide_CastSpell_After next)
        {
            this.prevGuide = prev;
            this.nextGuide = next;
        }
        
        public override void Initialize()
        {
            AttachHandler();
        }

        protected override void OnSystemEvent(SystemEvent evt)
        {
            // Starts at most once: the started flag returns early, and the handler is detached
            // right after starting.
            if (IsTutorialStarted) { return; }

            switch (evt.evt)
            {
                case SystemEventType.Combat_ReadyFinish:
                    StartTutorial();
                    DetachHandler();
                    break;
            }
        }

        protected override IEnumerator BeginTutorial()
        {
            StandalonePlayer player = StandalonePlayer.Instance;
            FixedDeck deck = player.spellDeck;
            CooltimeManager cooltimerMgr = CooltimeManager.Instance;

            #region 사용할 스펠 선택

            EntityCard card;
            player.spellDeck.GetHandCard(0, out card);
            Debug.Assert(EntityTypeExtensions.SpellUnitTypeSet.Contains(card.EntType), "튜토리얼 스펠이 있어야한다");
            EntityType enttype = card.EntType;

            #endregion

            #region 스펠 해금 대기

            SecondCooltimer cooltimer = cooltimerMgr.GetCooltimer(enttype);
            //처음 한번만 대기
            while (cooltimer.NormalizedValue < 1)
            {
                yield return null;
            }
            // Both waits run in order: first a full cooldown, then every popup in the
            // before-guide's chain disabled, so this chain opens only after that one has closed.
            while(!prevGuide.Chain.IsAllPopupsDisabled())
            {
                yield return null;
            }

            #endregion

            #region 해금 시 보여질 시간

            yield return new WaitForSeconds(delayForTwinklingTime);
            cooltimer.Fill();
            
            #endregion

            // Fill runs after the delay, so the cooldown is full by the time progress is marked
            // and the chain opens.
            MarkProgressStart();

            yield return BeginPopupChainTutorial_Combat();
        }

        /// <summary>
        /// Every stage type takes the default branch, so this guide is required on any stage.
        /// </summary>
        protected override bool IsRequired(StageKey key)
        {
            StageType type = key.stype;
            switch (type)
            {
                default:
                    return true;
            }
        }

        protected override void OnTutorialFinish()
        {
            MarkProgressFinish();
            StartCoroutine(BeginNextTutorial());
        }

        /// <summary>
        /// The next guide's GameObject is activated before StartTutorial is called; the delay runs
        /// in scaled time.
        /// </summary>
        private IEnumerator BeginNextTutorial()
        {
            yield return new WaitForSeconds(delayAfterSpellSpawned);
            nextGuide.gameObject.SetActive(true);
            nextGuide.StartTutorial();
        }
    }
}
