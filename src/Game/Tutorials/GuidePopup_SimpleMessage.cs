/*
 * Shows a message that advances the chain after a real-time duration, or when its optional next
 * button is clicked. Injection takes the shared duration when useGlobalDuration is set. It also
 * creates the button when a prefab is assigned, placing it at the child canvas's bottom-right
 * corner plus an offset. The editor gizmo draws that same placement.
 */
using System.Collections;
using Assets.QuaneRio.Extensions;
using Assets.Game.Installers.Tutorials;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.Tutorials
{
    class GuidePopup_SimpleMessage : AbstractTutorialPopup
    {
        private Coroutine tickCoroutine;
        public bool useGlobalDuration = true;
        public float duration = 10;

        #region next button 설정

        public bool useDefaultButtonOffset = true;

        /// <summary>
        /// Added to the canvas corner in this popup's local space; used unless
        /// useDefaultButtonOffset is off, in which case _nextButtonOffset applies.
        /// </summary>
        private static readonly Vector3 DefaultNextButtonOffset =
            new Vector3(-41.89f, 33.57f, 0f);

        private Vector3 NextButtonOffset
        {
            get
            {
                if (useDefaultButtonOffset)
                {
                    return DefaultNextButtonOffset;
                }
                return _nextButtonOffset;
            }
        }

        public Vector3 _nextButtonOffset;

        [Show]
        void ResetNextButtonOffset()
        {

        }

        public GameObject nextButtonPrefab;
        private GameObject nextButton;

        #endregion

        /// <summary>
        /// Runs at injection, so an inspector duration survives only when useGlobalDuration is
        /// false.
        /// </summary>
        [Inject]
        public void Construct(TutorialSettings settings)
        {
            if (useGlobalDuration)
            {
                duration = settings.messagePopupDuration;
            }
            if (nextButtonPrefab != null)
            {
                CreateNextButton();
            }
        }

        private void CreateNextButton()
        {
            Debug.Assert(nextButtonPrefab != null, "next button prefab not connected");
            // The clone is parented here and its scale and rotation reset, so the local position
            // set below is in this popup's space.
            nextButton = (GameObject)Instantiate(nextButtonPrefab);
            nextButton.SetParent(transform);
            nextButton.transform.localScale = Vector3.one;
            nextButton.transform.localRotation = Quaternion.identity;
            Button button = nextButton.GetComponent<Button>();
            button.onClick.AddListener(OnClick);
            Vector3 pos = GetBasePosition();
            pos += NextButtonOffset;
            nextButton.transform.localPosition = pos;
        }

        /// <summary>
        /// Uses the first Canvas on this object or its children and returns its rect's bottom-right
        /// corner; for an 800×600 rect centred at the origin that is (400, -300, 0).
        /// </summary>
        private Vector3 GetBasePosition()
        {
            Canvas canvas = transform.GetComponentInChildren<Canvas>();
            RectTransform canvasTrf = canvas.transform as RectTransform;
            Rect canvasRect = canvasTrf.rect;
            Vector2 canvasRectCenter = canvasRect.center;
            Vector3 pos =
                new Vector3(
                    canvasRectCenter.x + canvasRect.width * 0.5f,
                    canvasRectCenter.y - canvasRect.height * 0.5f);
            return pos;
        }

        /// <summary>
        /// Also stops the timer, so the duration running out later does not advance the chain a
        /// second time.
        /// </summary>
        public void OnClick()
        {
            MoveNextPopup();
            StopTickCoroutine();
        }

        void OnEnable()
        {
            tickCoroutine = StartCoroutine(BeginTutorialSimpleMessageTick());
        }

        void OnDisable()
        {
            StopTickCoroutine();
        }

        private void StopTickCoroutine()
        {
            if (tickCoroutine != null)
            {
                StopCoroutine(tickCoroutine);
                tickCoroutine = null;
            }
        }

        /// <summary>
        /// Realtime waiting ignores time scale, so the message still times out while the game is
        /// paused; the coroutine restarts on every enable.
        /// </summary>
        IEnumerator BeginTutorialSimpleMessageTick()
        {
            yield return new WaitForSecondsRealtime(duration);

            MoveNextPopup();

            yield break;
        }

        public override void OnEnter()
        {

        }

        public override void OnExit()
        {

        }

        /// <summary>
        /// Editor preview: draws a box the size of the prefab's rect at the position
        /// CreateNextButton would use, with this object's rotation and scale.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (nextButtonPrefab == null)
            {
                return;
            }

            Vector3 basePos = GetBasePosition();
            basePos += NextButtonOffset;

            RectTransform nextButtonTrf =
                nextButtonPrefab.GetComponent<RectTransform>();
            Rect buttonRect = nextButtonTrf.rect;

            Vector3 globalPosition = transform.TransformPoint(basePos);
            Matrix4x4 buttonMat = Matrix4x4.TRS(
                globalPosition,
                transform.rotation,
                transform.localScale);

            DebugExtension.DrawLocalCube(buttonMat,
                new Vector3(buttonRect.width, buttonRect.height, 0f));
        }
    }
}
