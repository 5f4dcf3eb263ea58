/*
 * Shows a row of resource blocks on the deploy board as lock panels placed over mesh slots, and
 * removes them one at a time with an effect. Construct spawns one panel per prefab under the
 * matching renderer. BlockCount hides panels at the low indices so only the last BlockCount stay
 * visible, and DetachLeftMostOne spawns an effect at the first visible slot before lowering the
 * count. AutoConnect fills the renderer and effect-position arrays by name, and ResourceMeshMerger
 * separately bakes a set of renderers into one child object.
 */
using Assets.QuaneRio.Extensions;
using UnityEngine;
using Zenject;

namespace Assets.Game.UI.Combat.DeployBoards
{
    public class ResourceDisplayBlock : Vexe.Runtime.Types.BaseBehaviour
    {
        [SerializeField]
        MeshRenderer[] renderers;
        [SerializeField]
        Transform[] effectPositions;
        [SerializeField]
        GameObject[] lockPanelPrefabs;

        GameObject[] lockPanels;

        [Inject]
        public void Construct()
        {
            // Needs renderers to have at least as many entries as lockPanelPrefabs, since index i
            // is read from both arrays. Each slot's own mesh renderer is switched off so the panel
            // parented under it is shown in its place.
            lockPanels = new GameObject[lockPanelPrefabs.Length];
            for (int i = 0; i < lockPanels.Length; i++)
            {
                var prefab = lockPanelPrefabs[i];
                var mr = renderers[i];
                var parent = mr.gameObject;

                var inst = GameObject.Instantiate(prefab);
                inst.SetParent(parent);
                inst.transform.localPosition = Vector3.zero;
                inst.transform.localRotation = Quaternion.identity;
                inst.transform.localScale = Vector3.one;

                mr.enabled = false;

                lockPanels[i] = inst;
            }
        }

        [SerializeField]
        int blockcount;

        public int BlockCount
        {
            get { return blockcount; }

            set
            {
                blockcount = value;

                // Every panel is switched on first, then the first Length - blockcount are
                // switched off. With 6 panels and a count of 4, indices 0 and 1 are hidden and 2
                // to 5 stay visible. A count at or above the panel count hides none.
                for(int i=0; i< lockPanels.Length; i++)
                {
                    lockPanels[i].gameObject.SetActive(true);
                }

                var invisibleCount = lockPanels.Length - blockcount;
                for(int i=0; i< invisibleCount; i++)
                {
                    lockPanels[i].gameObject.SetActive(false);
                }
            }
        }

        public void DetachLeftMostOne()
        {
            if (blockcount > 0)
            {
                // When renderers and panels have the same length, the first visible block is at
                // Length - blockcount. With 6 renderers and a count of 4 the effect spawns at
                // position 2, and the decrement through the setter then hides that same index.
                var pos = effectPositions[renderers.Length - blockcount];
                var pool = Game.Effects.CombatEffectPool.Instance.ResourceUpgradeEffectPool;
                pool.Spawn(pos.position);
                BlockCount--;
            }
        }

        [Vexe.Runtime.Types.Show]
        public void AutoConnect()
        {

            var names = new string[] {
                "C_Ui_Board_02_B_01",
                "C_Ui_Board_02_B_02",
                "C_Ui_Board_02_B_03",
                "C_Ui_Board_02_B_04",
                "C_Ui_Board_02_B_05",
                "C_Ui_Board_02_B_06",
            };
            // Slots are looked up by name anywhere under the root and stored in the array order
            // that BlockCount and DetachLeftMostOne index into.
            renderers = new MeshRenderer[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                var goo = transform.GetRoot().FindDeep(names[i]);
                var renderer = goo.GetComponent<MeshRenderer>();
                renderers[i] = renderer;
            }

            {
                var names2 = new string[] {
                    "EffectPos_01",
                    "EffectPos_02",
                    "EffectPos_03",
                    "EffectPos_04",
                    "EffectPos_05",
                    "EffectPos_06",
                };
                effectPositions = new Transform[names2.Length];
                for (int i = 0; i < names2.Length; i++)
                {
                    var goo = transform.GetRoot().FindDeep(names2[i]);
                    var mr = goo.transform;
                    effectPositions[i] = mr;
                }
            }
        }
    }

    class ResourceLockPanel : MonoBehaviour
    {
    }

    class ResourceMeshMerger : Vexe.Runtime.Types.BaseBehaviour
    {
        public MeshRenderer[] renderers;
        Assets.QuaneRio.Meshes.MeshCombiner combiner = new Assets.QuaneRio.Meshes.MeshCombiner();

        [Vexe.Runtime.Types.Show]
        public GameObject Merge()
        {
            if (renderers.Length == 0)
            {
                return null;
            }

            // A child named StaticMeshInstance, if present, is removed before a new combined
            // object is made. Destroy is used while playing and DestroyImmediate in the editor,
            // where Destroy cannot be called.
            var tr = transform.Find("StaticMeshInstance");
            if (tr != null)
            {
                if (Application.isPlaying)
                {
                    Object.Destroy(tr.gameObject);
                }
                else
                {
                    DestroyImmediate(tr.gameObject);
                }
            }

            var res = combiner.Combine(renderers);
            // The combined object is parented here with its local transform reset, so it sits at
            // this object's origin with no extra scale or rotation.
            res.transform.SetParent(transform);
            res.transform.localScale = Vector3.one;
            res.transform.localRotation = Quaternion.identity;
            res.transform.localPosition = Vector3.zero;

            return res;
        }

    }
}
