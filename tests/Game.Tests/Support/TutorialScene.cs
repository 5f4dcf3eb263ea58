using Assets.Game.Installers.Tutorials;
using Assets.Game.Main;
using Assets.Game.Tutorials;
using Assets.Game.UI.Cameras;
using Assets.Game.UI.Combat;
using Assets.Game.UI.Combat.DeployBoards;
using Assets.Game.UI.Cursors;
using Assets.QuaneRio.UI.Devices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// Mobile_Combat_Tutorial's objects for the gear upgrade flow (its installer with the three gear guide prefabs,
    /// each holding a one-popup chain, and the flow object), and the shared crane and device button a test presses.
    /// </summary>
    static class TutorialScene
    {
        /// <summary>Loads the tutorial scene additively (after the combat scene, as the scene replacer does); the flow runs only on stageName (a stage name such as "Normal_0101").</summary>
        public static TutorialFlow_GearUpgrade LoadGearUpgrade(string stageName)
        {
            TutorialFlow_GearUpgrade flow = null;
            EngineHost.SceneBuilders["Mobile_Combat_Tutorial"] = scene => flow = BuildGearUpgrade(stageName);
            var load = SceneManager.LoadSceneAsync("Mobile_Combat_Tutorial", LoadSceneMode.Additive);
            EngineHost.RunUntil(() => load.isDone, 10);
            EngineHost.SceneBuilders.Remove("Mobile_Combat_Tutorial");
            Xunit.Assert.NotNull(flow);
            return flow;
        }

        static TutorialFlow_GearUpgrade BuildGearUpgrade(string stageName)
        {
            var go = new GameObject("Tutorial");
            go.SetActive(false);
            var installer = go.AddComponent<Tutorial_Combat_Installer>();
            installer.combatGuidePrefabs = new CombatGuidePrefabs();
            installer.challengeGuidePrefabs = new ChallengeGuidePrefabs();
            installer.bootcampGuidePrefabs = new BootcampGuidePrefabs();
            installer.pickGuidePrefabs = new PickGuidePrefabs();
            installer.gearUpgradeGuidePrefabs = new GearUpgradeGuidePrefabs
            {
                gearOpen = Guide<Guide_GearOpen>(),
                gearUpgrade = Guide<Guide_GearUpgrade>(),
                gearUpgradeAfter = Guide<Guide_GearUpgrade_After>(),
            };
            installer.settings = new TutorialSettings();
            var flow = MenuScene.Child<TutorialFlow_GearUpgrade>(go, "TutorialFlow_GearUpgrade");
            EngineTestAccess.Set(flow, "stageName", stageName);
            var ctx = go.AddComponent<SceneContext>();
            ctx.Installers.Add(installer);
            go.SetActive(true);
            return flow;
        }

        /// <summary>Loads Mobile_MainMenu_Tutorial additively (beside the menu scene, as the scene replacer does): its
        /// installer with the manage guide prefabs and the troop flow. The troop guide's chain: a message, the troop
        /// piece clicked, a message, the troop upgraded, then two messages (each message moves on after a second).</summary>
        public static TutorialFlow_ManageTroop LoadManageTroop()
        {
            TutorialFlow_ManageTroop flow = null;
            EngineHost.SceneBuilders["Mobile_MainMenu_Tutorial"] = scene =>
            {
                var go = new GameObject("Tutorial");
                go.SetActive(false);
                var installer = go.AddComponent<Tutorial_MainMenu_Installer>();
                installer.manageTroopGuidePrefabs = new ManageTroopGuidePrefabs
                {
                    manageTroop = Guide<Guide_ManageTroop>(Message, p => WaitFor(p, SystemEventType.MainMenu_Manage_PieceClicked), Message,
                                                           p => WaitFor(p, SystemEventType.MainMenu_Manage_TroopUpgraded), Message, Message),
                };
                installer.manageSpellGuidePrefabs = new ManageSpellGuidePrefabs { manageSpell = Guide<Guide_ManageSpell>() };
                installer.settings = new TutorialSettings();
                flow = MenuScene.Child<TutorialFlow_ManageTroop>(go, "TutorialFlow_ManageTroop");
                go.AddComponent<SceneContext>().Installers.Add(installer);
                go.SetActive(true);
            };
            var load = SceneManager.LoadSceneAsync("Mobile_MainMenu_Tutorial", LoadSceneMode.Additive);
            EngineHost.RunUntil(() => load.isDone, 10);
            EngineHost.SceneBuilders.Remove("Mobile_MainMenu_Tutorial");
            Xunit.Assert.NotNull(flow);
            return flow;
        }

        /// <summary>A guide prefab with its popup chain, one popup per step (by default a GuidePopup_Dummy that waits
        /// for ever).</summary>
        static T Guide<T>(params System.Func<GameObject, AbstractTutorialPopup>[] steps) where T : AbstractGuide
        {
            var prefab = EngineHost.CreatePrefab(typeof(T).Name);
            if (steps.Length == 0) steps = new System.Func<GameObject, AbstractTutorialPopup>[] { p => Message(p, 1e6f) };
            prefab.AddComponent<TutorialPopupChain>().popups = System.Array.ConvertAll(steps, step => step(prefab));
            return prefab.AddComponent<T>();
        }

        static AbstractTutorialPopup Message(GameObject guide) { return Message(guide, 1f); }

        static AbstractTutorialPopup Message(GameObject guide, float seconds)
        {
            var popup = MenuScene.Child<GuidePopup_Dummy>(guide, "Popup");
            EngineTestAccess.Set(popup, "delay", seconds);
            return popup;
        }

        static AbstractTutorialPopup WaitFor(GameObject guide, SystemEventType evt)
        {
            var popup = MenuScene.Child<GuidePopup_EventReceiver>(guide, "Popup_" + evt);
            popup.eventToGoNext = new SystemEvent { evt = evt };
            return popup;
        }

        /// <summary>Shared_DontDestroy's crane (with its pointing device, the pointer's and crane's raycasts, its position
        /// controller, renderer and guide), which the pause menu turns forward (after the shared camera and platform
        /// config exist).</summary>
        public static CraneDevice Crane()
        {
            var root = new GameObject("Crane");
            root.SetActive(false);
            var pointer = new GameObject("Pointer");
            pointer.transform.SetParent(root.transform);
            MenuScene.Child<Canvas>(pointer, "Canvas");
            MenuScene.Child<UnityEngine.UI.Image>(pointer, "Image");
            pointer.AddComponent<PointingRenderer>();
            pointer.AddComponent<SharedPointingRaycast>();
            pointer.AddComponent<SharedCraneRaycast>();
            var pointing = pointer.AddComponent<PointingDevice>();
            EngineTestAccess.Set(pointing, "endTr", MenuScene.Child<Transform>(pointer, "End"));
            var craneRoot = new GameObject("CraneDevice"); // a root, as its position controller wants
            craneRoot.SetActive(false);
            var crane = craneRoot.AddComponent<CraneDevice>();
            craneRoot.AddComponent<CranePositionController>();
            EngineTestAccess.Set(crane, "pointingDev", pointing);
            EngineTestAccess.Set(crane, "guidePrefab", CraneGuidePrefab());
            EngineTestAccess.Set(crane, "modelTransform", MenuScene.Child<Transform>(crane.gameObject, "Model"));
            var craneRenderer = craneRoot.AddComponent<CraneRenderer>();
            EngineTestAccess.Set(craneRenderer, "smr", MenuScene.Child<SkinnedMeshRenderer>(crane.gameObject, "Mesh"));
            EngineTestAccess.Set(craneRenderer, "mtl_normal", new Material((Shader)null));
            EngineTestAccess.Set(craneRenderer, "mtl_relocate", new Material((Shader)null));
            root.SetActive(true);
            crane.gameObject.SetActive(true);
            return crane;
        }

        /// <summary>The crane's guide: the aim images and the guide line with its sprites.</summary>
        static GameObject CraneGuidePrefab()
        {
            var prefab = EngineHost.CreatePrefab("CraneGuide");
            var aim = prefab.AddComponent<CraneGuideAim>();
            foreach (var image in new[] { "img_available", "img_invalid", "img_pick" })
                EngineTestAccess.Set(aim, image, MenuScene.Child<Image>(prefab, image));
            var line = prefab.AddComponent<CraneGuideLine>();
            EngineTestAccess.Set(line, "img_line", MenuScene.Child<Image>(prefab, "Line"));
            foreach (var sprite in new[] { "sprite_available", "sprite_invalid", "sprite_relocate" })
                EngineTestAccess.Set(line, sprite, new Sprite());
            prefab.AddComponent<CraneGuide>().container = MenuScene.Child<Transform>(prefab, "Container");
            return prefab;
        }

        /// <summary>
        /// The combat scene's four input controllers (each with its strategy, injected by the combat context; left
        /// inactive, so no drag input ticks) and the shelf's gear upgrade button, whose flags the pause menu saves
        /// and restores through InputStateStack.
        /// </summary>
        public static void CombatInput(CombatScene scene)
        {
            foreach (var strategy in new[] { typeof(CombatInputStrategy_DeploySpell), typeof(CombatInputStrategy_DeployTroop),
                                             typeof(CombatInputStrategy_PickTroop), typeof(CombatInputStrategy_UpgradeGear) })
            {
                var go = new GameObject(strategy.Name);
                go.SetActive(false);
                go.AddComponent(strategy);
                scene.Container.Inject(go.AddComponent<CombatInputController>());
            }
            var shelf = Object.FindObjectOfType<Shelf>();
            var plank = new GameObject("UpgradeButton");
            plank.SetActive(false);
            plank.transform.SetParent(shelf.transform, false);
            plank.AddComponent<Button>();
            var panel = plank.AddComponent<UpgradePanel>();
            panel.requiredText = MenuScene.Child<TMPro.TextMeshPro>(plank, "RequiredText");
            panel.panelRenderer = MenuScene.Child<MeshRenderer>(plank, "Panel");
            panel.PanelRigTransform = panel.panelRenderer.transform;
            panel.panel_active = panel.panel_normal = panel.panel_max = new Material((Shader)null);
            var button = plank.AddComponent<ResourceGainUpgradeButton>();
            EngineTestAccess.Set(button, "upgradePlankAnim", MenuScene.Child<Animation>(plank, "Plank"));
            scene.Container.Inject(button);
            plank.SetActive(true);
        }

        /// <summary>Presses and releases the headset's back button (the GearVR "Cancel" button) in the next frame.</summary>
        public static void PressBack()
        {
            var button = new ReleasedOnce();
            DeviceBackButton.GearVR.Button = button;
            EngineHost.Frame();
            Xunit.Assert.True(button.Read);
        }

        /// <summary>A device button released in the first frame it is read.</summary>
        class ReleasedOnce : IDeviceButton
        {
            public bool Read;
            public bool IsDown() { return false; }
            public bool IsHold() { return false; }
            public bool IsUp() { var up = !Read; Read = true; return up; }
        }
    }
}
