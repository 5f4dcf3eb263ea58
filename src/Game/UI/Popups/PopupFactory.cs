using Vexe.Runtime.Types;
using UnityEngine;
using UnityEngine.UI;
using Assets.QuaneRio.UI;
using Assets.Game.Entities;

namespace Assets.Game.UI.Popups
{
    class PopupFactory : BaseBehaviour, IPopupFactory
    {
        [SerializeField]
        private GameObject modalPrefab;
        [SerializeField]
        private GameObject modalGuidePrefab;
        
        public float camDistance = 3f;
        
        /// <summary>
        /// Builds a modal from the preset prefab, attaches the handler for t, and pushes it onto
        /// the UI modal stack.
        /// </summary>
        public ModalPopup SpawnModalPopup(string msg, string button, PopupHandlerType t)
        {
            GameObject clone = GameObject.Instantiate(modalPrefab) as GameObject;

            //NOTE - position setup is deleted. Please use View.Modal prefab which is already preset.

            ModalPopup popup = clone.GetComponent<ModalPopup>();
            Debug.Assert(popup != null, "prefab doesn't have popup comp");

            popup.ButtonText = button;
            popup.MessageText = msg;

            IPopupHandler handler = PopupHandlerFactory.Create(t);
            popup.Handler = handler;

            // The name is indexed by the modal count before the push, so stacked popups get
            // distinct names such as Modal_0 and Modal_1.
            int count = UIManager.Instance.ModalCount;
            string name = string.Format("{0}_{1}", modalPrefab.name, count);
            popup.name = name;

            UIManager.Instance.PushModal(popup);

            return popup;
        }

        //NOTE - too much awkward with another prefabs system.
        public ModalMessagePopup SpawnModalMessagePopup(string[] messages)
        {
            GameObject clone = GameObject.Instantiate(modalGuidePrefab) as GameObject;
            //NOTE - position setup is deleted. Please use View.Modal prefab which is already preset.
            ModalMessagePopup popup = clone.GetComponent<ModalMessagePopup>();
            Debug.Assert(popup != null, "prefab doesn't have popup comp");

            int count = UIManager.Instance.ModalCount;
            // The name is taken from modalPrefab rather than modalGuidePrefab, so guide popups
            // share the plain modal's base name.
            string name = string.Format("{0}_{1}", modalPrefab.name, count);
            popup.name = name;

            UIManager.Instance.PushModal(popup);

            //NOTE - should be called after message objects are created. Therefore calleD after Pushmodal.
            popup.SetMessages(messages);

            return popup;
        }
    }
}
