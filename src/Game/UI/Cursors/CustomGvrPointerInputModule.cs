using UnityEngine;

namespace Assets.Game.UI.Cursors
{
    /// <summary>
    /// The Daydream controller's pointer: owns the cursor object the pointer shows on the panel it
    /// hits. The cursor is active only while the pointer hits a panel.
    /// </summary>
    public class CustomGvrPointerInputModule : MonoBehaviour
    {
        public static CustomGvrPointerInputModule Instance { get; private set; }

        [SerializeField]
        GameObject cursor;

        void Awake()
        {
            Instance = this;
            Debug.Assert(cursor != null, "cursor not connected");
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public GameObject GetCursorObj()
        {
            return cursor;
        }
    }
}
