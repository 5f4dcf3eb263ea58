using UnityEngine;
using Zenject;

namespace Assets.Game.Installers {
  /// <summary>
  /// Base of the game's scene installers: a MonoInstaller with the same debug logging the game's
  /// behaviours have.
  /// </summary>
  public abstract class BaseInstaller : MonoInstaller {
    protected void dLog( object message ) {
      Debug.Log( message );
    }

    protected void dLogFormat( string format, params object[] args ) {
      Debug.LogFormat( format, args );
    }
  }
}
