/*
 * Runs the pre-combat intro. The constructor works out a hidden starting position for the shelf
 * below the ground and moves the shelf there. Start unpauses combat sound and sends the
 * stage-start event; when the stage's autoStart is Nothing it also calls StartCombat at once, and
 * otherwise PrepareCombat waits for an outside StartCombat call. PrepareCombat runs at most once:
 * it creates both main towers, sinks them, and starts three concurrent coroutines on the hooks.
 * One raises the towers, one plays the ready panel until both towers are up, and one raises the
 * shelf with its fog. Once the ready coroutine sets deployFinished, the next Tick switches to
 * Playing.
 */
using Assets.QuaneRio.Extensions;
using Assets.Game.Arena;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Players;
using Assets.Game.Sounds;
using Assets.Game.Stages;
using Assets.Game.Towers;
using Assets.Game.UI.Combat;
using Assets.Game.UI.Combat.DeployBoards;
using Assets.Game.UI.Combat.Panels;
using CombatUIStateType = Assets.Game.UI.Combat.Panels.CombatUIStateType;
using Assets.Game.Util;
using Assets.QuaneRio.Utils;
using System.Collections;
using UnityEngine;
using Zenject;

namespace Assets.Game.Main
{
    public class MainState_WaitingToStart : IMainState
    {
        readonly MainController main;

        Vector3 shelf_initialPos;
        Vector3 shelf_finalPos;
        /// <summary>
        /// Never reset, so this state object prepares a combat only once during its lifetime.
        /// </summary>
        bool prepareCombatInvoked;

        /// <summary>
        /// Incremented by each DeployTower when it finishes; RunReadyGo waits until it reaches 2.
        /// </summary>
        int deployedTowerCount;
        /// <summary>
        /// Set by RunReadyGo after the start board finishes and polled by Tick.
        /// </summary>
        bool deployFinished;

        /// <summary>
        /// Seconds that both the tower rise and the shelf rise take.
        /// </summary>
        float deployDuration = 2.5f;

        public MainState_WaitingToStart(MainController main)
        {
            this.main = main;
            // The shelf's position as placed in the scene becomes the target of the rise.
            this.shelf_finalPos = this.Shelf.transform.position;

            // The renderer is searched on the shelf first and then on its children; its
            // world-space bounds give the shelf's height.
            var smr = this.Shelf.GetComponent<SkinnedMeshRenderer>();
            if (smr == null)
            {
                smr = this.Shelf.GetComponentInChildren<SkinnedMeshRenderer>();
            }
            var deployBounds = smr.bounds;
            var shelf_height = deployBounds.max.y - deployBounds.min.y;
            this.shelf_initialPos = this.shelf_finalPos;
            // Only y changes, and the shelf is placed 1.5 units lower than its own height below
            // zero: for a height of 3, the start y is -4.5.
            this.shelf_initialPos.y = -shelf_height - 1.5f;

            this.Shelf.transform.position = this.shelf_initialPos;
        }

        Shelf Shelf
        {
            get { return this.main.shelf; }
        }

        public void FixedTick(MainController main, float dt)
        {
        }

        public void Tick(MainController main)
        {
            // Polled every frame, so the switch to Playing happens on the first Tick after
            // RunReadyGo sets the flag.
            if (this.deployFinished)
            {
                main.ChangeState(GameStates.Playing);
            }
        }

        /// <summary>
        /// Sinks the tower 10 units. DeployTower later keeps only this position's x and z and sets
        /// y itself.
        /// </summary>
        void HideTower(Entity tower)
        {
            Vector3 live_pos = tower.transform.position, hide_pos;
            hide_pos = live_pos + Vector3.down * 10f;
            tower.transform.position = hide_pos;
        }

        public void Start(MainController main)
        {
            var sfxSvc = SFXServiceLocator.GetService();
            sfxSvc.UnPauseCombat();
            

            var stage = LaunchableStageRegistry.Current;
            var autoStart = stage.Config.autoStart;
            // Any other autoStart value leaves combat preparation to a later StartCombat call.
            if (autoStart == AutoStartType.Nothing)
            {
                main.StartCombat();
            }

            var stageKey = LaunchableStageRegistry.Current.StageKey;
            AnalyticsHelper.SendEvent_StageStart(stageKey);
        }

