using System.Reflection;
using Assets.Game.Core;
using Assets.Game.Installers;
using Assets.QuaneRio.M17N;
using UnityEngine;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// The project context's LevelUpSettingsInstaller with its default ratio lists, and its LocaleSettingsInstaller with
    /// the offsets its Reset gives when the asset is made, each installed once per process.
    /// </summary>
    static class DataSheetScene
    {
        public static void InstallLevelUpSettings()
        {
            if (LevelUpSettings.Instance != null) return;
            var installer = ScriptableObject.CreateInstance<LevelUpSettingsInstaller>();
            installer.settings = new LevelUpSettings();
            new DiContainer().Inject(installer);
            installer.InstallBindings();
        }

        public static void InstallLocaleSettings()
        {
            if (LocalizationOffsetSettings.configList != null) return;
            var installer = ScriptableObject.CreateInstance<LocaleSettingsInstaller>();
            typeof(LocaleSettingsInstaller).GetMethod("Reset", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(installer, null);
            new DiContainer().Inject(installer);
            installer.InstallBindings();
        }
    }
}
