/*
 * Stage button whose gear and history hooks do nothing, so the button keeps its current state.
 */
namespace Assets.Game.UI.Menus.StageSelect
{
    using Assets.Game.Players;

    class NormalStageLockButton : AbstractStageButton
    {
        public override void ShowGear (bool star1, bool star2, bool star3)
        {
        }

        protected override void SetPlayHistory (UnlockInfo unlock, HistoryRow history)
        {
        }
    }
}
