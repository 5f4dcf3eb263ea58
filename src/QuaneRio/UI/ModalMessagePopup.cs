/*
 * A modal popup that pages through a list of messages with one button. SetMessages shows the first
 * message, each click shows the next, and a click on the last message pops the modal and destroys
 * the popup. Awake wires the click handler, so it must have run before clicks arrive.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Assets.QuaneRio.UI
{
    public class ModalMessagePopup : AbstractModalPanel
    {
        public Button button;
        public Text text;

        [SerializeField]
        string[] messages;

        [SerializeField]
        int index;

        bool HasNext
        {
            get
            {
                // True while a later message remains; with three messages, indices 0 and 1 advance
                // and index 2 closes.
                return index < messages.Length - 1;
            }
        }

        void Awake()
        {
            Debug.Assert(button != null);
            Debug.Assert(text != null);

            button.onClick.AddListener(OnClick);
        }

        public void SetMessages(string[] messages)
        {
            Debug.Assert(messages != null && messages.Length > 0);
            this.messages = messages;
            ShowMessage(0);
        }

        void ShowMessage(int idx)
        {
            string msg = messages[idx];
            text.text = msg;

            index = idx;
        }

        void OnClick()
        {
            if (HasNext) ShowMessage(index + 1);
            else StartCoroutine(BeginClose());
        }

        public override bool OnBackButtonPressed()
        {
            // Consumes the back press without advancing or closing, so back cannot dismiss this
            // popup.
            return true;
        }

        public IEnumerator BeginOpen()
        {
            yield break;
        }

        public IEnumerator BeginClose()
        {
            DestroySelf();
            yield break;
        }

        void DestroySelf()
        {
            UIMgr.PopModal();
            UnityEngine.Object.Destroy(gameObject);
        }

        public override void OnEnter()
        {
        }

        public override void OnExit()
        {
        }
    }
}
