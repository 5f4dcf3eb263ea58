/*
 * Holds a plank at an angle given by Value, in degrees about its local up axis, added to the
 * rotation it had in Awake. A coroutine reapplies the angle every frame while the component is
 * enabled, so setting Value is enough and no refresh call is needed. AutoConnect binds the
 * transform by name from the root.
 */
using Assets.QuaneRio.Extensions;
using System.Collections;
using UnityEngine;

namespace Assets.Game.UI.Combat.DeployBoards
{
    public class RotatingPlank : Vexe.Runtime.Types.BaseBehaviour
    {
        [System.Serializable]
        public class Config
        {
            public Transform tr;
        }

        [SerializeField]
        Config config;

        Quaternion initialRot;

        [SerializeField]
        float _value;

        void Awake()
        {
            Debug.Assert(config.tr != null, "cannot find tr");
            initialRot = config.tr.localRotation;
        }

        public float Value
        {
            get { return _value; }

            set
            {
                _value = value;
            }
        }

        Coroutine tickCoroutine;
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
            var axis = Vector3.up;
            // Value is used as an absolute angle, not a per-frame increment, so an unchanged value
            // leaves the plank still.
            var add = Quaternion.AngleAxis(Value, axis);
            config.tr.localRotation = initialRot * add;
        }

        [Vexe.Runtime.Types.Show]
        public void AutoConnect()
        {
            if (config == null)
            {
                config = new Config();
            }

            config.tr = transform.GetRoot().FindDeep("Upgrade_01").transform;
        }
    }
}
