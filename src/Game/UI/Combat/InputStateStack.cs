/*
 * Saves and restores the enabled flags of the four static combat input controllers as a stack, so
 * input can be switched off for a while and later put back exactly as it was. PushState snapshots
 * the current flags and PopState reapplies the most recent snapshot. Calls must be paired, and
 * nested pushes unwind in reverse order. All four static controllers must exist when either method
 * is called.
 */
using System.Collections.Generic;

namespace Assets.Game.UI.Combat
{
    public class InputStateStack
    {
        public static InputStateStack Instance = new InputStateStack();
        private struct State
        {
            public bool deploySpell;
            public bool deployTroop;
            public bool pickTroop;
            public bool upgradeGear;
        }
        private readonly Stack<State> stateStack = new Stack<State>();

        public InputStateStack()
        {
             
        }

        private State GetCurrentState()
        {
            var ret = new State()
            {
                deploySpell = CombatInputController.DeploySpell.StrategyEnabled,
                deployTroop = CombatInputController.DeployTroop.StrategyEnabled,
                pickTroop = CombatInputController.PickTroop.StrategyEnabled,
                upgradeGear = CombatInputController.UpgradeGear.StrategyEnabled
            };
            return ret;
        }
        public void PushState()
        {
            var s = this.GetCurrentState();
            this.stateStack.Push(s);
        }
        public void PopState()
        {
            // Popping an empty stack throws InvalidOperationException from Stack<T>.
            var s = this.stateStack.Pop();
            this.ApplyState(s);
        }

        private void ApplyState(State s)
        {
            CombatInputController.DeploySpell.SetEnableStrategy(s.deploySpell);
            CombatInputController.DeployTroop.SetEnableStrategy(s.deployTroop);
            CombatInputController.PickTroop.SetEnableStrategy(s.pickTroop);
            CombatInputController.UpgradeGear.SetEnableStrategy(s.upgradeGear);
        }
    }
}
