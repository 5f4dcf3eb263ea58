/*
 * Runs the live combat. Start notifies both players, switches the UI to combat, resumes the shared
 * timer and the cooldowns, clears the command queue, dispatches Combat_ReadyFinish and starts the
 * world. On each fixed step while the timer runs, both players tick and queue commands, the
 * controller flushes those commands into the world, the physics accumulator is cleared and the
 * world advances. When a winner exists the controller moves to GameFinish. Stop pauses the timer,
 * notifies the players and resource views, and clears leftover commands. Back closes the menu
 * popup and pause toggles it.
 */
using Assets.Game.Commands;
using Assets.Game.Entities;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.Game.UI.Combat;
using Assets.Game.UI.Combat.Panels;
using CombatUIStateType = Assets.Game.UI.Combat.Panels.CombatUIStateType;
using Assets.Game.UI.Combat.DeployBoards;
using UnityEngine;
using Zenject;
using Assets.Game.Sounds;
using Assets.Game.Effects;
using Assets.Game.Util;
using Assets.Game.UI;
using Assets.QuaneRio.Heartbeat;

namespace Assets.Game.Main
{
    public class MainState_Playing : IMainState
    {
        readonly GamePauser pauser;
        readonly MainController main;
        /// <summary>
        /// Reused on every step and refilled from the controller, so player references are re-read
        /// each step and a null slot is skipped.
        /// </summary>
        private AbstractPlayer[] players = new AbstractPlayer[2];

        public MainState_Playing(MainController main)
        {
            this.main = main;
            // Runs inside the MainController constructor and resets the timer that the whole
            // controller shares.
            this.Timer.Reset();
            this.pauser = new GamePauser(this.Timer);
        }

        SecondTimer Timer
        {
            get { return this.main.Timer; }
        }

        public void FixedTick(MainController main, float dt)
        {
            // While the timer is paused, as it is after Stop or before Start resumes it, the step
            // does nothing, which freezes players, commands and world together.
            if (this.Timer.Running == false)
            {
                return;
            }

            var cmdq = main.CmdQueue;
            var world = WorldModel.Instance;

            players[0] = main.player;
            players[1] = main.opponentPlayer;

            foreach (var player in players)
            {
                if (player == null) continue;
                player.FixedTick(dt);
            }
            // Flushed after the player ticks, so commands queued during this step reach the world
            // before it updates.
            main.FlushCommand();

            // 충돌 처리를 물리 엔진에게 요청
            var phi = main.phyManager;
            phi.ClearAccumulator();

            // 상태 업데이트
            world.Update(dt);


            // ここで結果判定する
            if (world.WinnerExists)
            {
                // ChangeState runs synchronously, so this state's Stop and GameFinish's Start both
                // complete inside this FixedTick.
                main.ChangeState(GameStates.GameFinish);
            }
        }

        public void Tick(MainController main)
        {
        }

        /// <summary>
        /// Plays the back-button sound at the combat UI's position and closes the menu only if it
        /// is open; it never opens the menu.
        /// </summary>
        public bool OnBackButtonPressed()
        {
            Debug.Log("Backbtn or resume");

            var uimgr = CombatUIManager.Instance;
            Vector3 pos = uimgr.transform.position;
            SFXServiceLocator.GetService().Play_BackButton(pos);
            CloseMenuPopup();
            return true;
        }

        public bool OnPauseButtonPressed()
        {
            Debug.Log("pause");
            var uimgr = CombatUIManager.Instance;
            Vector3 pos = uimgr.transform.position;
            SFXServiceLocator.GetService().Play_BackButton(pos);
            // Plays the same sound as back, but opens the menu when it is closed and closes it
            // when it is open.
            ToggleMenuPopup();   // Menu popup(like pause popup)
            return true;
        }

        public void Start(MainController main)
        {
            main.player.OnGameStart();
            main.opponentPlayer.OnGameStart();
            CombatUIManager.Instance.SetAsCombat();

            this.Timer.Resume();
            // Discards any command queued before combat begins.
            main.CmdQueue.Clear();

            // cooltime
            CooltimeManager.Instance.Resume();

            // system event
            SystemEventDispatcher.Instance.Dispatch(SystemEventType.Combat_ReadyFinish);

            // world 
            var world = WorldModel.Instance;
            world.OnGameStart();
        }

        public void Stop(MainController main)
        {
            // command
            this.Timer.Pause();
            // The timer is paused first, so no further fixed step can run player logic after the
            // players are told the game has finished.
            main.player.OnGameFinish();
            main.opponentPlayer.OnGameFinish();

            // something to shut down in this phase
            var views = AbstractResourveView.GetResourceViews();
            foreach (IResourceView v in views)
            {
                v.OnGameFinish();
            }

            // command
            main.CmdQueue.Clear();
        }

        private void ToggleMenuPopup()
        {
            var uimgr = CombatUIManager.Instance;
            if (uimgr.CurrentState == CombatUIStateType.Menu)
            {
                uimgr.CloseMenu();
            } else
            {
                uimgr.PopupMenu();
            }
        }

        private void CloseMenuPopup()
        {
            var uimgr = CombatUIManager.Instance;
            if (uimgr.CurrentState == CombatUIStateType.Menu)
            {
                uimgr.CloseMenu();
            }
        }

    }
}
