/*
 * Polls each frame until the player's troop deck holds at least 30 resource, then runs a combat
 * popup chain with gear-upgrade input switched off. When the chain finishes, it re-enables that
 * input, marks the phase finished, and after delayAfterFoodUpgrade seconds activates and starts
 * Guide_GearUpgrade_After. The polling coroutine is started from Initialize and is the only
 * trigger in this class.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Zenject;

using Assets.QuaneRio.UI.Buttons;
using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.Game.UI.Combat;
using Assets.Game.UI.Menus;
using Assets.Game.UI.Menus.Option;

namespace Assets.Game.Tutorials
{
    public class Guide_GearUpgrade : AbstractGuide
    {
        [SerializeField]
        private bool _pauseRequired = true;
        [SerializeField]
        private float delayAfterFoodUpgrade = 1.0f;

        /// <summary>
        /// Set by Zenject through Construct and used only by BeginNexTutorial.
        /// </summary>
        private Guide_GearUpgrade_After nextGuide;

        public override Phase Phase { get { return PhaseKeys.IntroduceGearUpgrade; } }
        public override GuideType GuideType { get { return GuideType.Combat; } }
        public override bool PauseRequired { get { return this._pauseRequired; } }

        [Inject]
        public void Construct(Guide_GearUpgrade_After next)
        {
            nextGuide = next;
        }

        // Use this for initialization
        public override void Initialize ()
        {
            StartCoroutine(BeginCheck());
        }
        
        /// <summary>
        /// Example: with CurrentResource at 25 the loop yields one frame and checks again. At 30 or
        /// more it exits and StartTutorial runs once.
        /// </summary>
        private IEnumerator BeginCheck()
        {
            StandalonePlayer player = StandalonePlayer.Instance;
            var deck = player.troopDeck;
            while (deck.CurrentResource < 30) 
            {
                yield return null;
            }

            StartTutorial();
        }

        protected override IEnumerator BeginTutorial()
        {
            // Upgrade input stays off while the popups run. OnTutorialFinish is the only place in
            // this class that turns it back on.
            CombatInputController.UpgradeGear.SetEnableStrategy(false);
            yield return BeginPopupChainTutorial_Combat();
        }

        protected override bool IsRequired(StageKey key)
        {
            return true;
        }
        
        protected override void OnTutorialFinish() 
        {
            CombatInputController.UpgradeGear.SetEnableStrategy(true);
            MarkProgressFinish();

            StartCoroutine(BeginNexTutorial());
        }

        private IEnumerator BeginNexTutorial()
        {
            yield return new WaitForSeconds(delayAfterFoodUpgrade);

            // The next guide's GameObject is activated before StartTutorial is called, so it can
            // run even if it was left inactive in the scene.
            nextGuide.gameObject.SetActive(true);
            nextGuide.StartTutorial();
        }
    }
}
