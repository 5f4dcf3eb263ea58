/*
 * Runs EventSystem UI raycasts from the screen position of CraneDevice's world position, as seen
 * by the main camera. RefreshLookData must be called before Raycast to move the pointer. Raycast
 * fills one reused list, sorts it with RaycastPriorityComparer, and returns that same list on
 * every call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.QuaneRio.Utils
{
    using Assets.Game.UI.Cursors;

    public class UIRaycast
    {
        private PointerEventData lookData;
        private EventSystem eventSystem;
        private List<RaycastResult> raycastResultCache = new List<RaycastResult>();

        public UIRaycast()
        {
            eventSystem = EventSystem.current;
            lookData    = new PointerEventData(eventSystem);
        }

        public void RefreshLookData()
        {
            Camera cam = Camera.main;
            CraneDevice craneMouse = CraneDevice.Instance;

            Vector3 posInWorldSpace = craneMouse.transform.position;
            // WorldToScreenPoint gives pixel x and y plus depth in z; z is dropped when assigned
            // to the 2D pointer position.
            var posInScreenSpace = cam.WorldToScreenPoint(posInWorldSpace);

            lookData.Reset();

            lookData.delta = Vector2.zero;
            lookData.position = posInScreenSpace;
            lookData.scrollDelta = Vector2.zero;
        }

        public List<RaycastResult> Raycast()
        {
            eventSystem.RaycastAll(lookData, raycastResultCache);
            raycastResultCache.Sort(RaycastPriorityComparer.Instance);

            // RaycastAll clears the cache before filling it, so the returned list is replaced by
            // the next Raycast.
            return raycastResultCache;
        }
    }
}
