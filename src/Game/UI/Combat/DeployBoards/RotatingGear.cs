/*
 * Spins one gear transform every frame about a chosen axis, at a speed set either from a level or
 * from a fixed value. The angle accumulates in currRot and is applied on top of the rotation
 * captured in Awake, so the gear turns relative to its authored pose. SetGearLevel and
 * SetFixedSpeed each act only in their own mode, which UseFixedSpeed selects. The spin pauses
 * while the standalone player's deck has a maximum resource of zero.
 */
using Assets.QuaneRio.Extensions;
using Assets.QuaneRio.MathLib;
using System.Collections;
using UnityEngine;
using Zenject;

namespace Assets.Game.UI.Combat.DeployBoards
{
    public class RotatingGear : Vexe.Runtime.Types.BaseBehaviour
    {
        [System.Serializable]
        public class Config
        {
            public Transform tr;
            public float rot = 10f;
            public Axis3D axis = Axis3D.Y;
        }

        public Config config;
        [SerializeField]
        float baseSpeed = 1f;
        [SerializeField]
        float currSpeed = 1f;

        [SerializeField]
        public float speedUpMultiplier = 2f;

        float currRot;
        Quaternion initialRot;

        public float BaseSpeed { get { return baseSpeed; } }

        float[] _levelBasedGearSpeedMultipliers;

        /// <summary>
        /// Lazily builds a ten-entry table on first use. Entry 0 is 0, so level 0 stops the gear,
        /// and entry i is speedUpMultiplier to the power i - 1. With the default factor 2 the table
        /// reads 0, 1, 2, 4, up to 256, and any level of 10 or more uses the last entry. The table
        /// is cached, so later changes to speedUpMultiplier do not alter it.
        /// </summary>
        float GetLevelBasedGearSpeedMultiplier(int lv)
        {
            if (_levelBasedGearSpeedMultipliers == null)
            {
                var factor = speedUpMultiplier;
                _levelBasedGearSpeedMultipliers = new float[10];

                _levelBasedGearSpeedMultipliers[0] = default(float);
                for (int i = 1; i < 10; i++)
                {
                    var res = 1f;
                    for (int j = 1; j < i; j++)
                    {
                        res *= factor;
                    }
                    _levelBasedGearSpeedMultipliers[i] = res;
                }

                Debug.Assert(_levelBasedGearSpeedMultipliers[0] == 0f);
                Debug.Assert(_levelBasedGearSpeedMultipliers[1] == 1f);
                Debug.Assert(_levelBasedGearSpeedMultipliers[2] == factor);
                Debug.Assert(_levelBasedGearSpeedMultipliers[3] == factor*factor);
            }

            var idx = lv;
            if (idx >= _levelBasedGearSpeedMultipliers.Length)
            {
                idx = _levelBasedGearSpeedMultipliers.Length - 1;
            }

            return _levelBasedGearSpeedMultipliers[idx];
        }

        [SerializeField]
        bool _useFixedSpeed;
        public bool UseFixedSpeed
        {
            get { return _useFixedSpeed; }
            set { _useFixedSpeed = value; }
        }

        public void SetGearLevel(int lv)
        {
            // In fixed-speed mode level changes are ignored, and SetFixedSpeed is the only call
            // here that changes currSpeed.
            if (!UseFixedSpeed)
            {
                var mul = GetLevelBasedGearSpeedMultiplier(lv);
                currSpeed = baseSpeed * mul;
            }
        }

        public void SetFixedSpeed(float speed)
        {
            if (UseFixedSpeed)
            {
                currSpeed = speed;
            }
        }

        void Awake()
        {
            Debug.Assert(config.tr != null, "cannot find gear transform");
            initialRot = config.tr.localRotation;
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
            var deltaTime = Time.deltaTime;

            bool done = false;
            if (Game.Players.StandalonePlayer.Instance != null)
            {
                var player = Game.Players.StandalonePlayer.Instance;
                // A zero maximum resource freezes the gear at its current angle. With no player
                // instance the gear keeps turning.
                if (player.troopDeck.MaxResource == 0)
                {
                    done = true;
                }
            }

            if (!done)
            {
                // currRot is in degrees. With speed 2, rot 10 and a 0.016 s frame it grows by 0.32
                // per frame, which is 20 degrees per second.
                currRot += deltaTime * currSpeed * config.rot;
                var axis = config.axis.ToVector3();
                var add = Quaternion.AngleAxis(currRot, axis);
                config.tr.localRotation = initialRot * add;
            }
        }

        [Vexe.Runtime.Types.Show]
        void AutoConnect_A() { AutoConnect("Gear_01"); }
        [Vexe.Runtime.Types.Show]
        void AutoConnect_B() { AutoConnect("Gear_02"); }

        /// <summary>
        /// Binds tr to Gear_01 for index 0 or Gear_02 for index 1, searched from the root. Other
        /// indices leave the config unchanged.
        /// </summary>
        public void SetGear(int idx)
        {
            switch (idx)
            {
                case 0: AutoConnect_A(); break;
                case 1: AutoConnect_B(); break;
            }
        }

        void AutoConnect(string gear)
        {
            if (config == null)
            {
                config = new Config();
            }

            config.tr = transform.GetRoot().FindDeep(gear).transform;
        }
    }
}
