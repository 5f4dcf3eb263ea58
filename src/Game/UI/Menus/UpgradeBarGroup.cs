/*
 * Builds a row of MaxLevel copies of a bar prefab under this object and shows as many as the
 * player's card level for Type. Creation is lazy and one-time: Start, the UpgradeBars getter and
 * UpdateVisual all call InstantiateBar, which does nothing once the array exists. For example,
 * MaxLevel 8, offsetX 0.3 and Level 3 place bars at local x 0, 0.3 and 0.6, shown, and five more
 * up to x 2.1, hidden.
 */
using Vexe.Runtime.Types;
using UnityEngine;
using Assets.Game.Core;
using Assets.Game.Players;

namespace Assets.Game.UI.Menus
{
    public class UpgradeBarGroup : BaseBehaviour
    {
        // NOTE : allowable number    
        public EntityType Type;    //NOTE - which type is represented ?
        public float offsetX = 0.3f;

        public GameObject UpgradeBarPrefab;
        public int MaxLevel = 8;   // max

        private GameObject[] upgradeBars;

        public GameObject[] UpgradeBars
        {
            get
            {
                if(upgradeBars == null)
                {
                    InstantiateBar();
                }
                return upgradeBars;
            }
        }

        /// <summary>
        /// only for debug
        /// </summary>
        public int Count
        {
            get
            {
                // Reports -1 before the bars are created, so it also tells whether InstantiateBar
                // has run.
                if (upgradeBars != null)
                {
                    return upgradeBars.Length;
                }
                else
                    return -1;
            }
        }

        void Start()
        {
            InstantiateBar();
        }

        private void InstantiateBar()
        {
            //NOTE - setting bar
            if(upgradeBars == null)
            {
                upgradeBars = new GameObject[MaxLevel];

                for (int i = 0; i < MaxLevel; i++)
                {
                    GameObject upgradeprefab = (GameObject)Instantiate(UpgradeBarPrefab);
                    // Activates each clone, so bars start visible even if the prefab asset is
                    // saved inactive.
                    upgradeprefab.gameObject.SetActive(true);

                    //NOTE - 계층화
                    upgradeprefab.transform.SetParent(transform, false);
                    upgradeprefab.transform.localPosition = MakeLocalPosition( i );

                    // Uses the prefab's name so clones do not carry Unity's (Clone) suffix.
                    upgradeprefab.name = UpgradeBarPrefab.name;

                    upgradeBars[i] = upgradeprefab;
                }
            }
            
        }

        Vector3 MakeLocalPosition( int idx )
        {
            return new Vector3(idx * offsetX, 0, 0);
        }

        /// <summary>
        /// setting pos when offset is changed
        /// </summary>
        [Show]
        void UpdatePositions()
        {
            // Only acts in the editor and only once bars exist. It re-spaces the bars after
            // offsetX changes, since creation positions them only once.
            if(Application.isEditor)
            {
                if(null != upgradeBars)
                {
                    for (int i = 0; i < upgradeBars.Length; i++)
                    {
                        upgradeBars[i].transform.localPosition = MakeLocalPosition(i);
                    }
                }
            }
        }

        public void UpdateVisual()
        {
            InstantiateBar();
            //NOTE - This UpgradeBarGroup component is child of BackpackMenu_SubView

            //NOTE - Upgrade Level based on uniteType
            CardStatus model = PlayerPersistentDatabase.Instance.Model.GetCardStatus(Type);
            if (model != null)
            {
                if ( null != upgradeBars)
                {
                    // The loop runs to MaxLevel rather than the array length, so MaxLevel must not
                    // grow after the bars are built. A Level above MaxLevel shows every bar, and a
                    // missing CardStatus leaves the bars as they were.
                    for (int i = 0; i < MaxLevel; i++)
                    {
                        //NOTE - visual on upgrade bar
                        if(i < model.Level)
                        {
                            upgradeBars[i].SetActive(true);
                        }
                        else
                        {
                            upgradeBars[i].SetActive(false);
                        }
                    }
                }
                
            }
        }
    }
}
