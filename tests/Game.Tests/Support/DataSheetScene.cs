using Assets.Game.Core;
using Assets.Game.Installers;
using UnityEngine;
using Zenject;

namespace Game.Tests
{
    /// <summary>The project context's LevelUpSettingsInstaller with its default ratio lists, installed once per process.</summary>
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
    }
}