        public void PrepareCombat()
        {
            if (this.prepareCombatInvoked) return;
            this.prepareCombatInvoked = true;

            // receive info
            var world = WorldModel.Instance;

            
            var factory = new TowerFactory();
            var mySpawnRegion = SpawnRegionGroup.Find(Core.Team.Alpha);
            var otherSpawnRegion = SpawnRegionGroup.Find(Core.Team.Bravo);
            Debug.Assert(mySpawnRegion != null, "Cannot find alpha's spawn region group");
            Debug.Assert(otherSpawnRegion != null, "Cannot find bravo's spawn region group");
            // HideTower and DeployTowers read the main towers from world.KnownCache right after
            // these calls.
            factory.CreatePlayerTower(world, mySpawnRegion.GetTower());
            factory.CreateOpponentTower(world, otherSpawnRegion.GetTower());
            
            HideTower(world.KnownCache.TowerMainAlpha);
            HideTower(world.KnownCache.TowerMainBravo);

            // The three coroutines run concurrently; RunReadyGo is linked to DeployTower only
            // through deployedTowerCount.
            main.hooks.StartCoroutine(DeployTowers(main));
            main.hooks.StartCoroutine(RunReadyGo(main));
            main.hooks.StartCoroutine(DeployTroopShelf(deployDuration, main.settings.wait_shelfRaiseFogDelay));

            // show ready panel
            var uimgr = CombatUIManager.Instance;
            uimgr.SetAsReady();

            // The view at index 2 is treated as the CombatView, and its Tick enumerator is
            // advanced exactly one step, because the loop breaks after the first MoveNext.
            var combatView = uimgr.Views[2] as CombatView;
            var ev = combatView.Tick();
            while (ev.MoveNext())
            {
                // 何もしない
                break;
            }


            var stageKey = LaunchableStageRegistry.Current.StageKey;
            UpdatePlayHistory(world, stageKey);
        }

        void UpdatePlayHistory(WorldModel world, StageKey stageKey)
        {
            Debug.Assert(stageKey != StageKey.None);

            var history = HistoryDatabase.Instance;
            // The play count is raised before the row is read, so PreviousPlayCount includes this
            // play: a stage played 4 times before records 5. PreviousClearCount predates this
            // combat, because GameFinish adds the clear later.
            history.Model.IncreasePlayCount(stageKey);

            var row = history.Model.Get(stageKey);
            world.Result.PreviousPlayCount = row.PlayCount;
            world.Result.PreviousClearCount = row.ClearCount;
            world.Result.Previous_Star1_Condition = row.Star1_Condition;
            world.Result.Previous_Star2_Condition = row.Star2_Condition;
            world.Result.Previous_Star3_Condition = row.Star3_Condition;
            world.Result.Key = stageKey;
        }

        /// <summary>
        /// Each frame adds Time.deltaTime and lerps the shelf by elapsed/duration. With 2.5 s and a
        /// 0.5 s delay, the fog starts on the first frame past 0.5 s and stops once the ratio
        /// reaches 0.95, which is 2.375 s. The final assignment pins the shelf exactly at its scene
        /// position.
        /// </summary>
        private IEnumerator DeployTroopShelf(float deployDuration, float delay)
        {
            var buildEffect = this.Shelf.MustGetComponent<BuildEffect>();

            bool playBuildFogInvoked = false;
            bool stopBuildFogInvoked = false;

            float elapsed = 0;
            while (elapsed < deployDuration)
            {
                elapsed += Time.deltaTime;
                var ratio = elapsed / deployDuration;

                if (elapsed > delay && !playBuildFogInvoked)
                {
                    buildEffect.PlayBuildEffect();
                    playBuildFogInvoked = true;
                }

                var pos = Vector3.Lerp(shelf_initialPos, shelf_finalPos, ratio);
                this.Shelf.transform.position = pos;

                if (elapsed / deployDuration >= 0.95f && !stopBuildFogInvoked)
                {
                    buildEffect.StopBuildEffectFog();
                    stopBuildFogInvoked = true;
                }
                yield return null;
            }
            this.Shelf.transform.position = shelf_finalPos;
        }

