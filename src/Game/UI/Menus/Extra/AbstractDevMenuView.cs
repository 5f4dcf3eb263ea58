using Assets.QuaneRio.UI;

namespace Assets.Game.UI.Menus.Extra
{
    /// <summary>
    /// Base of the developer menu pages. They are modal panels: pushed on the UIManager, shown
    /// while on top and hidden when another page is pushed over them or they are popped; back pops
    /// the page.
    /// </summary>
    public abstract class AbstractDevMenuView : AbstractModalPanel
    {
        public virtual void Initialize(UIManager uimgr)
        {
            SetUIManager(uimgr);
        }

        public override void OnEnter()
        {
            gameObject.SetActive(true);
        }

        public override void OnExit()
        {
            gameObject.SetActive(false);
        }

        public override bool OnBackButtonPressed()
        {
            UIMgr.PopModal();
            return true;
        }
    }
}
