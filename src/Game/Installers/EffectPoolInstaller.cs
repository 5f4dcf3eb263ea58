/*
 * Creates the effect pool group, the combat effect pool and the UI effect pool from their prefabs.
 * Each is a single instance shared within this container.
 */
using Assets.Game.Effects;
using UnityEngine;
using Zenject;

namespace Assets.Game.Installers
{
  internal class EffectPoolInstaller : MonoInstaller
  {
    /// <summary>
    /// All three fields are used as prefabs, even though only this one is named as a prefab.
    /// </summary>
    public EffectPoolGroup effectPoolGroupPrefab;

    public CombatEffectPool combatEffectPool;

    public UIEffectPool uiEffectPool;

    public override void InstallBindings()
    {
      Container.Bind<EffectPoolGroup>()
        .FromComponentInNewPrefab(effectPoolGroupPrefab)
        .AsSingle();

      Container.Bind<CombatEffectPool>()
        .FromComponentInNewPrefab(combatEffectPool)
        .AsSingle();

      Container.Bind<UIEffectPool>()
        .FromComponentInNewPrefab(uiEffectPool)
        .AsSingle();
    }
  }
}
