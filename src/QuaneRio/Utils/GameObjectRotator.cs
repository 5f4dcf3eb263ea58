/*
 * Spins its transform around a chosen local axis at speed degrees per second, driven by a
 * per-frame coroutine that runs only while the component is enabled.
 */
using UnityEngine;
using System.Collections;
using Assets.QuaneRio.MathLib;

namespace Assets.QuaneRio.Utils
{
    public class GameObjectRotator : MonoBehaviour
    {
        public Axis3D axis;
        Transform tr;
        Coroutine tickCoroutine;
        public float speed = 60;

        void Awake()
        {
            tr = GetComponent<Transform>();
        }

        void OnEnable()
        {
            tickCoroutine = StartCoroutine(BeginUpdate());
        }

        void OnDisable()
        {
            StopCoroutine(tickCoroutine);
        }

        IEnumerator BeginUpdate()
        {
            while (true)
            {
                Tick();
                yield return null;
            }
        }

        void Tick()
        {
            float dt = Time.deltaTime;
            Vector3 axisVec = axis.ToVector3();
            var q = Quaternion.AngleAxis(speed * dt, axisVec);
            // Multiplying on the right rotates in local space; at speed 60 and 0.02 s per frame,
            // each step is 1.2 degrees.
            tr.localRotation = tr.localRotation * q;
        }
    }
}
