/*
 * Shared base for tutorial installers, plus a serializable settings type whose popup duration
 * defaults to 10.
 */
using System;
using Assets.QuaneRio;
using Assets.QuaneRio.Utils;
using Assets.Game.Tutorials;
using UnityEngine;

namespace Assets.Game.Installers.Tutorials
{
    [Serializable]
    public class TutorialSettings
    {
        public float messagePopupDuration = 10.0f;
    }

    abstract class Tutorial_Base_Installer : BaseInstaller
    {
        public string tutorialPrefabPath = "Assets/GameAssets/Tutorials";

        abstract public void AutoConnect();

        protected void BindPrefabs<T>(Zenject.DiContainer container, T prefabs) where T : BaseGuidePrefabs
        {
            // The set adds its own bindings first, then is itself bound as T for injection.
            prefabs.Bind(Container);
            Container.Bind<T>().FromInstance(prefabs);
        }
    }
}
