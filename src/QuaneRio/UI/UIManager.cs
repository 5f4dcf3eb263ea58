/*
 * Singleton hub that owns a stack of modal panels and a priority list of modaless panels. It
 * spawns popups through a PopupFactory on the same GameObject and routes device pause and back
 * presses to panels each frame. Pushing a modal takes focus from the previous top modal and makes
 * all modaless panels non-interactable; popping hands focus back to the new top and re-enables
 * modaless panels once the stack is empty. A press goes to the top modal first where it can take
 * it, then to modaless panels from the last index down.
 */
using UnityEngine;
using System.Collections;
using Assets.QuaneRio.UI.Devices;
using Assets.Game.UI.Popups;

namespace Assets.QuaneRio.UI
{
    public class UIManager : Vexe.Runtime.Types.BaseBehaviour, IPopupFactory
    {
        /// <summary>
        /// Fetched in Awake with GetComponent, so the spawn methods and PopupCamDistance need a
        /// PopupFactory on this GameObject.
        /// </summary>
        PopupFactory _popupFactory;

        [SerializeField]
        MyStack<IModalPanel> modalStack = new MyStack<IModalPanel>(4, true);
        [SerializeField]
        PriorityList<IModalessPanel> modalessList = new PriorityList<IModalessPanel>();

        Coroutine tickCoroutine;
        /// <summary>
        /// Cleared by SetEnableInput(false) to make the back and pause handlers ignore presses;
        /// modal and modaless state is untouched.
        /// </summary>
        bool interactable = true;

        public static UIManager Instance
        {
            get;
            private set;
        }

        public ModalPopup SpawnModalPopup(string msg, string button,
            PopupHandlerType t)
        {
            return _popupFactory.SpawnModalPopup(msg, button, t);
        }


        public ModalMessagePopup SpawnModalMessagePopup(string[] messages)
        {
            return _popupFactory.SpawnModalMessagePopup(messages);
        }


        public float PopupCamDistance
        {
            get
            {
                return _popupFactory.camDistance;
            }
        }


        public void PushModal(IModalPanel panel)
        {
            // Modaless panels lose interactivity on every push, not only the first.
            SetModalessInteractable(false);

            // Check contains
            for (int i = 0; i < modalStack.Count; i++)
            {
                Debug.Assert(modalStack[i] != panel, "넣은 modal을 또 넣는다고?");
            }

            // Lostfocus previous modal
            if (modalStack.Count > 0)
            {
                var modal = modalStack.Peek();
                modal.OnExit();
                modal.Interactable = false;
            }

            // Push
            panel.SetUIManager(this);
            panel.Interactable = true;
            panel.OnEnter();
            // Interactable and OnEnter run before Push, so during OnEnter the panel is not yet the
            // stack's top.
            modalStack.Push(panel);
        }

        public void PopModal()
        {
            if (modalStack.Count == 0)
            {
                Debug.Assert(false, "modal stack is empty!"); // no element
                return;
            }

            // Lostfocus and Exit
            var modal = modalStack.Peek();
            // Focus is taken before OnExit here, the reverse of the OnExit-then-Interactable order
            // used in PushModal.
            modal.Interactable = false;
            modal.OnExit();

            // Pop
            modalStack.Pop();

            // Enter and Gainfocus
            if (modalStack.Count > 0)
            {
                var newm = modalStack.Peek();
                newm.OnEnter();
                newm.Interactable = true;
            }

            // Modaless panels come back only when the last modal is gone; popping one of two
            // modals leaves them disabled.
            if (modalStack.Count == 0)
                SetModalessInteractable(true);
        }

        public int ModalCount
        {
            get
            {
                return modalStack.Count;
            }
        }



        public int ModalessCount
        {
            get
            {
                return modalessList.Count;
            }
        }

        public int MaxModalessPriority
        {
            get
            {
                return modalessList.MaxPriority;
            }
        }

