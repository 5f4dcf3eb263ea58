/*
 * Stage button that labels itself with its world stage number, stays clickable and shows one gear
 * per met star condition.
 */
namespace Assets.Game.UI.Menus.StageSelect
{
    using Assets.Game.Players;

    public class NormalStageButton : AbstractStageButton
    {
        public override void ShowGear (bool star1, bool star2, bool star3)
        {
            // gears needs at least three entries; index i matches star i+1.
            this.gears[0].gameObject.SetActive(star1);
            this.gears[1].gameObject.SetActive(star2);
            this.gears[2].gameObject.SetActive(star3);
        }

        protected override void SetPlayHistory (UnlockInfo unlock, HistoryRow history)
        {
            int stageNum = base.Key.WorldStageNumber;
            this.nameText.text = stageNum.ToString();

            this.button.interactable = true;

            this.ShowGear(history.Star1_Condition, history.Star2_Condition, history.Star3_Condition);
        }
    }
}
