using System.Linq;
using Assets.Game.Core;
using Assets.Game.Installers;
using Assets.Game.Installers.Combat;
using Assets.Game.UI.Combat;
using Assets.Game.UI.Combat.Pieces;
using Assets.Game.UI.Cursors;
using Assets.QuaneRio.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// What the combat scene holds for the pointer: the crane floor, and the four input controllers, each with its
    /// strategy and the submit device it reads; the troop and spell strategies sit with their piece installers (each pair
    /// in a container of its own under the scene's, as both bind the deploy point markers), whose prefabs carry what the
    /// pieces read (type, renderers, effects, guides) and, as the prefabs do, colliders on the UI layer (the waiting
    /// piece's in front of the flat card's). The crane and pointer come from CombatScene.LoadSharedReplacer (or
    /// LoadPointer); a test aims the camera, which the pointer follows, and holds the submit button.
    /// </summary>
    static class CombatInputScene
    {
        /// <summary>Where the camera looks from; the piece boards stand in front of it.</summary>
        public static readonly Vector3 Eye = new Vector3(0f, 6f, -14f);

        public static void Build(CombatScene scene)
        {
            var floor = new GameObject("CraneFloor");
            floor.layer = LayerMask.NameToLayer("CraneFloor");
            floor.AddComponent<CraneFloor>();
            floor.AddComponent<BoxCollider>().size = new Vector3(20f, 0f, 20f);

            var prefabs = scene.Context.GetComponent<CombatInstaller>().settings.Prefabs;
            var troops = Scoped<TroopDeployPieceInstaller>(scene, i =>
            {
                var types = EntityTypeExtensions.PlayerTroopUnitTypes;
                i.piecePrefab = Prefab("TroopPieceFacade").AddComponent<TroopPieceFacade>();
                i.flatPicecPrefabs = types.Select(FlatPiece).ToArray();
                i.waitingPiecePrefabs = types.Select(TroopWaitingPiece).ToArray();
                i.deployPiecePrefabs = types.Select(t => Typed(Prefab("TroopDeployPiece_" + t), t, typeof(TroopDeployGuide), typeof(TroopDeployPiece)).GetComponent<TroopDeployPiece>()).ToArray();
                i.singleRangeDeployPointPrefab = prefabs.singleRangeDeployPoint;
                i.multiRangeDeployPointPrefab = prefabs.multiRangeDeployPoint;
            });
            var spells = Scoped<SpellDeployPieceInstaller>(scene, i =>
            {
                var types = EntityTypeExtensions.SpellUnitTypes;
                i.piecePrefab = Prefab("SpellPieceFacade").AddComponent<SpellPieceFacade>();
                i.waitingPiecePrefabs = types.Select(SpellWaitingPiece).ToArray();
                i.deployPiecePrefabs = types.Select(t => Typed(Prefab("SpellDeployPiece_" + t), t, typeof(SpellDeployGuide), typeof(PrefabHolder), typeof(SpellDeployPiece)).GetComponent<SpellDeployPiece>()).ToArray();
                i.singleRangeDeployPointPrefab = prefabs.singleRangeDeployPoint;
                i.multiRangeDeployPointPrefab = prefabs.multiRangeDeployPoint;
                i.spellDeploySettings = new SpellDeploySettings();
                i.trajectoryRenderer = Prefab("Trajectory", typeof(MeshRenderer), typeof(MeshFilter), typeof(TrajectoryRenderer)).GetComponent<TrajectoryRenderer>();
            });

            // The boards in front of the player: troops left, spells right.
            var board = new GameObject("CombatInput");
            board.SetActive(false);
            Controller<CombatInputStrategy_DeployTroop>(board, troops, new Vector3(-3f, 2f, -10f));
            Controller<CombatInputStrategy_DeploySpell>(board, spells, new Vector3(3f, 2f, -10f));
            Controller<CombatInputStrategy_PickTroop>(board, scene.Container, Vector3.zero);
            Controller<CombatInputStrategy_UpgradeGear>(board, scene.Container, Vector3.zero);
            board.SetActive(true);
        }

        /// <summary>Shared_DontDestroy's pointer parts alone (the event system, the Gvr pointer module and the crane), for the menu scene,
        /// loaded before it.</summary>
        public static void LoadPointer()
        {
            EngineHost.SceneBuilders["Shared_DontDestroy"] = s =>
            {
                var gvr = new GameObject("EventSystem"); // with its pointer input module
                gvr.SetActive(false);
                gvr.AddComponent<UnityEngine.EventSystems.EventSystem>();
                var cursor = new GameObject("GvrCursor");
                cursor.SetActive(false);
                cursor.transform.SetParent(gvr.transform);
                EngineTestAccess.Set(gvr.AddComponent<CustomGvrPointerInputModule>(), "cursor", cursor);
                new Assets.Game.Launcher.DeviceConnection_Daydream { gvr_laserPointer = MenuScene.Child<GvrLaserPointer>(gvr, "GvrLaserPointer") }.RegisterSingleton();
                gvr.SetActive(true);
                TutorialScene.Crane();
            };
            var load = SceneManager.LoadSceneAsync("Shared_DontDestroy", LoadSceneMode.Additive);
            EngineHost.RunUntil(() => load.isDone, 10);
            EngineHost.SceneBuilders.Remove("Shared_DontDestroy");
        }

        /// <summary>Turns the camera (which the pointer follows) from Eye to the point.</summary>
        public static void Aim(Vector3 target)
        {
            var cam = Camera.main.transform;
            cam.position = Eye;
            cam.rotation = Quaternion.LookRotation(target - Eye);
            EngineHost.Step(0.05f);
        }

        /// <summary>Holds the headset's submit button ("Fire1") down, or lets it go, for a few frames.</summary>
        public static void Hold(bool down)
        {
            if (down) EngineHost.PressedButtons.Add("Fire1");
            else EngineHost.PressedButtons.Remove("Fire1");
            EngineHost.Step(0.05f);
        }

        /// <summary>Presses on the piece, drags it to the floor point and lets it go.</summary>
        public static void Drag(Component piece, Vector3 to)
        {
            Aim(piece.transform.position);
            Hold(true);
            Aim(to);
            Hold(false);
        }

        static DiContainer Scoped<T>(CombatScene scene, System.Action<T> fill) where T : MonoInstaller
        {
            var container = new DiContainer(scene.Container);
            var installer = new GameObject(typeof(T).Name).AddComponent<T>();
            fill(installer);
            container.Inject(installer);
            installer.InstallBindings();
            return container;
        }

        static void Controller<T>(GameObject board, DiContainer container, Vector3 position) where T : AbstractCombatInputStrategy
        {
            var go = new GameObject(typeof(T).Name);
            go.transform.SetParent(board.transform, false);
            go.transform.position = position;
            go.AddComponent<T>();
            go.AddComponent<CombatInputDevice_Submit>();
            go.AddComponent<CombatInputController>();
            container.InjectGameObject(go);
        }

        static TroopFlatPiece FlatPiece(EntityType type)
        {
            var prefab = Ui(Prefab("TroopFlatPiece_" + type), new Vector3(1f, 1f, 0.1f));
            var piece = Typed(prefab, type, typeof(TroopFlatPiece)).GetComponent<TroopFlatPiece>();
            EngineTestAccess.Set(piece, "renderer_available", MenuScene.Child<MeshRenderer>(prefab, "Available"));
            EngineTestAccess.Set(piece, "renderer_disabled", MenuScene.Child<MeshRenderer>(prefab, "Disabled"));
            var anim = MenuScene.Child<Animator>(prefab, "unit_anim");
            EngineTestAccess.Set(piece, "unit_active_anim", anim);
            EngineTestAccess.Set(piece, "unit_active", anim.gameObject);
            return piece;
        }

        static TroopWaitingPiece TroopWaitingPiece(EntityType type)
        {
            var prefab = Ui(Prefab("TroopWaitingPiece_" + type), new Vector3(1.2f, 1.2f, 1f));
            var effect = prefab.AddComponent<TroopWaitingPieceEffect>();
            EngineTestAccess.Set(effect, "cooltimeReadyEffectPrefab", SpellScene.PooledEffect("WaitingPiece_TroopCooltimeReady"));
            EngineTestAccess.Set(effect, "prepareEffectPrefab", SpellScene.PooledEffect("WaitingPiece_TroopDeployReady"));
            return Typed(prefab, type, typeof(MeshRenderer), typeof(Animator), typeof(TroopWaitingPiece)).GetComponent<TroopWaitingPiece>();
        }

        static SpellWaitingPiece SpellWaitingPiece(EntityType type)
        {
            var prefab = Ui(Prefab("SpellWaitingPiece_" + type), new Vector3(1f, 1f, 1f));
            prefab.SetActive(false); // the strategy shows it once its deploy piece is there
            prefab.AddComponent<SpellWaitingPieceEffect>();
            var sprite = new Sprite();
            typeof(Sprite).GetProperty("uv").SetValue(sprite, new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) });
            MenuScene.Child<SpriteRenderer>(prefab, "Icon").sprite = sprite;
            var piece = Typed(prefab, type, typeof(SpellWaitingPiece)).GetComponent<SpellWaitingPiece>();
            EngineTestAccess.Set(piece, "pieceMeshRenderer", MenuScene.Child<MeshRenderer>(prefab, "Piece"));
            EngineTestAccess.Set(piece, "twinklingAnimCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
            return piece;
        }

        static GameObject Ui(GameObject prefab, Vector3 size)
        {
            prefab.layer = LayerMask.NameToLayer("UI");
            prefab.AddComponent<BoxCollider>().size = size;
            return prefab;
        }

        static GameObject Typed(GameObject prefab, EntityType type, params System.Type[] components)
        {
            EngineTestAccess.Set(prefab.GetComponent<EntityTypeHolder>() ?? prefab.AddComponent<EntityTypeHolder>(), "entityType", type);
            foreach (var c in components) prefab.AddComponent(c);
            return prefab;
        }

        static GameObject Prefab(string name, params System.Type[] components)
        {
            var go = EngineHost.CreatePrefab(name);
            foreach (var c in components) go.AddComponent(c);
            return go;
        }
    }
}
