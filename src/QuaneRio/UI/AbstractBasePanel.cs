/*
 * Base for UI panels that a UIManager drives: the manager hands itself in through SetUIManager,
 * subclasses reach it through UIMgr, and subclasses supply the back and pause handlers.
 * Interactable forwards to an InteractableAccessor that is built for this panel's GameObject on
 * first use.
 */
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.QuaneRio.UI
{
    public abstract class AbstractBasePanel: BaseBehaviour, IBasePanel
    {
        /// <summary>
        /// Null until SetUIManager has been called.
        /// </summary>
        protected UIManager UIMgr
        {
            get { return uimgr; }
        }

        public void SetUIManager(UIManager mgr)
        {
            uimgr = mgr;
        }

        private UIManager uimgr;

        #region IBasePanel

        public abstract bool OnBackButtonPressed();
        public abstract bool OnPauseButtonPressed();
        public abstract bool PauseReceivable{get;}

        InteractableAccessor _interactableAccessor;
        InteractableAccessor InteractableAccessor
        {
            get
            {
                if (_interactableAccessor == null)
                {
                    _interactableAccessor = new InteractableAccessor(gameObject);
                }
                return _interactableAccessor;
            }
        }

        public bool Interactable
        {
            set{this.InteractableAccessor.Interactable = value;}
            get{return this.InteractableAccessor.Interactable;}
        }

        #endregion
    }
}
