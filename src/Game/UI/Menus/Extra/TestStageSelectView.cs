/*
 * Stage-launch panel. At initialization, each button under the view, including inactive ones, has
 * its label parsed as a stage name, and clicking it moves into combat on that stage.
 */
using Assets.QuaneRio.UI;
using Assets.Game.Stages;
using Assets.Game.UI.Scenes;
using UnityEngine.UI;

namespace Assets.Game.UI.Menus.Extra
{
    public class TestStageSelectView : AbstractDevMenuView
    {
        public Button[] buttons;

        public override void Initialize(UIManager uimgr)
        {
            base.Initialize(uimgr);

            // Replaces the array set in the inspector with the buttons found in the children.
            buttons = GetComponentsInChildren<Button>(true);

            foreach (var button in buttons)
            {
                var text = button.GetComponentInChildren<Text>(true);
                var name = text.text;
                // The key is fixed once here, so later label edits do not change the target stage.
                var stagekey = StageKey.FromName(name);
                button.onClick.AddListener(() =>
                {
                    var facade = SceneReplacer.Instance.CreateFacade();
                    facade.TransitCombat(stagekey);
                });
            }
        }
    }
}
