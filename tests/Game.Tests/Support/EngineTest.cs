using System;
using System.IO;
using System.Reflection;
using Assets.Game.Installers;
using UnityEngine;
using Xunit;
using Zenject;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from an empty engine (no objects, one launcher scene, time at zero) and its own folder of
    /// saved games.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string SaveFolder;

        protected EngineTest()
        {
            EngineHost.Reset();
            SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(SaveFolder);
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", SaveFolder);
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
        }

        /// <summary>
        /// The ten data sheets as the project's scene hands them to DataSheetInstaller, installed once per process
        /// (the tables are static singletons, as in the game).
        /// </summary>
        protected static void InstallDataSheets()
        {
            DataSheetScene.InstallLevelUpSettings(); // the project context installs the level-up and locale settings with the sheets
            DataSheetScene.InstallLocaleSettings();
            if (sheetsInstalled) return;
            var go = new GameObject("DataSheetInstaller");
            var installer = go.AddComponent<DataSheetInstaller>();
            installer.challengeData = Resources.Load<ChallengeData>("DataSheets/ChallengeData");
            installer.levelUpData = Resources.Load<LevelUpData>("DataSheets/LevelUpData");
            installer.towerUpgradeData = Resources.Load<TowerUpgradeData>("DataSheets/TowerUpgradeData");
            installer.worldStageRewardData = Resources.Load<WorldStageRewardData>("DataSheets/WorldStageRewardData");
            installer.resourceLevelData = Resources.Load<ResourceLevelData>("DataSheets/ResourceLevelData");
            installer.projectileData = Resources.Load<ProjectileData>("DataSheets/ProjectileData");
            installer.spellData = Resources.Load<SpellData>("DataSheets/SpellData");
            installer.troopData = Resources.Load<TroopData>("DataSheets/TroopData");
            installer.stageHintData = Resources.Load<StageHintData>("DataSheets/StageHintData");
            installer.multiLanguageData = Resources.Load<MultiLanguageData>("DataSheets/MultiLanguageData");
            new DiContainer().Inject(installer);
            installer.InstallBindings();
            UnityEngine.Object.DestroyImmediate(go);
            sheetsInstalled = true;
        }
        static bool sheetsInstalled;

        /// <summary>Sets a serialized field as the engine does when it loads a scene or prefab.</summary>
        protected static void SetSerialized(object target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        protected static T GetSerialized<T>(object target, string field)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
