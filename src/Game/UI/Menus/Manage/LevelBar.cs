/*
 * Shows a level on the SegmentableBar on the same GameObject, which is fetched once and cached.
 * The tower, troop and spell methods swap the bar's unit prefab between three assigned prefabs.
 * AutoConnect fills any empty prefab slot by looking up a prefab by name.
 */
using UnityEngine;
using Assets.QuaneRio.Utils;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Menus.Manage
{
    [RequireComponent(typeof(SegmentableBar))]
    public class LevelBar : BaseBehaviour
    {
        SegmentableBar _bar;

        public GameObject towerUnitPrefab;
        public GameObject troopUnitPrefab;
        public GameObject spellUnitPrefab;

        public void SetLevel(int lv)
        {
            // The value is set first and UpdateGraph then redraws the segments from it.
            Bar.Value = lv;
            Bar.UpdateGraph();
        }

        SegmentableBar Bar
        {
            get
            {
                if (_bar == null)
                {
                    _bar = GetComponent<SegmentableBar>();
                }

                return _bar;
            }
        }

        [Show]
        void AutoConnect()
        {
            // Only empty slots are looked up, so prefabs assigned by hand are kept.
            if(towerUnitPrefab == null)
            {
                towerUnitPrefab = AssetFinder.FindPrefab("SegmentableUnit_TowerLevel");
            }

            if (troopUnitPrefab == null)
            {
                troopUnitPrefab = AssetFinder.FindPrefab("SegmentableUnit_TroopLevel");
            }

            if (spellUnitPrefab == null)
            {
                spellUnitPrefab = AssetFinder.FindPrefab("SegmentableUnit_SpellLevel");
            }
        }

        [Show]
        void SetAsTower()
        {
            // This only swaps the prefab, without calling UpdateGraph.
            Bar.unitBarPrefab = towerUnitPrefab;
        }

        [Show]
        void SetAsTroop()
        {
            Bar.unitBarPrefab = troopUnitPrefab;
        }

        [Show]
        void SetAsSpell()
        {
            Bar.unitBarPrefab = spellUnitPrefab;
        }
    }
}
