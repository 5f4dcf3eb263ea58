/*
 * Combat guide in the skill-introduction phase that starts once on Combat_ReadyFinish. It waits
 * until the cooldown of the slot 0 spell reaches triggerRatio, marks the troop-deploy follow-up
 * guide's chain done, and runs its own popup chain. Guide_CastSpell waits for this chain's popups
 * to close before opening its own.
 */
using System.Collections;
using Assets.QuaneRio.Heartbeat;
using Assets.Game.Decks;
using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.Stages;
using UnityEngine;
using Zenject;
using Assets.Game.Core;

namespace Assets.Game.Tutorials
{
    public class Guide_CastSpell_Before: AbstractGuide
    {
        [SerializeField]
        private bool _pauseRequired;

        public override GuideType GuideType
        {
            get { return GuideType.Combat; }
        }

        public override Phase Phase
        {
            get { return PhaseKeys.IntroduceSkill; }
        }

        public override bool PauseRequired
        {
            get { return _pauseRequired; }
        }

        public override void Initialize()
        {
            AttachHandler();
        }

        /// <summary>
        /// Injected so its popup chain can be marked done when this guide takes over.
        /// </summary>
        private Guide_TroopDeploy_After troopDeploy_after;
    
        [Inject]
        public void Construct(Guide_TroopDeploy_After troopDeploy_after)
        {
            this.troopDeploy_after = troopDeploy_after;
        }
        
        protected override void OnSystemEvent(SystemEvent evt)
        {
            if (IsTutorialStarted) { return; }

            switch (evt.evt)
            {
                case SystemEventType.Combat_ReadyFinish:
                    StartTutorial();
                    DetachHandler();
                    break;
            }
        }

        /// <summary>
        /// Compared against the cooldown's NormalizedValue, which the sibling guide treats as full
        /// at 1; the default 0.7 starts this guide before the spell is fully charged.
        /// </summary>
        public float triggerRatio = 0.7f;

        protected override IEnumerator BeginTutorial()
        {
            StandalonePlayer player = StandalonePlayer.Instance;
            FixedDeck deck = player.spellDeck;
            CooltimeManager cooltimerMgr = CooltimeManager.Instance;

            EntityCard card;
            player.spellDeck.GetHandCard(0, out card);
            Debug.Assert(EntityTypeExtensions.SpellUnitTypeSet.Contains(card.EntType), "튜토리얼 스펠이 있어야한다");
            EntityType enttype = card.EntType;
            SecondCooltimer cooltimer = cooltimerMgr.GetCooltimer(enttype);
            while (cooltimer.NormalizedValue < triggerRatio)
            {
                yield return null;
            }
            // The other chain is marked done first, and one frame passes before this chain's
            // popups open.
            troopDeploy_after.Chain.Done = true;
            yield return null;

            yield return BeginPopupChainTutorial_Combat();
        }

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

        }
    }
}
