/*
 * Keeps a static registry of every CraneFloor from Awake to OnDestroy, so that SetAllFloorEnable
 * can show or hide all floors at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.UI.Cursors
{
    class CraneFloor : MonoBehaviour
    {
        static List<CraneFloor> floors = new List<CraneFloor>();
        /// <summary>
        /// Deactivated floors stay in the registry, so a later call with true brings them back.
        /// </summary>
        public static void SetAllFloorEnable(bool b)
        {
            for(int i=0;i<floors.Count;i++)
            {
                floors[i].gameObject.SetActive(b);
            }
        }
        void Awake()
        {
            Debug.Assert(floors.Contains(this) == false);
            floors.Add(this);
        }
        
        void OnDestroy()
        {
            bool trueCondition = true;
            Debug.Assert(floors.Contains(this) == trueCondition);
            floors.Remove(this);
        }
        
    }
}