        /// <summary>
        /// The renderer bounds give the tower's height, which is scaled by SceneScale.WorldScale; y
        /// = (ratio - 1) * height then raises the tower from -height to 0. For a height of 4 at
        /// ratio 0.5, y is -2. Elapsed time is measured with Time.time after each yield.
        /// </summary>
        private IEnumerator DeployTower(Actor tower, float duration)
        {
            var towerPos = tower.transform.position;
            var smr = tower.GetComponent<SkinnedMeshRenderer>();
            if (smr == null)
            {
                smr = tower.GetComponentInChildren<SkinnedMeshRenderer>();
            }
            Debug.Assert(smr != null, "cannot find any skinned mesh renderer");
            var deployBounds = smr.bounds;
            float towerHeight = deployBounds.max.y - deployBounds.min.y;
            towerHeight *= SceneScale.WorldScale;

            // buildEffect
            var towerComp = tower.GetComponent<ITower>();
            Debug.Assert(towerComp != null, "Cannot find ITower");
            var buildEffect = towerComp.GetBuildEffect();
            buildEffect.PlayBuildEffect();

            float previous_time = Time.time;
            float elapsed = 0;
            while (elapsed < duration)
            {
                var ratio = elapsed / duration;

                // update tower height
                var towerY = (ratio - 1) * towerHeight;
                tower.transform.position = new Vector3(
                    towerPos.x, towerY, towerPos.z
                );

                // wait
                yield return null;

                float now = Time.time;
                elapsed += now - previous_time;
                previous_time = now;

                // Called on every remaining frame once 90% of the duration has passed, not only
                // once.
                if (elapsed / duration >= 0.9f)
                {
                    buildEffect.StopBuildEffectFog();
                }
            }

            buildEffect.StopBuildEffectSound();
            // The tower always ends at y 0, whatever its y was in the scene.
            tower.transform.position = new Vector3(
                towerPos.x, 0, towerPos.z
                );

            ++this.deployedTowerCount;
        }

        /// <summary>
        /// Shows the start board, polls every 0.1 s until both towers are raised, and waits for
        /// ChangeToStart to finish before setting deployFinished.
        /// </summary>
        private IEnumerator RunReadyGo(MainController main)
        {
            var uiMgr = CombatUIManager.Instance;
            
            var readyPanel = uiMgr.SetAsReady();
            uiMgr.StartCoroutine(readyPanel.ShowStartBoard());

            while (this.deployedTowerCount < 2)
            {
                yield return new WaitForSeconds(0.1f);
            }

            yield return uiMgr.StartCoroutine(readyPanel.ChangeToStart());

            deployFinished = true;
        }

        /// <summary>
        /// Starts both rises and ends at once, so both towers rise in parallel.
        /// </summary>
        IEnumerator DeployTowers(MainController main)
        {
            var world = WorldModel.Instance;

            main.hooks.StartCoroutine(DeployTower(world.KnownCache.TowerMainAlpha, deployDuration));
            main.hooks.StartCoroutine(DeployTower(world.KnownCache.TowerMainBravo, deployDuration));
            yield break;
        }

        public void Stop(MainController main)
        {
        }

        public void OnGUI(MainController main)
        {
            return;
        }

        /// <summary>
        /// Back and pause do nothing in this state and report true.
        /// </summary>
        public bool OnBackButtonPressed()
        {
            // do nothing
            return true;
        }


        public bool OnPauseButtonPressed()
        {
            return true;
        }

        private void ToggleMenuPopup()
        {
            var uimgr = CombatUIManager.Instance;
            if (uimgr.CurrentState == CombatUIStateType.Menu)
            {
                uimgr.CloseMenu();
            }
            else
            {
                uimgr.PopupMenu();
            }
        }

    }
}
