/*
 * Exposes the most recently awakened instance as a static and reads the shared TutorialConfig
 * through a private property.
 */
using UnityEngine;

using Assets.QuaneRio.Storages;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.Tutorials
{
    public class TutorialStatusFacade : BaseBehaviour
    {
        public static TutorialStatusFacade Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        private TutorialConfig Config
        {
            get { return TutorialConfig.Instance; }
        }
    }
}
