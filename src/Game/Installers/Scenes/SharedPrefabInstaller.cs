/*
 * Creates the sound effect manager and the history, player and tutorial database facades from
 * their prefabs. Each is bound AsSingle, so the first resolve instantiates the prefab and later
 * resolves reuse that one object.
 */
using UnityEngine;

using Zenject;

using Assets.Game.DataSheets;
using Assets.Game.Sounds;

namespace Assets.Game.Installers.Scenes {
  internal class SharedPrefabInstaller : MonoInstaller {
    // --------------------------------------------------------------------- //
    public SoundEffectManager             soundEffectManagerPrefab;

    /// <summary>
    /// Each prefab must carry the facade component of its field's type, because that component
    /// becomes the shared instance.
    /// </summary>
    [Header( "Database" )]
    public DatabaseFacade_History         dbPrefab_history;
    public DatabaseFacade_Player          dbPrefab_player;
    public DatabaseFacade_Tutorial        dbPrefab_tutorial;

    public override void InstallBindings() {
      Container.Bind<SoundEffectManager>().
                FromComponentInNewPrefab( soundEffectManagerPrefab ).
                AsSingle();

      // database
      Container.Bind<DatabaseFacade_History>().FromComponentInNewPrefab( dbPrefab_history ).AsSingle();
      Container.Bind<DatabaseFacade_Player>().FromComponentInNewPrefab( dbPrefab_player ).AsSingle();
      Container.Bind<DatabaseFacade_Tutorial>().FromComponentInNewPrefab( dbPrefab_tutorial ).AsSingle();
    }
  }
}
