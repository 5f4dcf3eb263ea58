/*
 * Slides the lower and upper parts of one shelf cylinder along their local z axis according to a
 * value meant to run from 0 to 1. Setting Value marks the cylinder dirty, and a per-frame
 * coroutine applies the value only while dirty, so the transforms are moved once per change. The
 * SetCylinder methods bind the two parts by name and fill in the z end points for either an upper
 * or a lower cylinder.
 */
using Assets.QuaneRio.Extensions;
using System.Collections;
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Combat.DeployBoards
{
    [DefineCategory("AutoConnect", Pattern = "^SetCylinder")]
    public class ShelfCylinder : BaseBehaviour
    {
        [System.Serializable]
        public class Config
        {
            public Transform lower;
            public Transform upper;

            public float lower_zero = 0f;
            public float lower_one = 0f;
            public float upper_zero = 0f;
            public float upper_one = 0f;
        }

        [SerializeField]
        Config config;

        [fSlider(0f, 1f)]
        [SerializeField]
        float _value;

        public Vector3 CloseEffectPos
        {
            get
            {
                // Uses the first child of the lower part when it has one, otherwise the lower part
                // itself.
                if(config.lower.childCount > 0)
                {
                    var lower = config.lower.GetChild(0);
                    return lower.position;
                }

                return config.lower.position;
            }
        }

        public float Value
        {
            get { return _value; }

            set
            {
                // Only a real change sets dirty, so assigning the same value again does not cause
                // a reapply.
                if(_value != value)
                {
                    dirty = true;
                }
                _value = value;
            }
        }

        [Show]
        void ApplyCurrentValue()
        {
            ApplyValue(_value);
        }

        /// <summary>
        /// Calling this directly moves the parts without changing _value and clears dirty. The next
        /// Tick then will not restore _value until Value changes.
        /// </summary>
        public void ApplyValue(float val)
        {
            ApplyValue(val, config.lower_zero, config.lower_one, config.lower);
            ApplyValue(val, config.upper_zero, config.upper_one, config.upper);
        }

        void ApplyValue(float val, float zero, float one, Transform tr)
        {
            // Equal end points pin the part at that z. Otherwise the lerp is unclamped, so a value
            // outside 0 to 1 extrapolates past the end points. For an upper cylinder at 0.5, the
            // upper part moves to 0.0082, halfway from 0.01018 to 0.00622.
            var m = 0f;
            if (zero == one)
            {
                m = zero;
            }
            else
            {
                m = Mathf.LerpUnclamped(zero, one, val);
            }

            var tv = tr.localPosition;
            tv.z = m;

            tr.localPosition = tv;

            dirty = false;
        }

        void Awake()
        {
            Debug.Assert(config.lower != null, "cannot find lower transform");
            Debug.Assert(config.upper != null, "cannot find upper transform");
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

        /// <summary>
        /// Starts true so the first Tick applies the serialized value.
        /// </summary>
        [SerializeField]
        bool dirty = true;

        void Tick()
        {
            if (!dirty)
            {
                return;
            }
            ApplyValue(_value);
        }

        [Show]
        public void SetCylinder_A() { SetCylinder(0); }
        [Show]
        public void SetCylinder_B() { SetCylinder(1); }
        [Show]
        public void SetCylinder_C() { SetCylinder(2); }
        [Show]
        public void SetCylinder_D() { SetCylinder(3); }
        [Show]
        public void SetCylinder_E() { SetCylinder(4); }
        [Show]
        public void SetCylinder_F() { SetCylinder(5); }

        public void SetCylinder(int idx)
        {
            switch (idx)
            {
                // Indices 0 to 2 bind cylinder_04 to cylinder_06 as upper cylinders, and indices 3
                // to 5 bind cylinder_01 to cylinder_03 as lower ones. Any other index changes
                // nothing.
                case 0:
                    SetUpperCylinder("cylinder_04", "cylinder_04-1");
                    break;
                case 1:
                    SetUpperCylinder("cylinder_05", "cylinder_05-1");
                    break;
                case 2:
                    SetUpperCylinder("cylinder_06", "cylinder_06-1");
                    break;
                case 3:
                    SetLowerCylinder("cylinder_01", "cylinder_01-1");
                    break;
                case 4:
                    SetLowerCylinder("cylinder_02", "cylinder_02-1");
                    break;
                case 5:
                    SetLowerCylinder("cylinder_03", "cylinder_03-1");
                    break;
            }

        }
        void SetUpperCylinder(string lower, string upper)
        {
            SetCylinderCommon(lower, upper);

            // The lower part stays at one z for both values, so only the upper part moves.
            config.lower_zero = 0.00363f;
            config.lower_one = 0.00363f;
            config.upper_zero = 0.01018f;
            config.upper_one = 0.00622f;
        }

        void SetLowerCylinder(string lower, string upper)
        {
            SetCylinderCommon(lower, upper);

            config.lower_zero = -0.002f;
            config.lower_one = -0.002f;
            config.upper_zero = 0.0053f;
            config.upper_one = 0.00119f;
        }

        void SetCylinderCommon(string lower, string upper)
        {
            if (config == null)
            {
                config = new Config();
            }
            // Parts are searched below this object's parent, not from the scene root.
            var root = transform.parent;
            var l = root.FindDeep(lower);
            config.lower = l.transform;
            var u = root.FindDeep(upper);
            config.upper = u.transform;
        }
    }
}
