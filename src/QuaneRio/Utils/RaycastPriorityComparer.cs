using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace Assets.QuaneRio.Utils
{
    /// <summary>
    /// Orders UI raycast results nearest first, as SimpleRaycastResult lists are kept.
    /// </summary>
    public class RaycastPriorityComparer : IComparer<RaycastResult>
    {
        public static readonly RaycastPriorityComparer Instance = new RaycastPriorityComparer();

        public int Compare(RaycastResult a, RaycastResult b)
        {
            return a.distance.CompareTo(b.distance);
        }
    }
}
