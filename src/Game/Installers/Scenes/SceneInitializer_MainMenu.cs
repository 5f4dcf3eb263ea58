using Assets.Game.DataSheets;
using Assets.Game.Sounds;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.Scenes
{
    /// <summary>
    /// The main menu scene's first IInitializable (SceneInstaller_MainMenu gives it the earliest
    /// execution order). The shared prefabs are bound lazily in the parent container, so injecting
    /// them here creates them before anything else in the scene starts: the sound effect manager
    /// registers the SFX service, and each database facade loads its database.
    /// </summary>
    public class SceneInitializer_MainMenu : BaseBehaviour, IInitializable
    {
        [Inject]
        private void Construct(
            SoundEffectManager soundEffectManager,
            DatabaseFacade_History history,
            DatabaseFacade_Player player,
            DatabaseFacade_Tutorial tutorial)
        {
        }

        public void Initialize()
        {
            dLog("main menu scene initialized");
        }
    }
}
