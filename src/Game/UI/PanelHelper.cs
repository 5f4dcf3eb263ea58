/*
 * Adds a click listener to the Button found at a child path under the wrapped GameObject;
 * Transform.Find takes a slash-separated path relative to that object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Game.UI
{
    public class PanelHelper
    {
        private GameObject obj;

        public PanelHelper(GameObject obj) {
            this.obj = obj;
        }

        //NOTE - This method is common.
        public void AddButtonClickListener(string s, UnityEngine.Events.UnityAction action) {
            Button button = obj.transform.Find(s).GetComponent<Button>();
            button.onClick.AddListener(action);
        }
    }
}
