/*
 * Acts as the scene-wide entry point to the deploy shelf. It registers itself as a static
 * singleton, collects its gears, cylinders, plank and resource block from its children, and hands
 * them out through index and getter methods. When the injected settings turn the shelf off, it
 * hides every canvas and renderer under it and keeps the deploy and combat UI switched off every
 * frame. AutoConnect builds the expected child layout and reuses any child that already has the
 * right name.
 */
using Assets.QuaneRio.Extensions;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.UI.Combat.DeployBoards
{
    public class Shelf : BaseBehaviour
    {
        [SerializeField]
        RotatingGear[] gears;
        [SerializeField]
        ShelfCylinder[] cylinders;
        RotatingPlank plank;
        ResourceDisplayBlock resourceDisplayBlock;
        Installers.TroopShelfSettings settings;

        public static Shelf Instance;

        /// <summary>
        /// Registration happens here and in Awake, whichever runs first. The second call passes
        /// because Instance already equals this.
        /// </summary>
        [Inject]
        public void Construct(Installers.TroopShelfSettings settings)
        {
            RegisterSingleton();
            this.settings = settings;
        }

        void RegisterSingleton()
        {
            // A second shelf leaves the first one as Instance and only trips the assertion.
            if (Instance == null || Instance == this)
            {
                Instance = this;
            }
            else
            {
                Debug.Assert(false, "singleton already assigned");
            }
        }

        void Awake()
        {
            RegisterSingleton();

            // The true argument includes inactive children, so hidden parts are still found and
            // returned by the getters.
            gears = GetComponentsInChildren<RotatingGear>(true);
            cylinders = GetComponentsInChildren<ShelfCylinder>(true);
            plank = GetComponentInChildren<RotatingPlank>(true);
            resourceDisplayBlock = GetComponentInChildren<ResourceDisplayBlock>(true);
        }

        void Start()
        {
            // settings must already be set by Construct here. When showShelf is true nothing is
            // hidden.
            if (!settings.showShelf)
            {
                StartCoroutine(BeginDisable());
            }
        }

        System.Collections.IEnumerator BeginDisable()
        {
            {
                var canvases = gameObject.GetComponentsInChildren<Canvas>(true);
                foreach(var x in canvases)
                {
                    x.enabled = false;
                }
                var renderers = GetComponentsInChildren<Renderer>(true);
                foreach(var x in renderers)
                {
                    x.enabled = false;
                }
            }
            // The loop never ends while this object is active, so anything that re-enables the
            // deploy objects or the combat canvas is switched off again on the next frame.
            // CombatUIManager.Instance must exist by then.
            while (true)
            {
                if (CombatInputController.DeploySpell != null)
                {
                    CombatInputController.DeploySpell.gameObject.SetActive(false);
                }
                if (CombatInputController.DeployTroop != null)
                {
                    CombatInputController.DeployTroop.gameObject.SetActive(false);
                }

                var combat = UI.Combat.Panels.CombatUIManager.Instance.combat;
                if(combat!=null)
                {
                    combat.GetComponent<Canvas>().enabled = false;
                }

                yield return null;
            }
        }

        /// <summary>
        /// Clears the singleton so a later shelf can register.
        /// </summary>
        void OnDestroy()
        {
            Debug.Assert(Instance == this);
            Instance = null;
        }

        public int GearCount { get { return gears.Length; } }
        public int CylinderCount { get { return cylinders.Length; } }

        public RotatingGear GetGear(int idx)
        {
            return gears[idx];
        }

        /// <summary>
        /// Returns the cached array itself, so changes made by a caller are seen by this shelf.
        /// </summary>
        public RotatingGear[] GetGears()
        {
            return gears;
        }

        public ShelfCylinder GetCylinder(int idx)
        {
            return cylinders[idx];
        }

        public RotatingPlank GetPlank()
        {
            return plank;
        }

        public ResourceDisplayBlock GetResourceDisplayBlock()
        {
            return resourceDisplayBlock;
        }

        [Vexe.Runtime.Types.Show]
        void AutoConnect()
        {
            // Creates six cylinders named Cylinder_1 to Cylinder_6 and two gears named Gear_1 and
            // Gear_2. Each new child is then wired to scene parts by its own setup call.
            for (int i = 0; i < 6; i++)
            {
                GetOrCreateCylinder(i);
            }

            for (int i = 0; i < 2; i++)
            {
                GetOrCreateGear(i);
            }

            GetOrCreatePlank();
            GetOrCreateReosurceDisplayBlock();
        }

        /// <summary>
        /// Looks for a direct child with this name and, if one exists, returns it as is without
        /// rewiring. Otherwise it creates a new child with a reset local transform and binds its
        /// ShelfCylinder for that index. The gear, plank and resource block methods below follow
        /// the same pattern.
        /// </summary>
        GameObject GetOrCreateCylinder(int idx)
        {
            var name = string.Format("Cylinder_{0}", idx + 1);
            var instT = transform.Find(name);
            if (instT != null)
            {
                return instT.gameObject;
            }

            var inst = new GameObject();
            inst.name = name;
            inst.SetParent(gameObject);
            inst.transform.localPosition = Vector3.zero;
            inst.transform.localScale = Vector3.one;
            inst.transform.localRotation = Quaternion.identity;

            var cyl = inst.AddComponent<ShelfCylinder>();
            cyl.SetCylinder(idx);

            return inst;
        }

        GameObject GetOrCreateGear(int idx)
        {
            var name = string.Format("Gear_{0}", idx + 1);
            var instT = transform.Find(name);
            if (instT != null)
            {
                return instT.gameObject;
            }

            var inst = new GameObject();
            inst.name = name;
            inst.SetParent(gameObject);
            inst.transform.localPosition = Vector3.zero;
            inst.transform.localScale = Vector3.one;
            inst.transform.localRotation = Quaternion.identity;

            var gear = inst.AddComponent<RotatingGear>();
            gear.SetGear(idx);

            return inst;
        }


        GameObject GetOrCreatePlank()
        {
            var name = "Plank";
            var instT = transform.Find(name);
            if (instT != null)
            {
                return instT.gameObject;
            }

            var inst = new GameObject();
            inst.name = name;
            inst.SetParent(gameObject);
            inst.transform.localPosition = Vector3.zero;
            inst.transform.localScale = Vector3.one;
            inst.transform.localRotation = Quaternion.identity;

            var plank = inst.AddComponent<RotatingPlank>();
            plank.AutoConnect();

            return inst;
        }


        GameObject GetOrCreateReosurceDisplayBlock()
        {
            var name = "ResourceDisplayBlock";
            var instT = transform.Find(name);
            if (instT != null)
            {
                return instT.gameObject;
            }

            var inst = new GameObject();
            inst.name = name;
            inst.SetParent(gameObject);
            inst.transform.localPosition = Vector3.zero;
            inst.transform.localScale = Vector3.one;
            inst.transform.localRotation = Quaternion.identity;

            var block = inst.AddComponent<ResourceDisplayBlock>();
            block.AutoConnect();

            return inst;
        }

    }
}
