/*
 * Creates one CraneEffectPoolGroup from its prefab, and every injection in this container shares
 * it.
 */
using Assets.Game.Effects;
using UnityEngine;
using Zenject;

namespace Assets.Game.Installers
{
  internal class CraneEffectPoolInstaller : MonoInstaller
  {
    public CraneEffectPoolGroup craneEffectPool;

    public override void InstallBindings()
    {
      Container.Bind<CraneEffectPoolGroup>()
        .FromComponentInNewPrefab(craneEffectPool)
        .AsSingle();
    }
  }
}