        public int MinModalessPriority
        {
            get
            {
                return modalessList.MinPriority;
            }
        }


        // Highest priority = Frontest
        // pri = 0 ~ 1000
        public bool AddModaless(IModalessPanel panel, int priority)
        {
            // A duplicate only triggers an assert and is still added; the method returns true in
            // every case.
            for (int i = 0; i < modalessList.Count; i++)
            {
                Debug.Assert(modalessList[i] != panel, "넣은 modaless를 또 넣는다고?");
            }

            modalessList.Add(panel, priority);

            return true;
        }

        public bool RemoveModaless(IModalessPanel panel)
        {
            bool result = modalessList.Remove(panel);
            return result;
        }

        void SetModalessInteractable(bool b)
        {
            for (int i = 0; i < modalessList.Count; i++)
            {
                modalessList[i].Interactable = b;
            }
        }

        public void SetEnableInput(bool b)
        {
            interactable = b;
        }

        void Awake()
        {
            Debug.Assert(Instance == null);
            Instance = this;

            _popupFactory = GetComponent<PopupFactory>();
        }

        void OnDestroy()
        {
            Debug.Assert(Instance == this);
            Instance = null;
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
            // pause 버튼이 인식되지 않으면 뒤로가기가 정지버튼 역할을 대신한다
            // pause 버튼이 인식되면 뒤로가기는 enterbutton이 된다

            var pauseBtn = DevicePauseButton.Instance;
            var backBtn = DeviceBackButton.Instance;

            // With no pause button available, one back press sets hit and goes to
            // TriggerPauseButton first; it reaches TriggerBackButton only if no panel consumed it
            // as a pause. With a pause button, a back press reaches TriggerBackButton directly
            // unless a pause press in the same frame was consumed.
            bool hit = false;
            // find pause btn
            if (pauseBtn.Available)
            {
                hit = pauseBtn.IsFired();
            }
            else
            {
                hit = backBtn.IsFired();
            }

            // find pause btn
            bool inputConsumed = false;
            if (hit)
                inputConsumed = TriggerPauseButton();

            // find back btn
            if (!inputConsumed && backBtn.IsFired())
                TriggerBackButton();

            // find submit button
            var submitBtn = DeviceSubmitButton.Instance;
            // Submit presses are polled, but TriggerSubmitButton handles nothing and returns
            // false.
            if (submitBtn.IsDown())
                TriggerSubmitButton();
        }

        bool TriggerSubmitButton()
        {
            return false;
        }

        bool TriggerBackButton()
        {
            if (!interactable) return false;

            // First, process topmost modal
            if (ModalCount > 0)
            {
                // With any modal open, only the top modal sees the back press; its result is
                // returned even if false, so modaless panels are never asked.
                IModalPanel panel = modalStack.Peek();
                bool result = panel.OnBackButtonPressed();
                return result;
            }

            // Second, process proper modaless
            for (int modaless_idx = modalessList.Count - 1; modaless_idx >= 0; modaless_idx--)
            {
                // Walks from the last index to 0 and stops at the first panel that reports it
                // handled the press.
                var modaless = modalessList[modaless_idx];
                bool result = modaless.OnBackButtonPressed();
                if (result) return true;
            }

            return false;
        }

        bool TriggerPauseButton()
        {
            if (!interactable) return false;

            // 1. process topmost modal
            if (ModalCount > 0)
            {
                var panel = modalStack.Peek();
                // A top modal that is not PauseReceivable does not block the press; it falls
                // through to the modaless panels below.
                if (panel.PauseReceivable)
                {
                    return panel.OnPauseButtonPressed();
                }
            }

            // 2. process proper modaless
            for (int modaless_idx = modalessList.Count - 1; modaless_idx >= 0; modaless_idx--)
            {
                var modaless = modalessList[modaless_idx];
                if (!modaless.PauseReceivable) continue;
                bool result = modaless.OnPauseButtonPressed();
                if (result) return true;
            }

            return false;
        }
    }
}
