/*
 * Walks the player through one gear upgrade. Start records the troop deck's level. The check
 * coroutine then tops up the resource to the upgrade cost and polls every 0.1 s of real time until
 * the level is one higher. It then moves to the next popup and starts the injected follow-up
 * guide. Input is limited to gear upgrading between OnEnter and OnExit.
 */
using System.Collections;
using Assets.Game.Decks;
using Assets.Game.Players;
using Assets.Game.UI.Combat;
using UnityEngine;
using Zenject;

namespace Assets.Game.Tutorials
{
    class GuidePopup_GearUpgrade : AbstractTutorialPopup
    {
        private int prevDeckLevel;
        private FixedDeck deck;

        private Guide_GearUpgrade_After guideAfter;

        [Inject]
        public void Construct(Guide_GearUpgrade_After after)
        {
            this.guideAfter = after;
        }

        void Start()
        {
            StandalonePlayer player = StandalonePlayer.Instance;
            deck = player.troopDeck;
            // deck and prevDeckLevel must be set here before BeginCheck starts, since it reads
            // both on its first step.
            prevDeckLevel = deck.CurrentLevel;

            StartCoroutine(BeginCheck());
        }

        IEnumerator BeginCheck()
        {
            int requiredRes = deck.UpgradeCost;
            if (deck.AvailableResource < requiredRes)
            {
                int needed = requiredRes - deck.AvailableResource;
                int roundInt = Mathf.FloorToInt(needed);
                deck.GainResource(roundInt);
            }
            Debug.Assert(deck.AvailableResource >= requiredRes, "food upgrade에 필요한 자원이 없어서 튜토리얼 진행 불가");

            int nextDeckLevel = prevDeckLevel + 1;
            // Realtime waits keep polling even when game time is scaled down or paused.
            while (nextDeckLevel != deck.CurrentLevel)
            {
                yield return new WaitForSecondsRealtime(0.1f);
            }

            MoveNextPopup();
            guideAfter.StartTutorial();
        }

        public override void OnEnter()
        {
            InputStateStack.Instance.PushState();
            CombatInputController.SetEnableAllControllers(false);
            CombatInputController.UpgradeGear.SetEnableStrategy(true);
        }

        public override void OnExit()
        {
            InputStateStack.Instance.PopState();
            CombatInputController.UpgradeGear.SetEnableStrategy(true);
        }
    }
}
