/*
 * Builds the combat scene's objects in code for tests and runs them through a Zenject
 * SceneContext. Load first registers the stage as a LaunchableStage, then Build creates the shared
 * objects, both spawn region groups, the shelf, the combat UI and the installers with their prefab
 * placeholders, and finally runs the context. Objects made through Scene start inactive and are
 * kept in the built list; they are switched on only after Context.Run, so their Awake and OnEnable
 * come after injection. Private serialized fields are filled by reflection through Serialized,
 * which walks the type hierarchy. Once built, tests drive frames with RunUntilState, start combat
 * with FireBackgroundStartEvent and load the transit scene with LoadSharedReplacer.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Assets.Game.AI.Actors;
using Assets.Game.AI.Steering;
using Assets.Game.Arena;
using Assets.Game.Core;
using Assets.Game.Effects;
using Assets.Game.Entities;
using Assets.Game.Installers;
using Assets.Game.Installers.Combat;
using Assets.Game.Installers.Sounds;
using Assets.Game.Main;
using Assets.Game.Sounds;
using Assets.Game.Sounds.Channels;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.Game.Towers;
using Assets.Game.UI.Combat.DeployBoards;
using Assets.Game.UI.Combat.Panels;
using Assets.Game.Util;
using Assets.QuaneRio.MathLib;
using UnityEditor.Events;
using UnityEngine;
using Xunit;
using YounGenTech.HealthScript;
using Zenject;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The objects the combat scene (Mobile_Combat) holds, built in code: prefab placeholders carrying the
    /// components each binding needs, the Alpha/Bravo spawn region groups, the shelf, the combat UI views and the
    /// scene's own installers, run through a SceneContext. The shared objects (coroutine runner, UI manager, system
    /// events) come from Shared_DontDestroy in the game and are created here as scene objects.
    /// Usage: <c>var scene = CombatScene.Load("w1/Normal_0101");</c> after <c>EngineTest.InstallDataSheets()</c>.
    /// </summary>
    public sealed class CombatScene
    {
        /// <summary>
        /// Assigned near the end of Build and null before that; Container reads through it, so
        /// neither can be used until the scene is built.
        /// </summary>
        public SceneContext Context;
        public DiContainer Container { get { return Context.Container; } }
        /// <summary>
        /// These shortcuts read the game's static Instance properties, not anything stored on this
        /// object, so they show whatever instance the game last set.
        /// </summary>
        public MainController Main { get { return MainController.Instance; } }
        public WorldModel World { get { return WorldModel.Instance; } }
        public StandalonePlayer Player { get { return StandalonePlayer.Instance; } }
        public ComputerPlayer Computer { get { return ComputerPlayer.Instance; } }
        /// <summary>
        /// Set by Region in Build: Alpha's tower stands at z = -6 and Bravo's at z = +6, facing
        /// each other across the origin.
        /// </summary>
        public SpawnRegionGroup Alpha, Bravo;

        /// <summary>Registers the stage as the stage select does (StageKey.LoadModel → LaunchableStageRegistry) and
        /// builds and runs the combat scene. stageName is a path under Resources/Stages (e.g. "w1/Normal_0101").
        /// computer: the ComputerPlayer's strategy (Bot plays the stage's waves, Dummy does nothing).</summary>
        public static CombatScene Load(string stageName, PlayerType computer = PlayerType.Bot)
        {
            // The stage goes into the registry before Build, so it is already registered when
            // Context.Run runs the installers.
            RegisterStage(stageName);
            var scene = new CombatScene();
            scene.Build(stageName, computer);
            return scene;
        }

        public static void RegisterStage(string stageName)
        {
            var key = StageKey.FromName(stageName);
            StageModel model; ConfigModel config; OverrideConfig over; string err;
            // The loader's error becomes the assertion message, so a missing stage fails the test
            // with text such as "Cannot find Stage='w1/Normal_0199'" rather than failing later
            // inside the installers.
            Assert.True(key.LoadModel(out model, out config, out over, out err), err);
            // The registered stage bundles the model, the key, the overrides and the config, all
            // taken from one LoadModel call.
            LaunchableStageRegistry.Register(new LaunchableStage(model, key, over, config));
        }

        /// <summary>Fires the combat background's fold animation event (FoldableField.OnStartCombat), which starts
        /// stages whose autoStart is not Nothing.</summary>
        public void FireBackgroundStartEvent()
        {
            // A fresh FoldableField on a new object is used rather than one found in the scene;
            // the method is looked up as a non-public instance method, so if it is renamed
            // GetMethod returns null and Invoke throws.
            var field = new GameObject("Background_Field").AddComponent<Assets.Game.UI.Backgrounds.FoldableField>();
            // An animation event calls the method by name.
            typeof(Assets.Game.UI.Backgrounds.FoldableField).GetMethod("OnStartCombat", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(field, null);
        }

        /// <summary>Loads Shared_DontDestroy's scene replacer beside the combat scene (the result screens transit
        /// through it), with what a transit drives (camera fade, loading view, device buttons, and what the crane pointer
        /// reads: the game camera, the launcher's Daydream devices, the Gvr pointer module), and
        /// returns it.</summary>
        public static Assets.Game.UI.Scenes.SceneReplacer LoadSharedReplacer()
        {
            // Captured by the builder closure below and assigned only when the scene builder runs
            // during the load; it stays null if the load does not finish within the frame limit.
            Assets.Game.UI.Scenes.SceneReplacer replacer = null;
            // The builder is keyed by scene name, so LoadSceneAsync runs it in place of a scene
            // file; it is removed after the load so later loads of that name do not run it again.
            EngineHost.SceneBuilders["Shared_DontDestroy"] = s =>
            {
                var root = new GameObject("Shared_DontDestroy");
                // The root stays inactive while components and children are added, so nothing
                // under it wakes until the SetActive(true) below, by which time every field is
                // set.
                root.SetActive(false);
                root.AddComponent<VRStandardAssets.Utils.VRCameraFade>();
                root.AddComponent<Assets.QuaneRio.UI.Devices.DeviceBackButton>();
                root.AddComponent<Assets.QuaneRio.UI.Devices.DevicePauseButton>();
                MenuScene.Child<Camera>(root, "GameCamera");
                // Registers the Daydream device connection as a singleton, pointing at a laser
                // pointer child created under the root.
                new Assets.Game.Launcher.DeviceConnection_Daydream { gvr_laserPointer = MenuScene.Child<GvrLaserPointer>(root, "GvrLaserPointer") }.RegisterSingleton();
                var gvr = MenuScene.Child<Assets.Game.UI.Cursors.CustomGvrPointerInputModule>(root, "GvrPointerInputModule");
                var cursor = Child(gvr.gameObject, "GvrCursor");
                cursor.SetActive(false);
                // The cursor object is inactive and is stored in the module's private cursor field
                // before the root is activated.
                Serialized(gvr, "cursor", cursor);
                var loading = MenuScene.Child<AudioSource>(root, "LoadingView").gameObject.AddComponent<Assets.Game.UI.Loadings.LoadingView>();
                replacer = MenuScene.Child<Assets.Game.UI.Scenes.SceneReplacer>(root, "SceneReplacer");
                Serialized(replacer, "settings", new Assets.Game.UI.Scenes.SceneReplaceSettings());
                root.SetActive(true);
                // Called by hand because no context runs initializables for this built scene.
                loading.Initialize(); // as the shared context's initializables run
                TutorialScene.Crane();
            };
            // Loaded additively so the already built combat scene stays loaded beside it.
            var load = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Shared_DontDestroy", UnityEngine.SceneManagement.LoadSceneMode.Additive);
            // At most 10 frames are run; if the load is still pending, the builder may not have
            // run and replacer is returned as null.
            EngineHost.RunUntil(() => load.isDone, 10);
            EngineHost.SceneBuilders.Remove("Shared_DontDestroy");
            return replacer;
        }

        /// <summary>Runs frames until the combat is in the given state (false when it never gets there).</summary>
        public bool RunUntilState(GameStates state, int maxFrames = 3000)
        {
            // The predicate is checked each frame against MainController.Instance's settings, so
            // Build must have run first; it returns false after maxFrames (3000 by default)
            // without the state.
            return EngineHost.RunUntil(() => Main.settings.State == state, maxFrames);
        }

        /// <summary>
        /// The order matters: the objects the combat loop calls exist first, then the arena and UI,
        /// then the installers; the context runs last, and the scene objects are activated only
        /// after it.
        /// </summary>
        void Build(string stageName, PlayerType computer)
        {
            // Shared_DontDestroy's objects the combat loop calls (loaded, hence awake, before the combat scene).
            new GameObject("CoroutineRunner").AddComponent(typeof(CoroutineRunner));
            // Unlike the objects made through Scene, these are created active and are not in
            // built, so they are awake before the installers run.
            MenuScene.Shared();
            new GameObject("SystemEventDispatcher").AddComponent<SystemEventDispatcher>();
            MenuScene.LoadDatabases();
            // The music object stays inactive until its two audio sources are assigned, so
            // MusicManager wakes with them in place.
            var music = new GameObject("MusicManager");
            music.SetActive(false);
            var musicSources = new[] { music.AddComponent<AudioSource>(), music.AddComponent<AudioSource>() };
            music.AddComponent<Assets.Game.Sounds.MusicManager>().sources = musicSources;
            music.SetActive(true);
            // Made through Scene, so it stays inactive until the context has run.
            Scene("SaluteLauncher").AddComponent<SaluteLauncher>();

            // The arena: both teams' spawn region groups with their tower place and troop points.
            Alpha = Region(Team.Alpha, -6f);
            // With z = 6, Bravo's tower is at (0,0,6) and its troop point at (0,0,3); Alpha
            // mirrors it on the negative side.
            Bravo = Region(Team.Bravo, 6f);

            var shelf = Scene("Shelf");
            // Box gives the shelf a skinned mesh 4 units tall; the shelf rises by this height.
            Box(shelf, 4f);
            // The BuildEffect is marked as the shelf's and given an empty fog transform array.
            Serialized(shelf.AddComponent<BuildEffect>(), "elemType", BuildEffect.ElemType.Shelf).fogTrs = new Transform[0];
            shelf.AddComponent<Shelf>();
            // Six cylinders, named Cylinder_1 to Cylinder_6, each with Lower and Upper child
            // transforms that go into its config.
            for (int i = 0; i < 6; i++)
            {
                var cylinder = Child(shelf, "Cylinder_" + (i + 1));
                Serialized(cylinder.AddComponent<ShelfCylinder>(), "config", new ShelfCylinder.Config
                {
                    lower = Child(cylinder, "Lower").transform, upper = Child(cylinder, "Upper").transform,
                });
            }

            Scene("SteeringBehaviourManager").AddComponent(typeof(Assets.Game.AI.Steering.SteeringBehaviourManager));
            // This facade is passed to the combat installer's settings below rather than being
            // looked up.
            var gameWorldFacade = Scene("GameWorldFacade").AddComponent<GameWorldFacade>();

            // The combat UI: the manager with its in-scene combat view; the other views come from installers.
            var ui = Scene("CombatUIManager");
            var combatView = Child(ui, "CombatView").AddComponent<CombatView>();
            // The cost panel entries point at the same Shelf component the installer settings use.
            CostPanel(combatView, shelf.GetComponent<Shelf>());
            foreach (var curve in new[] { "cylinderAnimCurve_CooltimeReady", "cylinderAnimCurve_CooltimeStart" })
                Serialized(combatView, curve, new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
            // The wave bar tells the computer when its random waves may be planned.
            var waveBar = Child(combatView.gameObject, "EnemyWaveBar");
            // The wave bar is inactive while its fields are filled, so its Awake sees the tooltip,
            // icon and wave prefabs.
            waveBar.SetActive(false);
            var bar = waveBar.AddComponent<Assets.Game.UI.Combat.EnemyWaveBar>();
            bar.WaveTooltip = Child(waveBar, "WaveTooltip").AddComponent<Assets.Game.UI.Combat.WaveAlarmTooltip>();
            Serialized(bar, "endPointIcon", Child(waveBar, "EndPointIcon").AddComponent<UnityEngine.UI.Image>());
            // One slot per BackgroundType value, all null; only the array length matches the enum.
            Serialized(bar, "endPointIconSprites", new Sprite[Enum.GetValues(typeof(BackgroundType)).Length]);
            foreach (var wave in new[] { "bossWavePrefab", "normalWavePrefab", "randomUnitWavePrefab" })
                Serialized(bar, wave, Prefab(wave, typeof(RectTransform)));
            waveBar.SetActive(true);
            // Serialized returns the manager it filled, so the chained assignment sets
            // inputControllers on the same component, here to an empty array.
            Serialized(ui.AddComponent<CombatUIManager>(), "combat", combatView).inputControllers = new Assets.Game.UI.Combat.CombatInputController[0];

            // The scene's installers.
            var installers = Scene("Installers");
            var combat = installers.AddComponent<CombatInstaller>();
            // StageName is the same path passed to Load; the main controller starts in
            // WaitingToStart; Alpha is the standalone player and Bravo the computer player, using
            // the strategy chosen in Load.
            combat.settings = new CombatInstaller.Settings
            {
                Stage = new CombatInstaller.Settings.StageConfig { StageName = stageName },
                MainController = new CombatInstaller.Settings.MainControllerConfig
                {
                    Prefab = Prefab("MainControllerHooks", typeof(MainControllerHooks)),
                    Settings = new MainController.Settings { State = GameStates.WaitingToStart },
                },
                Prefabs = new CombatInstaller.Settings.PrefabConfig
                {
                    singleRangeDeployPoint = Prefab("SingleRangeDeployPoint", typeof(Assets.Game.Decks.DeployRegion.SingleRangeDeployPoint)).GetComponent<Assets.Game.Decks.DeployRegion.SingleRangeDeployPoint>(),
                    multiRangeDeployPoint = Prefab("MultiRangeDeployPoint", typeof(Assets.Game.Decks.DeployRegion.MultiRangeDeployPoint)).GetComponent<Assets.Game.Decks.DeployRegion.MultiRangeDeployPoint>(),
                    playerAlpha = Player_(typeof(StandalonePlayer), Team.Alpha) as StandalonePlayer,
                    playerBravo = Player_(typeof(ComputerPlayer), Team.Bravo) as ComputerPlayer,
                    cooltimeManager = Prefab("CooltimeManager", typeof(CooltimeManager)).GetComponent<CooltimeManager>(),
                },
                computerPlayerSettings = new ComputerPlayerSettings { playerMode = computer },
                gameWorldFacade = gameWorldFacade,
                shelf = shelf.GetComponent<Shelf>(),
            };
            installers.AddComponent<GameInstaller>().worldPrefab = Prefab("World", typeof(WorldFacade)).GetComponent<WorldFacade>();
            installers.AddComponent<WorldInstaller>().entityPoolPrefab = Prefab("EntityPool", typeof(EntityPoolFacade)).GetComponent<EntityPoolFacade>();
            // An empty prefab config: the installer is given no entity pool prefabs.
            installers.AddComponent<EntityPoolInstaller>().prefabs = new EntityPoolInstaller.PrefabConfig();
            // Entity prefabs are registered as resources and named in the installer's fields by
            // EntityPrefabs.
            EntityPrefabs(installers.AddComponent<EntityInstaller>());
            var effects = installers.AddComponent<EffectPoolInstaller>();
            var effectPools = new List<GameObject>();
            var combatEffects = Prefab("CombatEffectPool", typeof(CombatEffectPool)).GetComponent<CombatEffectPool>();
            // Seven slots, each given its own effect prefab; only killReward uses
            // KillRewardEffect. Each call also adds a matching pool prefab to effectPools.
            foreach (var slot in new[] { "troopDeadSmoke", "actorHit", "killReward", "healthBarHit", "cylinderCloseEffect", "resourceUpgradeEffect", "starEffect" })
                Serialized(combatEffects, slot, EffectPoolPrefab(slot, effectPools, slot == "killReward" ? typeof(KillRewardEffect) : typeof(BaseEffect)));
            // The fog effect arrays get one null entry per BackgroundType value.
            var backgrounds = Enum.GetValues(typeof(BackgroundType)).Length;
            Serialized(combatEffects, "towerBuildFogEffects", new GameObject[backgrounds]);
            Serialized(combatEffects, "shelfBuildFogEffects", new GameObject[backgrounds]);
            effects.effectPoolGroupPrefab = Prefab("EffectPoolGroup", typeof(EffectPoolGroup)).GetComponent<EffectPoolGroup>();
            // The pools collected above become the group's predefined pools, one per combat effect
            // slot.
            effects.effectPoolGroupPrefab.predefinedPoolPrefabs = effectPools.ToArray();
            effects.combatEffectPool = combatEffects;
            effects.uiEffectPool = Prefab("UIEffectPool", typeof(UIEffectPool)).GetComponent<UIEffectPool>();
            var colors = installers.AddComponent<CombatEffectInstaller>();
            // Every public instance field of the installer gets a new instance of its own type, so
            // each field type needs a public parameterless constructor or Activator throws.
            foreach (var f in typeof(CombatEffectInstaller).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var colorSettings = Activator.CreateInstance(f.FieldType);
                var curve = f.FieldType.GetField("curve");
                // Only settings types with a public field named curve get one, set to a straight
                // ramp from 0 to 1.
                if (curve != null) curve.SetValue(colorSettings, new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
                f.SetValue(colors, colorSettings);
            }
            var views = installers.AddComponent<CombatInterfaceInstaller>();
            // The ready view prefab gets its stage number text, start text and an Animation
            // component.
            var ready = views.readyViewPrefab = Prefab("CombatReadyView", typeof(CombatReadyView)).GetComponent<CombatReadyView>();
            ready.stageNumText = Child(ready.gameObject, "StageNumText").AddComponent<TMPro.TextMeshPro>();
            ready.startText = Child(ready.gameObject, "StartText").AddComponent<TMPro.TextMeshPro>();
            ready.gameObject.AddComponent<Animation>();
            // Both finish views are built by FinishView, which adds the extra parts each type
            // needs.
            views.winViewPrefab = FinishView<CombatWinView>();
            views.loseViewPrefab = FinishView<CombatLoseView>();
            views.ingameMenuViewPrefab = Prefab("InGameMenuView", typeof(InGameMenuView)).GetComponent<InGameMenuView>();
            views.ingameMenuViewPrefab.headerText = Child(views.ingameMenuViewPrefab.gameObject, "HeaderText").AddComponent<UnityEngine.UI.Text>();
            var audio = installers.AddComponent<CombatAudioInstaller>();
            // The voice and melee hit channels each pool a single audio channel prefab built by
            // Channel.
            audio.defaultVoiceChannelPrefab = Channel<VoiceChannel>();
            audio.attackVoiceChannelGroupPrefab = Prefab("AttackVoiceChannelGroup", typeof(AttackVoiceChannelGroup)).GetComponent<AttackVoiceChannelGroup>();
            audio.meleeHitChannelPrefab = Channel<MeleeHitChannel>();
            // Project-wide settings the scene's objects are injected with.
            var settings = installers.AddComponent<DefaultSettingsInstaller>();
            // Entity status displays are turned off for towers and troops.
            settings.entityInformationSettings = new EntityInformationSettings { showTowerstatus = false, showTroopStatus = false };
            settings.troopShelfSettings = new TroopShelfSettings();
            installers.AddComponent<CommonInstaller>().settings = new CommonSettings();
            var clips = installers.AddComponent<AudioClipInstaller>();
            clips.soundEffectAssets = new SoundEffectAssets();
            clips.uiClipAssets = new UIClipAssets();
            clips.characterAssets = new CharacterClipAssets();

            Context = installers.AddComponent<SceneContext>();
            // With autoRun off, the context does nothing on its own, so all installers can be
            // added before the explicit Run below.
            Context.autoRun = false;
            // Every MonoInstaller on the Installers object is added in the order GetComponents
            // returns them, CombatInstaller first.
            foreach (var installer in installers.GetComponents<MonoInstaller>())
                Context.Installers.Add(installer);
            // Installers is itself a Scene object and still inactive here, so the context is run
            // by hand while the rest of the scene sleeps.
            Context.Run();
            // Activating after Run lets every built object wake already injected, the Installers
            // object included.
            foreach (var go in built) go.SetActive(true);
        }

        /// <summary>
        /// Every object made through Scene, in creation order; Build activates them all once the
        /// context has run.
        /// </summary>
        readonly List<GameObject> built = new List<GameObject>();

        /// <summary>
        /// New objects start inactive and are recorded, so activation is deferred to the end of
        /// Build.
        /// </summary>
        GameObject Scene(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            built.Add(go);
            return go;
        }

        /// <summary>An effect prefab (a BaseEffect) and the pool prefab of the same name the effect pool group
        /// holds for it; returns the effect prefab.</summary>
        static GameObject EffectPoolPrefab(string name, List<GameObject> pools, Type type)
        {
            // The effect prefab carries the given component type; killReward also gets a
            // KillReward child with a label, wired into KillRewardEffect.
            var effect = Prefab(name, type);
            if (type == typeof(KillRewardEffect))
            {
                var reward = Child(effect, "KillReward").AddComponent<Assets.Game.UI.Combat.KillReward>();
                reward.label = Child(reward.gameObject, "Label").AddComponent<TMPro.TextMeshPro>();
                effect.GetComponent<KillRewardEffect>().KillReward = reward;
            }
            // The pool prefab has the same name as its effect and a pool size of 1.
            var pool = Prefab(name);
            Serialized(pool.AddComponent<EffectPool>(), "prefab", effect);
            Serialized(pool.GetComponent<EffectPool>(), "size", 1);
            pools.Add(pool);
            return effect;
        }

        /// <summary>A sound channel prefab with one audio channel prefab to pool.</summary>
        static T Channel<T>() where T : BaseChannel
        {
            // The pooled audio channel prefab spawns SoundEffect prefabs through its
            // SpawnableSoundEffectPool.
            var chan = Prefab("AudioChannel", typeof(AudioSource), typeof(SpawnableSoundEffectPool), typeof(AudioChannel));
            chan.GetComponent<SpawnableSoundEffectPool>().Prefab = Prefab("SoundEffect", typeof(AudioSource), typeof(SpawnableSoundEffect));
            var channel = Prefab(typeof(T).Name, typeof(T)).GetComponent<T>();
            // The channel starts with no live channels and one prefab to create them from.
            Serialized(channel, "channels", new AudioChannel[0]);
            Serialized(channel, "chanPrefabs", new[] { chan });
            return channel;
        }

        /// <summary>The combat view's cost panel: a cost text, cost mesh and cooldown slider per player troop.</summary>
        static void CostPanel(CombatView view, Shelf shelf)
        {
            // The three arrays are parallel, indexed in PlayerTroopUnitTypes order; each child
            // object also names its troop through an EntityTypeHolder.
            var troops = EntityTypeExtensions.PlayerTroopUnitTypes;
            var texts = new TMPro.TMP_Text[troops.Length];
            var meshes = new MeshFilter[troops.Length];
            var sliders = new UnityEngine.UI.Slider[troops.Length];
            for (int i = 0; i < troops.Length; i++)
            {
                texts[i] = Typed<TMPro.TextMeshPro>(view.gameObject, "Cost_" + troops[i], troops[i]);
                meshes[i] = Typed<MeshFilter>(view.gameObject, "CostMesh_" + troops[i], troops[i]);
                // The cost mesh object also needs a renderer next to its filter.
                meshes[i].gameObject.AddComponent<MeshRenderer>();
                sliders[i] = Typed<UnityEngine.UI.Slider>(view.gameObject, "Cooldown_" + troops[i], troops[i]);
            }
            Serialized(view, "UnitCostTexts", texts);
            Serialized(view, "UnitCostMeshFilters", meshes);
            Serialized(view, "UnitCooldownSliders", sliders);
            // Placeholder prefabs with no components for the active and normal cost looks.
            Serialized(view, "unitCostActivePrefab", Prefab("CostActive"));
            Serialized(view, "unitCostNormalPrefab", Prefab("CostNormal"));
            Serialized(view, "unitShelf", shelf);
            Serialized(view, "playTimeText", Child(view.gameObject, "PlayTime").AddComponent<TMPro.TextMeshPro>());
        }

        /// <summary>
        /// Makes a named child tagged with the entity type and returns the component added to it.
        /// </summary>
        static T Typed<T>(GameObject parent, string name, EntityType type) where T : Component
        {
            var go = Child(parent, name);
            Serialized(go.AddComponent<EntityTypeHolder>(), "entityType", type);
            return go.AddComponent<T>();
        }

        static T FinishView<T>() where T : Component
        {
            // The view is added to the prefab root; the cast to BaseCombatFinishView means T must
            // derive from it, otherwise view is null and the next line throws.
            var prefab = Prefab(typeof(T).Name);
            Child(prefab, "BackgroundImage").AddComponent<Animation>();
            var view = prefab.AddComponent<T>() as BaseCombatFinishView;
            // Each label sits under its shadow copy (a text on the parent).
            view.stageNumText = Shadowed(prefab, "StageNumText");
            view.goldRewardText = Shadowed(prefab, "GoldRewardText");
            view.playTimeText = Child(prefab, "PlayTimeText").AddComponent<TMPro.TextMeshPro>();
            view.goToWorldMapButton = FinishButton(prefab, "GoToWorldMapButton");
            view.goToManageButton = FinishButton(prefab, "GoToManageButton");
            view.manageNoticeIcon = Child(prefab, "ManageNoticeIcon").AddComponent<UnityEngine.UI.Image>();
            // Only the lose view gets the info panel, info text and retry button; every other view
            // goes through the win branch.
            var lose = view as CombatLoseView;
            if (lose != null)
            {
                Child(prefab, "InfoPanel").AddComponent<Animation>();
                lose.infoText = Child(prefab, "InfoText").AddComponent<TMPro.TextMeshPro>();
                lose.retryButton = FinishButton(prefab, "RetryButton");
            }
            else
            {
                // The parts CombatWinView.AutoConnect looks up by name.
                foreach (var text in new[] { "HeaderText_Troop", "HeaderText_Skill", "HeaderText_Congratulations", "Text_Name", "Text_Perfect",
                                             "text_title", "totalStarNumText", "PerfectStarText", "NextUnlockText" })
                    Child(prefab, text).AddComponent<TMPro.TextMeshPro>();
                // Two images, Image_Perfect and circle_gauge, complete the parts the win view
                // finds by name.
                foreach (var image in new[] { "Image_Perfect", "circle_gauge" })
                    Child(prefab, image).AddComponent<UnityEngine.UI.Image>();
                // One card image per unlockable troop and spell, each naming its entity.
                var cards = new List<EntityType>(EntityTypeExtensions.PlayerTroopUnitTypes);
                cards.AddRange(EntityTypeExtensions.SpellUnitTypes);
                foreach (var images in new[] { "Images", "Images_small" })
                {
                    var group = Child(prefab, images);
                    foreach (var card in cards) Typed<UnityEngine.UI.Image>(group, "Card_" + card, card);
                }
                Child(prefab, "AdditionalPanel").AddComponent<Animation>();
                foreach (var panel in new[] { "TotalStarPanel", "NewPanel", "unlock_effect" })
                    Child(prefab, panel);
                // Stars are numbered 1 to 3, so star 2 gives star_2_on, star_2_ghost,
                // NewStarEffect_move02, new_star_effect_2 and so on.
                for (int i = 1; i <= 3; i++)
                {
                    foreach (var star in new[] { "star_{0}_on", "star_{0}_ghost", "NewStarEffect_move0{0}" })
                        Child(prefab, string.Format(star, i));
                    foreach (var star in new[] { "new_star_effect_{0}", "new_star_effect_bang_{0}" })
                        Child(prefab, string.Format(star, i)).AddComponent<Animation>();
                    // The star's appear clip plays by itself each time its effect object is shown.
                    Child(prefab, string.Format("star_effect_{0}", i)).AddComponent<Animation>().clip = new AnimationClip { name = "StarEffect_" + i };
                    Child(prefab, string.Format("star_{0}_desc", i)).AddComponent<UnityEngine.UI.Image>();
                }
                // Casting through object lets the generic view be cast to the concrete win view
                // type.
                var win = (CombatWinView)(object)view;
                win.goToNextStageButton = FinishButton(prefab, "GoToNextStageButton");
                // Each star's gold description sprite is an empty Sprite.
                win.star1_desc_gold = new Sprite(); win.star2_desc_gold = new Sprite(); win.star3_desc_gold = new Sprite();
            }
            // AutoConnect (Awake) finds the parts by name once the view is instantiated.
            return (T)(object)view;
        }

        /// <summary>
        /// Builds Name_Shadow, a text under the parent, with the real label Name as its child, and
        /// returns the child.
        /// </summary>
        static TMPro.TMP_Text Shadowed(GameObject parent, string name)
        {
            var shadow = Child(parent, name + "_Shadow");
            shadow.AddComponent<TMPro.TextMeshPro>();
            return Child(shadow, name).AddComponent<TMPro.TextMeshPro>();
        }

        /// <summary>
        /// Each finish button also carries an Animator and an Image, alongside the Button that is
        /// returned.
        /// </summary>
        static UnityEngine.UI.Button FinishButton(GameObject parent, string name)
        {
            var go = Child(parent, name);
            go.AddComponent<Animator>();
            go.AddComponent<UnityEngine.UI.Image>();
            return go.AddComponent<UnityEngine.UI.Button>();
        }

        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            // The parent's transform is not kept in world space, so the child starts at zero local
            // position and rotation.
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static GameObject Prefab(string name, params Type[] components)
        {
            // The placeholder comes from EngineHost.CreatePrefab; the listed components are added
            // in order.
            var go = EngineHost.CreatePrefab(name);
            foreach (var c in components) go.AddComponent(c);
            return go;
        }

        static T Serialized<T>(T target, string field, object value)
        {
            // GetField with NonPublic does not return private fields declared on base classes, so
            // each base type is searched in turn; the first match, nearest the runtime type, wins.
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                // SetValue throws if the value's type does not fit the field; the target is
                // returned so calls can chain.
                if (f != null) { f.SetValue(target, value); return target; }
            }
            // A misspelt or renamed field fails here with the type name and field name instead of
            // passing silently.
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>A skinned mesh whose bounds give the object its height (towers and the shelf rise by it).</summary>
        static void Box(GameObject go, float height)
        {
            var smr = go.AddComponent<SkinnedMeshRenderer>();
            // The bounds centre sits at half the height so the mesh spans y from 0 to height; for
            // a height of 4 the centre is at y = 2 and the size in y is 4.
            smr.sharedMesh = new Mesh { bounds = new Bounds(new Vector3(0, height / 2, 0), new Vector3(1, height, 1)) };
        }

        /// <summary>
        /// For Alpha, with z = -6: tower at (0,0,-6), troop point at (0,0,-3), and area regions
        /// centred at z = -4.5 and 9 deep, so they cover z from -9 to 0.
        /// </summary>
        SpawnRegionGroup Region(Team team, float z)
        {
            // Active from the start (plain markers with no injection), so scene searches find them while the
            // context runs, as in the loaded scene.
            var go = new GameObject("SpawnRegionGroup_" + team);
            var group = go.AddComponent<SpawnRegionGroup>();
            group.team = team;
            group.tower = Child(go, "Tower").transform;
            group.tower.position = new Vector3(0, 0, z);
            var point = Child(go, "TroopPoint").transform;
            point.position = new Vector3(0, 0, z * 0.5f);
            group.troopPoints = new[] { point };
            // Every SpawnRegionCategory gets a child with a SpawnRegion; only categories whose
            // names end in Area get a layer, renderer and collider.
            foreach (SpawnRegionCategory category in Enum.GetValues(typeof(SpawnRegionCategory)))
            {
                var region = Child(go, category.ToString());
                region.AddComponent<SpawnRegion>().category = category;
                if (!category.ToString().EndsWith("Area")) continue;
                // A unit quad on the Spawn layer (shown while a piece is held), scaled over the team's half (the player's
                // spells reach the whole field).
                region.layer = LayerMask.NameToLayer("Spawn");
                region.AddComponent<MeshRenderer>();
                // The collider has zero height, so it is a flat unit quad that the scale below
                // stretches.
                region.AddComponent<BoxCollider>().size = new Vector3(1f, 0f, 1f);
                // Only the player's SpellArea is centred at z = 0 and 18 deep, so it covers the
                // whole field from -9 to 9.
                bool field = team == Team.Alpha && category == SpawnRegionCategory.SpellArea;
                region.transform.position = new Vector3(0, 0, field ? 0 : z * 0.75f);
                region.transform.localScale = new Vector3(8f, 1f, field ? 18f : Math.Abs(z) * 1.5f);
            }
            return group;
        }

        static AbstractPlayer Player_(Type type, Team team)
        {
            // The prefab is named Player_Alpha or Player_Bravo, and its private team field is set
            // on the player component.
            var prefab = Prefab("Player_" + team, type);
            var player = (AbstractPlayer)prefab.GetComponent(type);
            Serialized(player, "team", team);
            return player;
        }

        /// <summary>One prefab per EntityInstaller field (named after its EntityType), registered as a resource
        /// under Prefabs/Entities/&lt;type&gt; and carrying the components its category needs, with Health.OnDeath
        /// wired to Entity.OnDeath as the prefabs' inspector did.</summary>
        static void EntityPrefabs(EntityInstaller installer)
        {
            foreach (var field in typeof(EntityInstaller).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Only EntityConfig fields are handled; a field whose name does not parse as an
                // EntityType gets an empty config.
                if (field.FieldType != typeof(EntityInstaller.EntityConfig)) continue;
                EntityType type;
                if (!Enum.TryParse(field.Name, out type))
                {
                    field.SetValue(installer, new EntityInstaller.EntityConfig()); // a slot left empty in the inspector
                    continue;
                }
                var path = "Prefabs/Entities/" + type;
                // The config and the resource share the path Prefabs/Entities/ plus the type name,
                // so the installer's load finds the prefab registered on the next line.
                field.SetValue(installer, new EntityInstaller.EntityConfig { EntityType = type, prefabPath = path });
                EngineHost.RegisterResource(path, EntityPrefab(type));
            }
        }

        public static GameObject EntityPrefab(EntityType type)
        {
            var go = EngineHost.CreatePrefab(type.ToString());
            // The category from EntityCategoryTable decides which components are added; spells get
            // no Health or Actor.
            var category = EntityCategoryTable.Get(type);
            Entity entity;
            if (category == EntityCategory.Spell)
            {
                entity = (Entity)go.AddComponent(SpellClass(type));
                // Only spells whose sSpellType is AreaAttack get a config holder with a default
                // area attack config.
                if (EntityDataTable.Instance.GetSpell(type).sSpellType == "AreaAttack") // read when the pool builds it (a new player's Arrows)
                    Serialized(go.AddComponent<Assets.Game.Spells.SpellConfigHolder_AreaAttack>(), "_config", new Assets.Game.Spells.SpellConfig_AreaAttack());
            }
            else
            {
                // Every non-spell, including projectiles, gets Health, a state machine holder and
                // Actor, and the Actor is its Entity.
                var health = go.AddComponent<Health>();
                go.AddComponent<ActorStateMachineHolder>();
                var actor = go.AddComponent<Actor>();
                entity = actor;
                if (category == EntityCategory.Troop)
                {
                    go.AddComponent<SphereCollider>().radius = 0.5f;
                    // As the prefabs' Configure As Troop set them up (Actor.AddComponentsForTroop).
                    var rb = go.AddComponent<Rigidbody>();
                    // Rotation and vertical position are frozen, so troops move only in the
                    // horizontal plane.
                    rb.mass = 1f; rb.drag = 1f; rb.angularDrag = 1f;
                    rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
                    go.AddComponent<SteeringBehavioursHooks>();
                    TroopAnimator(go.AddComponent<Animator>());
                    go.AddComponent<TroopEventReceiver>();
                    // The kill reward position is a child transform stored in the component's
                    // private field.
                    Serialized(go.AddComponent<KnownActorTransforms>(), "_killRewardTr", Child(go, "KillRewardPos").transform);
                    Child(go, "Shadow").AddComponent<TroopShadow>();
                }
                else if (category == EntityCategory.Tower)
                {
                    // Towers are 3 units tall through Box and get the same empty fog transform
                    // array as the shelf.
                    Box(go, 3f);
                    go.AddComponent<SphereCollider>().radius = 0.5f;
                    go.AddComponent<Animator>();
                    go.AddComponent<BuildEffect>().fogTrs = new Transform[0];
                    var swapper = go.AddComponent<TowerDestroyedModelSwapper>();
                    // The normal and destroyed models are two children; only the destroyed one
                    // carries an Animator.
                    Serialized(swapper, "model_normal", Child(go, "Model"));
                    var destroyed = Child(go, "Model_Destroyed");
                    destroyed.AddComponent<Animator>();
                    Serialized(swapper, "model_destroyed", destroyed);
                    go.AddComponent<TowerDestroyEffect>().settings = new TowerDestroyEffect.Settings[0];
                    var color = go.AddComponent<ActorColorEffect>();
                    // The color effect tints the skinned mesh renderer that Box added.
                    color.comp_renderers = new Renderer[] { go.GetComponent<SkinnedMeshRenderer>() };
                    Serialized(color, "colorMaterial", new Material((Shader)null));
                    // Player tower types become commander towers with two turrets and a tank body;
                    // every other tower becomes an enemy camp with a beam turret and no
                    // projectors.
                    if (EntityTypeExtensions.PlayerTowerUnitTypeSet.Contains(type))
                    {
                        var tower = go.AddComponent<CommanderTower>();
                        tower.mainTurretSettings = Turret(go, "MainTurret");
                        tower.subTurretSettings = Turret(go, "SubTurret");
                        tower.tankBodySettings = new TankBodySettings { tr = Child(go, "Body").transform, reboundCurve = Kick() };
                    }
                    else
                    {
                        var turret = go.AddComponent<BeamTurret>();
                        turret.projectors = new BeamProjector[0];
                        Serialized(turret, "neckTr", Child(go, "Neck").transform);
                        Serialized(turret, "neckForwardTr", Child(go, "NeckForward").transform);
                        go.AddComponent(typeof(EnemyCamp));
                    }
                }
                else if (category == EntityCategory.Projectile)
                {
                    // Projectiles get a facade with no trails and a Model child as their model
                    // transform.
                    var facade = go.AddComponent<ProjectileFacade>();
                    facade.trail_prefabs = new GameObject[0];
                    Serialized(facade, "modelTr", Child(go, "Model").transform);
                }
                // Troops and towers die through their health: the prefab's Health.OnDeath calls Entity.OnDeath.
                if (category == EntityCategory.Troop || category == EntityCategory.Tower)
                    UnityEventTools.AddVoidPersistentListener(health.OnDeath, actor.OnDeath);
            }
            // Set last, for every category, on the component that serves as the Entity.
            entity.EntityType = type;
            return go;
        }

        /// <summary>What a troop's animator controller and clips carry: the attack clip's events (called by name on
        /// the object's scripts) and the state machine behaviours of the attack and walk states.</summary>
        static void TroopAnimator(Animator animator)
        {
            // Attack events in time order: motion begin and sound at 0.1, the hit and its effect
            // at 0.5, motion end at 0.9 and attack end at 0.95.
            animator.AddAnimationEvent("Attack", 0.1f, "OnAttackMotionBegin");
            animator.AddAnimationEvent("Attack", 0.1f, "OnAttackSfx");
            animator.AddAnimationEvent("Attack", 0.5f, "OnAttack");
            animator.AddAnimationEvent("Attack", 0.5f, "OnAttackEffect");
            animator.AddAnimationEvent("Attack", 0.9f, "OnAttackMotionEnd");
            animator.AddAnimationEvent("Attack", 0.95f, "OnAttackEnd");
            // The death state gets a single sound event at 0.1.
            animator.AddAnimationEvent("isDead", 0.1f, "OnDeadSfx");
            // Attack and Walk states each get a state machine behaviour created as a
            // ScriptableObject instance.
            animator.AddStateBehaviour("Attack", ScriptableObject.CreateInstance<TroopAttackStateMachineBehaviour>());
            animator.AddStateBehaviour("Walk", ScriptableObject.CreateInstance<TroopMoveStateMachineBehaviour>());
        }

        static TurretSettings Turret(GameObject tower, string name)
        {
            var s = new TurretSettings();
            s.panningTr = Child(tower, name).transform;
            // Panning and tilting share one transform, so aiming turns a single child of the
            // tower.
            s.tiltTr = s.panningTr;
            s.fireTr = Child(s.panningTr.gameObject, "Fire").transform;
            // The fire point sits one unit up and one forward of the turret.
            s.fireTr.localPosition = new Vector3(0, 1, 1);
            // a barrel kicked back along its axis on each shot; the turret is idle again when its recoil ends
            s.barrelSettings = new[] { new BarrelSetting { tr = Child(s.panningTr.gameObject, "Barrel").transform, offset = -0.2f, axis = Axis3D.Z } };
            // The fire curve uses the same kick shape as the tank body's rebound.
            s.fireCurve = Kick();
            return s;
        }

        static AnimationCurve Kick()
        {
            // Rises from 0 to 1 within the first tenth, then falls back to 0 at time 1.
            return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.1f, 1f), new Keyframe(1f, 0f));
        }

        static Type SpellClass(EntityType type)
        {
            // Every spell type gets the same Spell component class.
            return typeof(Assets.Game.Spells.Spell);
        }
    }
}
