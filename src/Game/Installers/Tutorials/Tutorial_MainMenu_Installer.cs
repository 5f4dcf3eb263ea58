/*
 * Wires the troop-management and spell-management guide prefab sets and the tutorial settings:
 * AutoConnect points both sets at tutorialPrefabPath, and InstallBindings binds each set through
 * BindPrefabs before binding settings as an instance.
 */
using Assets.QuaneRio.Utils;
using Assets.Game.Tutorials;
using UnityEngine;

namespace Assets.Game.Installers.Tutorials
{
    
    class Tutorial_MainMenu_Installer : Tutorial_Base_Installer
    {
        public ManageTroopGuidePrefabs manageTroopGuidePrefabs;
        public ManageSpellGuidePrefabs manageSpellGuidePrefabs;
        /// <summary>
        /// Null until assigned in the inspector.
        /// </summary>
        public TutorialSettings settings = null;

        public override void AutoConnect()
        {
            manageTroopGuidePrefabs.AutoConnect(tutorialPrefabPath);
            manageSpellGuidePrefabs.AutoConnect(tutorialPrefabPath);
            UnityEditorHelper.SetDirtyIfGuiChanged(this);
        }

        public override void InstallBindings()
        {
            BindPrefabs(Container, manageTroopGuidePrefabs);
            BindPrefabs(Container, manageSpellGuidePrefabs);
            Container.Bind<TutorialSettings>().FromInstance(settings);
        }
    }
}
