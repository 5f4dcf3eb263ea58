/*
 * Base for modal panels: subclasses supply OnEnter and OnExit, while the pause button handler and
 * PauseReceivable both answer false for every modal panel.
 */
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.QuaneRio.UI
{
    public abstract class AbstractModalPanel: AbstractBasePanel, IModalPanel
    {
        #region IModalPanel

        public abstract void OnEnter();
        public abstract void OnExit();

        #endregion

        #region IBasePanel

        public override bool OnPauseButtonPressed()
        {
            return false;
        }

        public override bool PauseReceivable
        {
            get
            {
                return false;
            }
        }

        #endregion
    }
}
