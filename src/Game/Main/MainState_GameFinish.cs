/*
 * Handles the end of a combat. Start records a clear count when a valid stage was won, applies the
 * result to the database, logs it, pauses combat sound and stops further world updates. It then
 * starts a coroutine on the hooks that plays the win salute or lose sound after the configured
 * delays and switches the combat UI to the win or lose view. Finally it sends a stage-finish
 * analytics event. Tick, Stop and OnGUI are empty, and both button handlers return true without
 * acting.
 */
using System.Collections;
using Assets.Game.Entities;
using Assets.Game.Core;
using Assets.Game.Sounds;
using Assets.Game.UI.Combat.Panels;
using Assets.Game.Effects;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.Game.UI.Combat;
using Assets.Game.Util;
using UnityEngine;
using Zenject;

namespace Assets.Game.Main
{
    public class MainState_GameFinish : IMainState
    {
        MainController main;
        /// <summary>
        /// Set to false in Start and never reset, so once this state has started, FixedTick no
        /// longer advances the world.
        /// </summary>
        bool worldRunning = true;
        public MainState_GameFinish(MainController main)
        {
            this.main = main;
        }

        public void FixedTick(MainController main, float dt)
        {
            if (worldRunning) {
                var world = WorldModel.Instance;
                world.Update(dt);
            }
        }

        /// <summary>
        /// WaitForSeconds counts scaled game time, so the clip is played as a UI sound at the
        /// origin once delay seconds have passed.
        /// </summary>
        private IEnumerator BeginDelayedPlayClip(AudioClip clip, float delay)
        {
            yield return new WaitForSeconds(delay);
            SFXServiceLocator.GetService().PlayUI(clip, Vector3.zero);
        }
        
        private IEnumerator BeginPlaySalute(AudioClip clip, float delay)
        {
            yield return new WaitForSeconds(delay);
            SFXServiceLocator.GetService().PlayUI(clip, Vector3.zero);
            SaluteLauncher.Instance.Play();
        }
        
        /// <summary>
        /// The salute runs as its own coroutine so that its delay and the UI delay count down in
        /// parallel, both measured from the moment Start is called.
        /// </summary>
        private IEnumerator HideDeckPanelAndShowFinishPanel_Win(MonoBehaviour runner)
        {
            var clip_win = AudioClipRegistry.Instance.UI.get_ingame_pop_stageWin();
            float delayForWinSalute = main.settings.finish_delayForWinSalute;
            runner.StartCoroutine(BeginPlaySalute(clip_win, delayForWinSalute));

            float delayBeforeUIModify = main.settings.finish_delayBeforeUIModify;
            yield return new WaitForSeconds(delayBeforeUIModify);
            var finishView = CombatUIManager.Instance.SetAsWin();
        }
        /// <summary>
        /// Same timing as the win path, including finish_delayForWinSalute, but it plays the lose
        /// clip and launches no salute.
        /// </summary>
        private IEnumerator HideDeckPanelAndShowFinishPanel_Lose(MonoBehaviour runner)
        {
            var clip_lose = AudioClipRegistry.Instance.UI.get_ingame_pop_stageLose();
            float delayForWinSalute = main.settings.finish_delayForWinSalute;
            runner.StartCoroutine(BeginDelayedPlayClip(clip_lose, delayForWinSalute));

            float delayBeforeUIModify = main.settings.finish_delayBeforeUIModify;
            yield return new WaitForSeconds(delayBeforeUIModify);
            var finishView = CombatUIManager.Instance.SetAsLose();
        }

        public void Start(MainController main)
        {
            var world = WorldModel.Instance;
            var result = world.Result;

            var stageKey = LaunchableStageRegistry.Current.StageKey;
            bool validStage = stageKey != StageKey.None;

            // database
            if (result.IsCombatWin && validStage) {
                var db = HistoryDatabase.Instance;
                db.Model.IncreaseClearCount(stageKey);
            }
            result.ApplyDatabase();


            Debug.Log(result.TextLog());

            SFXServiceLocator.GetService().PauseCombat();

            // World updates stop before the finish UI coroutines are started.
            this.worldRunning = false;
            var hooks = main.hooks;
            // Only AlphaWin and BravoWin start a finish coroutine; for any other phase the UI is
            // left unchanged.
            switch (world.CombatPhase)
            {
                case CombatPhase.AlphaWin:
                    hooks.StartCoroutine(this.HideDeckPanelAndShowFinishPanel_Win(hooks));
                    break;
                case CombatPhase.BravoWin:
                    hooks.StartCoroutine(this.HideDeckPanelAndShowFinishPanel_Lose(hooks));
                    break;
            }

            AnalyticsHelper.SendEvent_StageFinish(result);
        }

        public void Stop(MainController main)
        {
        }

        public void Tick(MainController main)
        {
        }

        public void OnGUI(MainController main)
        {
        }

        public bool OnBackButtonPressed()
        {
            // do nothing
            return true;
        }

        public bool OnPauseButtonPressed()
        {
            return true;
        }
    }
}
