/*
 * Binds one shared StageConfig, with StageName set to STANDALONE and no other field set, so every
 * consumer of StageConfig in this container gets that same object.
 */
using UnityEngine;
using Zenject;
using Assets.QuaneRio;

namespace Assets.Game.Installers
{
    using static Game.Installers.Combat.CombatInstaller.Settings;

    public class StandaloneWorldInstaller : MonoInstaller
    {
        public StandaloneWorldInstaller()
        {
        }

        public override void InstallBindings()
        {
            var settings = new StageConfig
                {
                    StageName = "STANDALONE",
                };
            Container.Bind<StageConfig>().FromInstance(settings).AsSingle();
        }
    }
}
