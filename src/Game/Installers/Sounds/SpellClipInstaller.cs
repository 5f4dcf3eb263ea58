/*
 * Connects the spell clip group to AudioClipRegistry, binds the same object as a single instance,
 * and returns it as the only group.
 */
using Zenject;
using Assets.Game.Sounds;

namespace Assets.Game.Installers.Sounds {

  internal class SpellClipInstaller : BaseAudioClipInstaller {
    public SpellClipAssets spellClipAssets;

    public override void InstallBindings() {
      AudioClipRegistry.Instance.Connect( spellClipAssets );
      Container.Bind<SpellClipAssets>().FromInstance( spellClipAssets ).AsSingle();
    }

    public override object [] GetGroups() {
      return new object[] {
        spellClipAssets
      };
    }
  }
}
