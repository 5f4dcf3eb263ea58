/*
 * Merges four troop clip groups, for attacks, deaths, movement and projectile hits, into one
 * TroopClipAssets. That object is connected to AudioClipRegistry and bound as a single instance.
 * GetGroups reports the four source groups rather than the merged object.
 */
using UnityEngine;

using Assets.QuaneRio;
using Assets.Game.Sounds;

using Zenject;

namespace Assets.Game.Installers.Sounds {
  internal class TroopClipInstaller : BaseAudioClipInstaller {
    public TroopClipAssets_Attack troopAssets_attack;
    public TroopClipAssets_Dead troopAssets_dead;
    public TroopClipAssets_Move troopAssets_move;
    public TroopClipAssets_ProjectileHit troopAssets_projectileHit;

    public override object[] GetGroups() {
      return new object[] {
        troopAssets_attack,
        troopAssets_dead,
        troopAssets_move,
        troopAssets_projectileHit
      };
    }

    public override void InstallBindings() {
      // The registry and the container both receive this same combined object.
      var troopAssets = new TroopClipAssets(
           troopAssets_attack,
           troopAssets_dead,
           troopAssets_move,
           troopAssets_projectileHit
      );
      AudioClipRegistry.Instance.Connect( troopAssets );

      Container.Bind<TroopClipAssets>().FromInstance( troopAssets ).AsSingle();
    }

  }
}
