/*
 * Turns named scene sets into scene-transition requests. SceneNameGroup holds one platform's scene
 * names and builds ordered ReplaceSubCommand arrays. SceneReplacer loads the first scene in Single
 * mode and the rest additively, so the order is background, then main scene, then tutorial scene.
 * SceneNameGroupFactory fills in the GearVR names. SceneReplaceFacade combines a scene list with
 * fade durations and alphas from SceneReplaceSettings into a ReplaceCommand and passes it, with a
 * handler, to SceneReplacer.TransitScene. Before menu transitions it sets the static
 * MenuManager.DirectAccessState and MenuSceneBackground.UseIntroAnim.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using VRStandardAssets.Utils;
using Assets.QuaneRio;
using Assets.Game.Stages;

//NOTE - namespace is intended to be changed from root in the future.
namespace Assets.Game.UI.Scenes
{
    [Serializable]
    public struct SceneNameGroup
    {
        public const string DefaultLogo = "Shared_Logo";
        public const string DefaultDontDestroy = "Shared_DontDestroy";

        /// <summary>
        /// Common scenes that have no meaning in this specific class.
        /// </summary>
        public string logo;
        public string dontDestroy;

        /// <summary>
        /// Scenes for uniquely creatable scenes.
        /// </summary>
        public string[] background_combat_list;
        public string background_menu;
        public string mainMenu;
        public string mainMenu_tutorial;
        public string combat;
        public string combat_tutorial;
        //... and so on

        public SceneNameGroup Clone()
        {
            // Fields are copied one by one; background_combat_list is an array, so the clone
            // shares the same array instance with the original.
            SceneNameGroup g = new SceneNameGroup();
            g.background_combat_list = this.background_combat_list;
            g.background_menu = this.background_menu;
            g.mainMenu = this.mainMenu;
            g.mainMenu_tutorial = this.mainMenu_tutorial;
            g.combat = this.combat;
            g.combat_tutorial = this.combat_tutorial;
            g.logo = this.logo;
            g.dontDestroy = this.dontDestroy;

            return g;
        }

        public string[] GetAllSceneNames()
        {
            // NOTE : don't ever use StandardShowSceneManager --> SceneManage.GetAllScene would include that !
            // And, picky about Symmetry

            List<string> names = new List<string>();
            // Combat backgrounds come first, then the seven single names in a fixed order.
            // Duplicates and null entries are kept, and a null background list makes AddRange
            // throw.
            names.AddRange(this.background_combat_list);
            names.AddRange(
                new string[] {
                this.logo, this.dontDestroy,
                this.background_menu, this.mainMenu, this.mainMenu_tutorial,
                this.combat, this.combat_tutorial,
                });

            return names.ToArray();
        }

        private ReplaceSubCommand[] CreateSubCommands(string[] names)
        {
            // Creates one sub-command per name in the same order, with only sceneName set; an
            // empty input gives an empty array.
            ReplaceSubCommand[] subs = new ReplaceSubCommand[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                ReplaceSubCommand sub = new ReplaceSubCommand();
                sub.sceneName = names[i];

                subs[i] = sub;
            }

            return subs;
        }

        public ReplaceSubCommand[] CreateMainMenuSubCommands(bool tutorial)
        {
            // With tutorial true this yields background_menu, mainMenu, mainMenu_tutorial. Index 0
            // is loaded in Single mode, so the menu background replaces the scenes that were open
            // before.
            string[] names = new string[] { background_menu, mainMenu };
            List<string> list = new List<string>(names);

            if (tutorial)
            {
                list.Add(mainMenu_tutorial);
            }

            return CreateSubCommands(list.ToArray());
        }

        /// <summary>
        /// The enum value is used as the array index, so BackgroundType values must run from 0
        /// without gaps within the list length, or an IndexOutOfRangeException follows.
        /// </summary>
        private string ConvertBackgroundToSceneName(BackgroundType bgtype)
        {
            // NOTE : index-based. background (index) and scene array correspond to same one
            return this.background_combat_list[(int)bgtype];
        }

        public ReplaceSubCommand[] CreateCombatSubCommands(BackgroundType bgtype, bool tutorial)
        {
            string backgroundSceneName = ConvertBackgroundToSceneName(bgtype);

            // For example, Castle without tutorial gives the Castle background scene followed by
            // combat, with the background loaded in Single mode.
            string[] names = new string[] { backgroundSceneName, combat };
            List<string> list = new List<string>(names);
            if (tutorial)
            {
                list.Add(combat_tutorial);
            }

            return CreateSubCommands(list.ToArray());
        }
    }

    public class SceneNameGroupFactory
    {
        
        //NOTE - Provide real scene name.
        public static SceneNameGroup ForGearVR()
        {
            // Sized by the number of BackgroundType values; a value with no assignment below keeps
            // a null scene name.
            string[] backgrounds = new string[EnumExtensions<BackgroundType>.TotalCount];
            backgrounds[(int)BackgroundType.Basic] = "Mobile_Background_Combat_Basic";
            backgrounds[(int)BackgroundType.Castle] = "Mobile_Background_Combat_Castle";
            backgrounds[(int)BackgroundType.Volcano] = "Mobile_Background_Combat_Volcano";

            SceneNameGroup g = new SceneNameGroup()
            {
                background_menu = "Mobile_Background_Menu",
                background_combat_list = backgrounds,

                mainMenu = "Mobile_MainMenu",
                mainMenu_tutorial = "Mobile_MainMenu_Tutorial",
                combat = "Mobile_Combat",
                combat_tutorial = "Mobile_Combat_Tutorial",

                logo = SceneNameGroup.DefaultLogo,
                dontDestroy = SceneNameGroup.DefaultDontDestroy,
            };

            return g;
        }
    }

    /// <summary>
    /// High-level module for Scene Transition.
    /// All functions in this class DO NOT depend on replace framework.
    /// 
    /// Care about referencing.
    /// Every reference to another existing things MUST be encapuslated in factory.
    /// </summary>
    public class SceneReplaceFacade
    {
        readonly SceneReplacer replacer;
        readonly SceneReplaceSettings settings;

        /// <summary>
        /// These read the settings object on each access, so edits made to it after the facade is
        /// built take effect.
        /// </summary>
        float fadeOutDuration { get { return settings.fadeOutDuration; } }
        float fadeInDuration { get { return settings.fadeInDuration; } }
        float alphaVisible { get { return settings.alphaVisible; } }
        float alphaHidden { get { return settings.alphaHidden; }}

        //
        // execute
        //

        public SceneReplaceFacade(SceneReplacer replacer, SceneReplaceSettings settings)
        {
            this.replacer = replacer;
            this.settings = settings;
        }

        /// <summary>
        /// Initial launcher of whole scene transition.
        /// This might be inappropriate and no reuse class in other games.
        /// </summary>
        /// <param name="firstTime"></param>
        public void TransitFirstScene(bool firstTime)
        {
            TransitFirstScene(replacer.initialScene, firstTime);
        }

        public void TransitFirstScene(InitialSceneType initialScene, bool firstTime)
        {
            // The three databases are loaded only when firstTime is false;
            // SceneReplacer.LoadInitialScene passes true.
            if (firstTime == false)
            {
                // NOTE : Initial load only ( unload is not neccessary )
                Game.Players.HistoryDatabase.Instance.Load();
                Game.Players.PlayerPersistentDatabase.Instance.Load();
                Game.Tutorials.TutorialDatabase.Instance.Load();
            }

            switch (initialScene)
            {
                case InitialSceneType.MainMenu_Title:
                    TransitMainMenu(Game.UI.Menus.MenuStateType.Title);
                    break;
                case InitialSceneType.MainMenu_Manage:
                    TransitMainMenu(Game.UI.Menus.MenuStateType.Manage);
                    break;
                // The Loading case starts no scene replacement. It drives the loading view from
                // the view's own coroutine host and clears the camera fade at once.
                case InitialSceneType.Loading:
                    Game.UI.Loadings.LoadingView v = Game.UI.Loadings.LoadingView.Instance;
                    //NOTE - will be unload
                    v.StartCoroutine( this.BeginFillLoadingProgress() );

                    VRCameraFade fade = VRCameraFade.Instance;
                    fade.SetAlphaImmediate(0f);
                    break;
                default:
                    Debug.Assert(false, "invalid initial scene type");
                    TransitMainMenu(Game.UI.Menus.MenuStateType.Title);
                    break;
            }
        }

        IEnumerator BeginFillLoadingProgress()
        {
            // Loops without end, cycling progress from 0.00 to 1.00 over 101 frames: i = 100 gives
            // 1.0 and i = 101 wraps to 0. It stops only when the LoadingView's coroutines stop.
            for (int i = 0; ; i++)
            {
                int progressInt = i % 101;
                float progress = progressInt * 0.01f;
                Game.UI.Loadings.LoadingView.Instance.Begin(progress);
                yield return null;
            }
        }

        public void TransitIntro()
        {
            TransitIntroShared(fadeOutDuration, alphaVisible);
        }

        public void TransitIntroFast()
        {
            VRCameraFade fade = VRCameraFade.Instance;
            // Stopping running fades and starting from the current alpha lets an interrupted fade
            // carry on without a jump to alphaVisible.
            fade.StopAllCoroutines();

            TransitIntroShared(fadeOutDuration, fade.CurrentAlpha);
        }
        

        /// <summary>
        /// The fadeOutDuration parameter hides the property of the same name. With
        /// afterTransit_duration at 0, SceneReplacer sets alpha_after at once instead of fading in.
        /// </summary>
        void TransitIntroShared(float fadeOutDuration, float startAlpha)
        {
            Game.UI.Menus.MenuManager.DirectAccessState = Game.UI.Menus.MenuStateType.Title;

            Game.UI.Backgrounds.MenuSceneBackground.UseIntroAnim = true;
            bool useTutorial = Game.Tutorials.TutorialConfig.Instance.Active;

            ReplaceCommand cmd;
            cmd = new ReplaceCommand()
            {
                scenes = replacer.Group.CreateMainMenuSubCommands(useTutorial),
                beforeTransit_duration = fadeOutDuration,
                afterTransit_duration = 0f,    // NOTE - instead of fadeout anim, start with directional anim to title

                alpha_before = startAlpha,
                alpha_doing = alphaHidden,
                alpha_after = alphaVisible,
            };
            replacer.TransitScene(cmd, SceneReplacerHandler_Dummy.Instance);
        }

        public void TransitMainMenu(Game.UI.Menus.MenuStateType state = Game.UI.Menus.MenuStateType.Title)
        {
            Game.UI.Menus.MenuManager.DirectAccessState = state;

            // Only the Title state plays the background's intro animation.
            if(state == Game.UI.Menus.MenuStateType.Title)
            {
                Game.UI.Backgrounds.MenuSceneBackground.UseIntroAnim = true;
            }
            else
            {
                // NOTE : transition from other class scene
                Game.UI.Backgrounds.MenuSceneBackground.UseIntroAnim = false;
            }

            bool useTutorial = Game.Tutorials.TutorialConfig.Instance.Active;

            ReplaceCommand cmd;
            cmd = new ReplaceCommand()
            {
                scenes = replacer.Group.CreateMainMenuSubCommands(useTutorial),
                beforeTransit_duration = fadeOutDuration,
                afterTransit_duration = fadeInDuration,
                alpha_before = alphaVisible,
                alpha_doing = alphaHidden,
                alpha_after = alphaVisible,
            };
            replacer.TransitScene(cmd, SceneReplacerHandler_Dummy.Instance);
        }
        
        public bool TransitCombat(Game.Stages.StageKey key)
        {
            // The command's scenes are left unset. The handler reports NextScenesDefined, so
            // SceneReplacer takes the scene list from it after OnFadeOut has registered the stage.
            // The method returns true in every case.
            SceneReplacerHandler_Combat handler = new SceneReplacerHandler_Combat(key, replacer.Group);

            ReplaceCommand cmd = new ReplaceCommand()
            {
                beforeTransit_duration = fadeOutDuration,
                afterTransit_duration = fadeInDuration,
                alpha_before = alphaVisible,
                alpha_doing = alphaHidden,
                alpha_after = alphaVisible,
            };

            replacer.TransitScene(cmd, handler);
            return true;
        }

        /// <summary>
        /// Retry with current state of LaunchableStageRegistry.
        /// </summary>
        public void TransitCombatRetry()
        {
            // Reuses whatever stage was registered last, which after a failed load is the default
            // stage.
            Game.Stages.StageKey key = Game.Stages.LaunchableStageRegistry.Current.StageKey;
            // NOTE - quick transit
            this.TransitCombat(key);
        }
    }

    [System.Serializable]
    public class SceneReplaceSettings
    {
        public float fadeOutDuration = 0.3f;
        public float fadeInDuration = 0.15f;

        /// <summary>
        /// alphaVisible defaults to 0 and alphaHidden to 1; Range limits both to 0..1 in the
        /// inspector.
        /// </summary>
        [Range(0f,1f)]
        public float alphaVisible;
        [Range(0f,1f)]
        public float alphaHidden = 1f;
    }
}
