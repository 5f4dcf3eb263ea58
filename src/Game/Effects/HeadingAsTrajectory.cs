/*
 * Every frame, turns the object to face the direction it moved since the previous frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Effects
{
    class HeadingAsTrajectory : MonoBehaviour
    {
        Transform tr;
        Vector3 prev;

        void Awake()
        {
            tr = GetComponent<Transform>();
            prev = tr.position;
        }

        void OnEnable()
        {
            StartCoroutine(BeginUpdate());
        }

        void OnDisable()
        {
            StopAllCoroutines();
        }

        IEnumerator BeginUpdate()
        {
            while(true)
            {
                Tick();
                yield return null;
            }
        }

        void Tick()
        {
            var curr = tr.position;
            var forward = curr - prev;

            // Without movement the last heading is kept; LookRotation needs a non-zero direction.
            // For example, moving from (0, 0, 0) to (1, 0, 0) makes the object face +X.
            if (forward != Vector3.zero)
            {
                var rot = Quaternion.LookRotation(forward);
                // The direction comes from world positions but is set as the local rotation, so
                // the two agree only when the parent is unrotated or there is no parent.
                tr.localRotation = rot;
            }

            // Saving the position every frame makes the next direction come from one frame's
            // movement only.
            prev = curr;
        }
    }
}
