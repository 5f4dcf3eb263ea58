/*
 * Shows an integer value as a row of segments, each standing for unitValue, and lets the user set
 * it by holding the pointing button over a segment. Segments are instantiated lazily from
 * unitBarPrefab the first time Units is read and placed left to right by prefab width plus
 * offsetX. Assigning Value clamps it to [minValue, maxValue], notifies the handler and redraws
 * through UpdateGraph. A coroutine started in OnEnable waits until Start has found the shared
 * raycast. From then on, every frame while Interactable, it raycasts UI and sets Value from the
 * segment under the pointer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vexe.Runtime.Types;
using System.Linq;
using Assets.QuaneRio.Extensions;
using Assets.QuaneRio.UI.Devices;
using Assets.QuaneRio.Utils;
using Assets.Game.UI.Cameras;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VRStandardAssets.Utils;

namespace Assets.Game.UI
{
    /// <summary>
    /// No-op handler, so the bar can call its handler without null checks when no
    /// ISegmentableBarHandler component is present; one shared instance is enough because it holds
    /// no state.
    /// </summary>
    class DummySegmentableBarHandler : ISegmentableBarHandler
    {
        public static readonly DummySegmentableBarHandler Instance = new DummySegmentableBarHandler ();

        public void OnTouchDown (Transform tr)
        {
        }

        public void OnValueChanged (int curr, int prev)
        {
        }
    }

    public class SegmentableBar : BaseBehaviour
    {
        #region Editor preview
        /// <summary>
        /// Rebuilds the segments from scratch; returns null without spawning anything when no
        /// prefab is assigned.
        /// </summary>
        [Vexe.Runtime.Types.ShowAttribute]
        SegmentableUnit[] SpawnSegments()
        {
            DestroySegments ();
            if (unitBarPrefab == null) return null;
            var units = new SegmentableUnit[BarNum];
            for (int i = 0 ; i < BarNum ; i++) {
                var newobj = Instantiate (unitBarPrefab);
                var unitBar = newobj.GetComponent<SegmentableUnit> ();
                unitBar.transform.SetParent (transform, false);
                // Names are 1-based, so a prefab named Bar gives Bar_1, Bar_2 and so on.
                unitBar.name = String.Format ("{0}_{1}", unitBarPrefab.name, i + 1);
                unitBar.transform.localPosition = MakeLocalPosition(i);
                units[i] = unitBar;
            }
            return units;
        }
        /// <summary>
        /// Places segments by index along x: with a prefab width of 20 and offsetX 5, index 2 sits
        /// at x = 50.
        /// </summary>
        Vector3 MakeLocalPosition(int idx)
        {
            var prefabRectTr = unitBarPrefab.GetComponent<RectTransform> ();
            var xy = prefabRectTr.sizeDelta;
            float width = xy.x, height = xy.y;
            float tx = idx * (width + offsetX);
            return new Vector3 (tx, 0, 0);
        }
        [Vexe.Runtime.Types.ShowAttribute]
        public void DestroySegments()
        {
            // Removes every child of this transform, not only segments, and clears the cache so
            // the next read of Units spawns again.
            transform.DestroyChildrenAnyway ();
            _units = null;
        }
        void Start()
        {
            // BeginTick keeps polling until this assignment has happened.
            camRaycast = SharedPointingRaycast.Instance;
            Debug.Assert (camRaycast != null, "cannot find camera raycast");
        }
        #endregion

        public GameObject       unitBarPrefab;

        public int              minValue = 0;

        [SerializeField]
        private int _value = 0;

        public int              maxValue = 100;
        public int              unitValue = 10;

        /// <summary>
        /// Writes the backing field directly, with no clamping, no handler call and no redraw.
        /// </summary>
        public int              RawValue
        {
            get { return _value; }
            set { _value = value; }
        }

        public int              Value
        {
            get { return _value; }
            set {
                // The comparison is made against the unclamped input, so with _value at maxValue
                // 100, assigning 150 still clamps to 100 and calls the handler with (100, 100).
                if (value != _value) {
                    int prev    = _value;
                    int curr    = Mathf.Clamp (value, minValue, maxValue);
                    _value      = curr;
                    if (handler != null) {
                        handler.OnValueChanged (curr, prev);
                    }

                    UpdateGraph ();
                }
            }
        }


        public int BarNum
        {
            // The division is integer and truncates before CeilToInt runs, so maxValue 95 with
            // unitValue 10 gives 9; a unitValue of 0 throws DivideByZeroException.
            get { return Mathf.CeilToInt(maxValue / unitValue); }
        }

        public float offsetX = 0;

        [SerializeField]
        private bool _interactable = true;

        SegmentableUnit[] _units;
        /// <summary>
        /// Spawns segments on first use, or again after DestroySegments or when the cached array is
        /// empty.
        /// </summary>
        SegmentableUnit[] Units
        {
            get
            {
                if (_units == null || _units.Length == 0)
                {
                    _units = SpawnSegments();
                }
                return _units;
            }
        }

        
        private ISegmentableBarHandler handler = DummySegmentableBarHandler.Instance;

        private IPointingRaycast camRaycast;

        private List<SimpleRaycastResult> raycastResultCache = new List<SimpleRaycastResult> ();

        void Awake ()
        {
            // Picks up any component on the same GameObject that implements the handler interface.
            handler = GetComponent<ISegmentableBarHandler> ();
            if (handler == null) {
                handler = DummySegmentableBarHandler.Instance;
            }
            // Reading Units here spawns the segments if needed and draws the initial value.
            UpdateGraph ();
        }


        public bool Interactable
        {
            get { return _interactable; }
        }

        #region Editor
        GUIStyle _style = null;

        /// <summary>
        /// Builds the bold, 10-point black style once and returns the cached instance afterwards.
        /// </summary>
        GUIStyle GetStyle()
        {
            if (_style == null) {
                _style = new GUIStyle () 
                    {
                        fontStyle = FontStyle.Bold,
                        fontSize = 10,
                        normal=new GUIStyleState() {
                            textColor = Color.black
                        }
                    };
            }

            return _style;
        }




        #endregion
         
        #region SegmentableBar
        public void UpdateGraph ()
        {
            SegmentableUnit[] unitBars = Units;
            if (unitBars.Length == 0)
                return;

            // Example with unitValue 10: Value 35 gives indexUnit 3, so segments 0 to 2 are full,
            // segment 3 gets 0.5 and the rest 0; Value 40 gives index 4, which gets 0.
            int indexUnit = Mathf.CeilToInt (Value / unitValue);
            for(int idx = 0 ; idx < unitBars.Length ; idx++)
            {
                if (idx < indexUnit) {
                    unitBars [idx].Value = 1f;
                }
                else if (idx == indexUnit) {
                    unitBars [idx].Value = (float)(Value % unitValue)/(float)(unitValue);
                }
                else {
                    unitBars [idx].Value = 0f;
                }
            }
        }

        /// <summary>
        /// Compares by reference; returns -1 for a segment that does not belong to this bar.
        /// </summary>
        int GetUnitIndex (SegmentableUnit u)
        {
            for (int i = 0 ; i < Units.Length ; i++) {
                if (u == Units[i]) return i;
            }
            return -1;
        }

        void OnEnable ()
        {
            // OnDisable stops every coroutine on this behaviour, so each enable starts a fresh
            // polling loop.
            StartCoroutine (BeginTick ());
        }
        void OnDisable ()
        {
            StopAllCoroutines ();
        }

        IEnumerator BeginTick()
        {
            // On the first enable, OnEnable runs before Start, so camRaycast can still be null
            // here.
            while (!CheckTickCoroutineCondition()) {
                yield return null;
            }

            while (true) {
                // Checked every frame, so changing _interactable takes effect without restarting
                // the loop.
                if (Interactable) {
                    Tick ();
                }
                yield return null;
            }
        }

        bool CheckTickCoroutineCondition()
        {
            if (camRaycast == null) return false;
            return true;
        }

        void Tick()
        {
            var pointingButton = DeviceSubmitButton.Instance;

            if (!pointingButton.IsHold ()) return;

            bool found = camRaycast.FindAnyUI (ref raycastResultCache);
            if (!found) return;


            SegmentableUnit unit = null;
            // Reverses the cached list in place, so the loop below takes the last SegmentableUnit
            // in the order FindAnyUI returned.
            raycastResultCache.Reverse ();
            foreach (var res in raycastResultCache) {
                unit = res.gameObject.GetComponent<SegmentableUnit> ();
                if (unit != null) {
                    break;
                }
            }

            if (unit == null) return;

            int idx = GetUnitIndex (unit);
            if (idx < 0) return;
            
            // Pointing at segment index 2 with unitValue 10 gives 30, which fills segments 0 to 2;
            // while the pointer stays there, the Value setter sees no change and sends no further
            // notifications.
            int nextValue = (idx + 1) * unitValue;
            Value = nextValue;

            // The touch callback fires only when IsDown reports true, not on every held frame.
            if (pointingButton.IsDown ()) {
                handler.OnTouchDown (unit.transform);
            }
        }
        #endregion

        [Vexe.Runtime.Types.ShowAttribute]
        void RefreshInEditor()
        {
            // Clamps to 0, then the Value setter clamps again to minValue; the explicit
            // UpdateGraph redraws even when the setter skips it because the value is unchanged.
            int newVal = Mathf.Clamp (Value, 0, maxValue);
            Value = newVal;
            UpdateGraph ();
        }


    }
}
