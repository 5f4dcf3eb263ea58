/*
 * Developer tutorial panel. Initialize only runs the base setup, and the empty OnExit override
 * means the base exit body does not run.
 */
using Assets.QuaneRio.UI;
using Assets.Game.Tutorials;
using Assets.Game.UI.Popups;
using Assets.Game.UI.Scenes;
using UnityEngine.UI;

namespace Assets.Game.UI.Menus.Extra
{
    class TutorialMenuView : AbstractDevMenuView
    {
        public override void Initialize(UIManager uimgr)
        {
            base.Initialize(uimgr);
        }

        public override void OnExit()
        {
        }
    }
}
