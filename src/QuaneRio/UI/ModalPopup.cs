/*
 * A modal popup with optional OK and close buttons and Animator-driven show and hide. Clicks and
 * back presses are ignored while interactable is false. That holds from creation until BeginOpen
 * finishes, and again during BeginClose, so BeginOpen must run as a coroutine before input is
 * accepted. OK hands the popup to Handler.BeginExecute; close and back play the Hide animation,
 * pop the modal and destroy the object.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using Assets.QuaneRio.Utils;
using Assets.Game.Sounds;
using UnityEngine.EventSystems;
using Assets.Game.UI.Cameras;

namespace Assets.QuaneRio.UI
{
    public class ModalPopup : AbstractModalPanel
    {
        [SerializeField]
        Button okButton;
        [SerializeField]
        Text buttonText;
        [SerializeField]
        Button closeButton;
        [SerializeField]
        Text messageText;

        IPopupHandler _handler;
        Animator animator;
        /// <summary>
        /// Starts false, so input is ignored until BeginOpen has completed at least once.
        /// </summary>
        bool interactable;

        public IPopupHandler Handler
        {
            private get
            {
                return _handler;
            }
            set
            {
                _handler = value;
            }
        }

        public string ButtonText
        {
            get
            {
                return buttonText.text;
            }
            set
            {
                buttonText.text = value;
            }
        }

        public string MessageText
        {
            get
            {
                return messageText.text;
            }
            set
            {
                messageText.text = value;
            }
        }

        public void SetPositionAtCameraForward(float dist)
        {
            var tr = GameCamera.RotationTransform;
            // Places the popup dist units along the camera's forward; a camera at (0,1,0) facing
            // +Z with dist 2 gives (0,1,2). Rotation is left unchanged.
            Vector3 pos = tr.position + tr.forward * dist;
            transform.position = pos;
        }

        void Awake()
        {
            // 버튼 이벤트 등록
            if (okButton != null)
            {
                var action = new UnityEngine.Events.UnityAction(()=>OnOkClicked(okButton.transform));
                okButton.onClick.AddListener(action);
            }

            if (closeButton != null)
            {
                var action = new UnityEngine.Events.UnityAction(()=>OnCloseClicked(closeButton.transform));
                closeButton.onClick.AddListener(action);
            }

            // Required by BeginOpen and BeginClose, which set triggers on it.
            animator = GetComponent<Animator>();
        }

        public override bool OnBackButtonPressed()
        {
            // Returning false while an animation runs lets UIManager treat the back press as not
            // handled.
            if (!interactable) return false;
            // closeButton is optional, as in Awake; fall back to the popup's own transform.
            OnCloseClicked(closeButton != null ? closeButton.transform : transform);
            return true;
        }

        // must use coroutine: animator affect real timescale;
        public IEnumerator BeginOpen()
        {
            interactable = false;
            animator.SetTrigger("Show");

            yield return null; // wait for next frame
            yield return new WaitForAnimTransition(animator);

            interactable = true;
        }

        public IEnumerator BeginClose()
        {
            interactable = false;
            animator.SetTrigger("Hide");

            yield return null; // wait for next frame
            yield return new WaitForAnimTransition(animator);

            interactable = true;
        }

        public void DestroySelf()
        {
            // The modal is popped before the object is destroyed, so the panel still exists while
            // it leaves the stack.
            UIMgr.PopModal();
            UnityEngine.Object.Destroy(gameObject);
        }

        void OnOkClicked(Transform tr)
        {
            if (!interactable) return;
            SFXServiceLocator.GetService().Play_OkButton(tr.position);

            // Handler must be set before OK is clicked; this method does not close the popup
            // itself.
            StartCoroutine(Handler.BeginExecute(this));
        }

        void OnCloseClicked(Transform tr)
        {
            if (!interactable) return;
            SFXServiceLocator.GetService().Play_BackButton(tr.position);

            StartCoroutine(BeginCloseAndDestroy());
        }

        IEnumerator BeginCloseAndDestroy()
        {
            // Waits for the whole Hide transition before popping and destroying.
            yield return BeginClose();
            DestroySelf();
        }

        public override void OnEnter()
        {
        }

        public override void OnExit()
        {
        }
    }
}
