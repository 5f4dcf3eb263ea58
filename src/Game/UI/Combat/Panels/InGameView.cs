/*
 * Base type for combat overlay panels: a modeless panel that CombatUIManager initializes, enters
 * and exits, where the enter and exit steps are coroutines.
 */
using Assets.QuaneRio.UI;
using Assets.Game.UI.Menus;
using System.Collections;

namespace Assets.Game.UI.Combat.Panels
{
    public abstract class InGameView : AbstractModalessPanel, IMenuView<CombatUIManager>
    {
        public abstract IEnumerator BeginEnter(CombatUIManager mgr);
        public abstract IEnumerator BeginExit(CombatUIManager mgr);
        public abstract void Initialize(CombatUIManager mgr);
    }
}
