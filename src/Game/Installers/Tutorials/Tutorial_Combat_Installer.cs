/*
 * Hooks up five guide prefab sets and the tutorial settings. AutoConnect passes tutorialPrefabPath
 * to each set and then calls the editor helper on this installer; InstallBindings runs each set
 * through BindPrefabs and finally binds settings as an instance.
 */
using Assets.QuaneRio.Utils;
using Assets.Game.Tutorials;
using UnityEngine;

namespace Assets.Game.Installers.Tutorials
{
    class Tutorial_Combat_Installer : Tutorial_Base_Installer
    {
        public CombatGuidePrefabs combatGuidePrefabs;
        public ChallengeGuidePrefabs challengeGuidePrefabs;
        public BootcampGuidePrefabs bootcampGuidePrefabs;
        public GearUpgradeGuidePrefabs gearUpgradeGuidePrefabs;
        public PickGuidePrefabs pickGuidePrefabs;
        /// <summary>
        /// Defaults to null, so it must be assigned for consumers of TutorialSettings to get a
        /// value.
        /// </summary>
        public TutorialSettings settings = null;

        public override void AutoConnect()
        {
            combatGuidePrefabs.AutoConnect(tutorialPrefabPath);
            bootcampGuidePrefabs.AutoConnect(tutorialPrefabPath);
            gearUpgradeGuidePrefabs.AutoConnect(tutorialPrefabPath);
            pickGuidePrefabs.AutoConnect(tutorialPrefabPath);
            challengeGuidePrefabs.AutoConnect(tutorialPrefabPath);
            UnityEditorHelper.SetDirtyIfGuiChanged(this);
        }

        public override void InstallBindings()
        {
            // Each BindPrefabs call binds a different set type, so every set can be injected on
            // its own.
            BindPrefabs(Container, combatGuidePrefabs);
            BindPrefabs(Container, bootcampGuidePrefabs);
            BindPrefabs(Container, gearUpgradeGuidePrefabs);
            BindPrefabs(Container, pickGuidePrefabs);
            BindPrefabs(Container, challengeGuidePrefabs);
            Container.Bind<TutorialSettings>().FromInstance(settings);
        }
    }
}
