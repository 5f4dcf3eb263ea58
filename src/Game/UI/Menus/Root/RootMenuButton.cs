/*
 * Drives one button of the root menu. Initialize must be called before anything else. It finds the
 * HoverableButton, ties hover enter and exit to the Hover animator flag, and forwards clicks to
 * RootMenuView.OnButtonClicked with this button's type. It also creates the AnimatorBinder that
 * every animation method uses. Show, Hide, Select and Deselect are triggers, while Hover is a
 * bool.
 */
using UnityEngine;
using Vexe.Runtime.Types;
using Assets.QuaneRio.UI.Buttons;
using Assets.QuaneRio.Utils;

namespace Assets.Game.UI.Menus.Root
{
    /// <summary>
    /// Exposes the EnumExtensions helpers for RootMenuButtonType under its own name.
    /// </summary>
    public class RootMenuButtonTypeExtensions : Assets.QuaneRio.EnumExtensions<RootMenuButtonType>
    {

    }

    public class RootMenuButton : BaseBehaviour
    {
        /// <summary>
        /// Set in the inspector; this is the value passed to RootMenuView.OnButtonClicked on a
        /// click.
        /// </summary>
        [SerializeField]
        RootMenuButtonType _buttonType = RootMenuButtonType.Manage;

        HoverableButton _button;
        Animator _animator;
        public AnimatorBinder AnimatorBinder;

        Canvas _canvas;

        public HoverableButton Button { get { return _button; } }
        public Canvas Canvas { get { return _canvas; } }
        public RootMenuButtonType ButtonType
        {
            get
            {
                return _buttonType;
            }
        }

        public void Initialize(MenuManager mgr, RootMenuView view)
        {
            _button = GetComponent<HoverableButton>();
            _button.onHoverEnter += PlayHoverAnim;
            _button.onHoverExit += StopHoverAnim;
            Button.onClick += delegate ()
            {
                OnClick(mgr, view);
            };

            _animator = GetComponentInChildren<Animator>();
            AnimatorBinder = new AnimatorBinder(_animator);

            _canvas = GetComponentInChildren<Canvas>(true);
        }

        /// <summary>
        /// Clears all four triggers and the Hover flag, but only when the binder reports that
        /// commands can run; otherwise it does nothing.
        /// </summary>
        public void ResetAnimatorParams()
        {
            if(AnimatorBinder.CommandExecutable)
            {
                AnimatorBinder.ResetTrigger("Select");
                AnimatorBinder.ResetTrigger("Deselect");
                AnimatorBinder.ResetTrigger("Show");
                AnimatorBinder.ResetTrigger("Hide");
                AnimatorBinder.SetBool("Hover", false);
            }
        }

        private void OnClick(MenuManager mgr, RootMenuView view)
        {
            view.OnButtonClicked(ButtonType);
        }

        public void PlayHideAnim()
        {
            AnimatorBinder.SetTrigger("Hide");
        }
        
        public void PlayShowAnim()
        {
            AnimatorBinder.SetTrigger("Show");
        }

        public void PlayHoverAnim()
        {
            AnimatorBinder.SetBool("Hover", true);
        }

        public void StopHoverAnim()
        {
            AnimatorBinder.SetBool("Hover", false);
        }

        public void PlaySelectAnim()
        {
            AnimatorBinder.SetTrigger("Select");
        }

        /// <summary>
        /// Stopping the selection fires its own trigger, Deselect, rather than resetting Select.
        /// </summary>
        public void StopSelectAnim()
        {
            AnimatorBinder.SetTrigger("Deselect");
        }
    }
}
