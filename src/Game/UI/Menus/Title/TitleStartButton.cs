/*
 * Wires the HoverableButton on the same object to the title view. A click calls OnGameStartClicked
 * with the button's transform, and hover enter and exit set the animator's Hover bool. Initialize
 * must run before the animation methods, because that is where the AnimatorBinder is created. When
 * no HoverableButton is found, nothing is wired and the binder stays null.
 */
using UnityEngine;
using Assets.QuaneRio.UI.Buttons;
using Assets.Game.UI;
using Assets.Game.Sounds;
using Assets.QuaneRio.Utils;

namespace Assets.Game.UI.Menus.Title
{
    /// <summary>
    /// UI which starts main title opening.
    /// </summary>
    public class TitleStartButton : Vexe.Runtime.Types.BaseBehaviour
    {
        public HoverableButton Button
        {
            get { return _button; }
        }

        //NOTE - different type between TitleEditButton and TitleBackButton
        private HoverableButton _button;
        public AnimatorBinder AnimatorBinder;

        public void Initialize(TitleMenuView titleView)
        {
            _button = GetComponent<HoverableButton>();
            if (_button != null)
            {
                // Each Initialize call adds another set of handlers, so repeated calls make one
                // click fire the callback more than once.
                _button.onClick += () => { titleView.OnGameStartClicked(_button.transform); };
                
                AnimatorBinder = new AnimatorBinder(_button.GetComponent<Animator>());

                _button.onHoverEnter += this.PlayHoverAnim;
                _button.onHoverExit += this.StopHoverAnim;
            }
        }

        public void PlayHoverAnim()
        {
            AnimatorBinder.SetBool("Hover", true);
        }

        public void StopHoverAnim()
        {
            AnimatorBinder.SetBool("Hover", false);
        }

        public void PlayShowAnim()
        {
            AnimatorBinder.SetTrigger("Show");
        }

        /// <summary>
        /// This func is called after MenuView whole hide anim has ended.
        /// </summary>
        public void PlayHideAnim()
        {
            AnimatorBinder.SetTrigger("Hide");
        }
    }
}
