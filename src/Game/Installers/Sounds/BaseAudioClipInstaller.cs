/*
 * Base for sound installers; GetGroups exposes each subclass's clip group objects to code outside
 * InstallBindings.
 */
using UnityEngine;

using Zenject;

using Assets.QuaneRio;

using Assets.Game.Sounds;

namespace Assets.Game.Installers.Sounds {
  public abstract class BaseAudioClipInstaller : MonoInstaller {
    // -------------------------------- //
    // for validation. 'required clip' field
    public abstract object [] GetGroups();

  }
}
