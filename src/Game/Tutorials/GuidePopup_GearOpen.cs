/*
 * Limits combat input to gear upgrading and polls each frame until the troop deck's level rises
 * above 1, then moves to the next popup. OnEnter pushes an input state around that limit, and
 * OnExit pops it.
 */
using System.Collections;
using Assets.Game.Decks;
using Assets.Game.Players;
using Assets.Game.UI.Combat;
using UnityEngine;

namespace Assets.Game.Tutorials
{
    class GuidePopup_GearOpen : AbstractTutorialPopup
    {
        void Start()
        {
            StartCoroutine(BeginCheck());
        }

        IEnumerator BeginCheck()
        {
            StandalonePlayer player = StandalonePlayer.Instance;
            FixedDeck deck = player.troopDeck;
            // A deck already above level 1 ends the wait on the first check, without a frame
            // passing.
            while (deck.CurrentLevel <= 1)
            {
                yield return null;
            }

            MoveNextPopup();

            yield break;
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
