/*
 * Binds each ManagePiece prefab under the name of its entityType for fresh instantiation. It also
 * binds the whole prefab array once so the pieces can be listed.
 */
using UnityEngine;

using Zenject;

using Assets.Game.Core;
using Assets.Game.UI.Menus.Manage;

namespace Assets.Game.Installers {
  // manage에서 볼 수 있는 piece prefab을 여기서 install한다.
  // see ManagePiece, ManagePiece_Spell, ManagePiece_Troop...
  internal class ManagePieceGroupInstaller : MonoInstaller {
    public ManagePiece []prefabs; 

    public override void InstallBindings() {
      foreach( ManagePiece mp in prefabs ) {
        // Pieces that share an entityType would share one id.
        string entityId = mp.entityType.ToString();
        Container.Bind<ManagePiece>().WithId(entityId).FromComponentInNewPrefab(mp).AsTransient();
      }

      Container.Bind<ManagePiece[]>().FromInstance( prefabs ).AsSingle();
    }
  }
}
