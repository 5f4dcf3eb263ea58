/*
 * Input strategy that claims no pointer or drag input; its enabled state is the troop deck's
 * ManualUpgradable flag.
 */
using UnityEngine;
using Assets.Game.Players;
using Assets.Game.UI.Cursors;

namespace Assets.Game.UI.Combat
{
    class CombatInputStrategy_UpgradeGear : AbstractCombatInputStrategy
    {
        public override bool StrategyEnabled
        {
            // Reads the deck flag instead of a local field, so the deck holds this state.
            get
            {
                Debug.Assert(StandalonePlayer.Instance != null);
                return StandalonePlayer.Instance.troopDeck.ManualUpgradable;
            }
            // Sets the upgrade button's interactability to match before writing the deck flag.
            set
            {
                var but = ResourceGainUpgradeButton.Instance;
                but.Interactable = value;

                Debug.Assert(StandalonePlayer.Instance != null);
                StandalonePlayer.Instance.troopDeck.ManualUpgradable = value;   
            }
        }

        public override void Cancel()
        { }

        public override bool OnClick(PointingDevice pointing, CraneDevice crane)
        {
            return false; // 31.08 UI 버튼이 클릭을 막는다 가정.
        }

        public override bool OnDragFinish(PointingDevice pointing, CraneDevice crane)
        {
            return false;
        }

        public override bool OnDragMove(PointingDevice pointing, CraneDevice crane)
        {
            return false;
        }

        public override bool OnDragStart(PointingDevice pointing, CraneDevice crane)
        {
            return false;
        }
    }
}
