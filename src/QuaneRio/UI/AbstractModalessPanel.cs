/*
 * Base for modeless panels that fixes the pause button handler and PauseReceivable to false,
 * leaving only the back button handler to subclasses.
 */
using Vexe.Runtime.Types;
using Zenject;


namespace Assets.QuaneRio.UI
{
    public abstract class AbstractModalessPanel: AbstractBasePanel, IModalessPanel
    {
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
