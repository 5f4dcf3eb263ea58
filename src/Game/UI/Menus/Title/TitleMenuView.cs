/*
 * Shows the title screen. Entering records the logo's scale, adds the view as a modeless UI and
 * starts an intro coroutine. The intro hides the logo and start button, waits for the menu
 * background's animator transition, then shows both. While the component is enabled, a per-frame
 * tick watches the device submit button. A press during the intro stops the coroutine and jumps to
 * the finished state, which also tells the background to skip. Exiting removes the modeless entry,
 * plays the logo's Hide trigger and waits for it, and the start button's click moves the menu to
 * Root.
 */
using UnityEngine;
using Assets.QuaneRio.UI;
using Assets.QuaneRio.UI.Devices;
using System.Collections;
using Assets.QuaneRio.Utils;
using Assets.Game.UI.Backgrounds;
using Assets.Game.Sounds;

namespace Assets.Game.UI.Menus.Title
{
    public class TitleMenuView : AbstractMenuView
    {
        [SerializeField]
        private TitleStartButton gameStartButton;
        [Header("Anim - Show Title")]
        [SerializeField]
        // Light and logo
        private GameObject logo;
        private Vector3 defaultLogoScale;

        private AnimatorBinder logoAnim;
        private AnimatorBinder buttonAnim;

        private Coroutine titleCoroutine;
        /// <summary>
        /// Non-null only while the intro coroutine is running; Tick uses it to decide whether a
        /// submit press should skip the intro.
        /// </summary>
        private Coroutine tickCoroutine;  // tick for just start button

        #region MonoBehaviour 
        [Zenject.Inject]
        public void Construct(UIClipAssets clips)
        {
        }
        void OnEnable()
        {
            tickCoroutine = StartCoroutine(BeginTick());
        }
        void OnDisable()
        {
            StopCoroutine(tickCoroutine);
        }
        IEnumerator BeginTick()
        {
            while (true)
            {
                Tick();
                yield return null;
            }
        }
        void Tick()
        {
            var waiter = DeviceSubmitButton.Instance;
            if (waiter.IsDown() && titleCoroutine != null)
            {
                // skip transition animation.
                StopOpeningAnim();
            }
        }
        #endregion

        #region override : MenuViewBase
        public override void Initialize(UIManager uimgr, MenuManager mgr)
        {
            base.Initialize(uimgr, mgr);

            if(gameStartButton != null)
            {
                gameStartButton.Initialize(this);
            }
            if(logo != null)
            {
                logoAnim = new AnimatorBinder(logo.GetComponent<Animator>());
            }
        }
        public override IEnumerator BeginEnter(MenuManager mgr)
        {
            //// register before anim
            RegisterActiveObject(this.transform);
            // Captured here because SetLogoVisible resets the logo to this scale, and the intro
            // that calls it only starts after this line.
            defaultLogoScale = this.logo.transform.localScale;

            UIMgr.AddModaless(this, mgr.StackCount);

            StartOpeningAnim();

            yield break;
        }
        
        public override IEnumerator BeginExit(MenuManager mgr)
        {
            UIMgr.RemoveModaless(this);

            logoAnim.SetTrigger("Hide");
            gameStartButton.gameObject.SetActive(false);

            // Gives the animator a frame to act on the Hide trigger before waiting on its
            // transition.
            yield return null;

            yield return new WaitForAnimTransition(logoAnim);

            DisableManualActiveObjects();
        }

        public override bool OnBackButtonPressed()
        {
            MenuMgr.PopCurrentState();
            MenuMgr.PlayBackButtonClip(gameStartButton.transform.position);
            return true;
        }
        #endregion

        #region Animationss to show title object
        void StartOpeningAnim()
        {
            // hide all objects
            this.logo.SetActive(false);
            gameStartButton.gameObject.SetActive(false);

            // This assignment happens after the coroutine's first run, which may already have
            // cleared the field. A handle left set for a finished intro would make a later submit
            // press call StopCoroutine on a coroutine that has already ended.
            titleCoroutine = StartCoroutine(BeginShowIntro());
            // The intro may have finished within StartCoroutine when there is nothing to wait for.
            if (this.logo.activeSelf) titleCoroutine = null;
        }
        void StopOpeningAnim()
        {
            // NOTE : this func is called only when awake is end.
            if(titleCoroutine != null)
            {
                // stop and next...
                StopCoroutine(titleCoroutine);
                titleCoroutine = null;
            }

            SetAsAnimFinishState();
        }

        void SetAsAnimFinishState()
        {
            // NOTE : this func is called only when awake is end.
            {
                SetLogoVisible(true);
            }
            {
                gameStartButton.gameObject.SetActive(true);
            }
            {
                // skip intro animation
                MenuSceneBackground bg = MenuSceneBackground.Instance;
                // The background is looked up again here and may be absent, in which case only the
                // logo and button are shown.
                if(bg != null) bg.Skip();
            }
        }

        IEnumerator BeginShowIntro()
        {
            //// NOTE : active == false would nullify this whole func
            
            // before awake, stop background
            MenuSceneBackground bg = MenuSceneBackground.Instance;
            // With no background or no animator, the method runs to its end inside StartCoroutine
            // without ever yielding.
            if (bg != null && bg.Animator != null)
            {
                yield return new WaitForAnimTransition(bg.Animator);
            }
            // wait trigger anim finish
            
            titleCoroutine = null;
            SetAsAnimFinishState();
        }
        #endregion

        #region Button Delegates
        public void OnGameStartClicked(Transform tr)
        {
            StartMainMenu(MenuMgr);

            SFXServiceLocator.GetService().Play_OkButton(tr.position);
        }

        void StartMainMenu(MenuManager mgr)
        {
            // Skips ReplaceState when the manager is already at Root, so repeated clicks do not
            // replace the state again.
            if (mgr.CurrentState != MenuStateType.Root)
            {
                mgr.ReplaceState(MenuStateType.Root);
            }
        }
        #endregion


        #region Misc func
        public void SetLogoVisible(bool visible)
        {
            logo.SetActive(visible);
            // Restores the scale taken in BeginEnter on both show and hide, so the logo returns at
            // that scale whatever it was changed to in the meantime.
            logo.transform.localScale = defaultLogoScale;
        }
        #endregion
    }
}
