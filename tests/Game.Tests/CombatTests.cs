/*
 * Plays the combat scene built by its installers and checks both its wiring and a short match.
 * Start loads a stage, lets the entity pools and background settle and runs until the Playing
 * state; the first two tests build on it. The last test needs no scene: it drives a bare
 * WorldModel's message queue by stepping the global clock by hand.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Main;
using Assets.Game.Misc;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.QuaneRio.Heartbeat;
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests
{
    /// <summary>The combat scene set up by its installers and a combat played by MainController.</summary>
    public class CombatTests : EngineTest
    {
        /// <summary>
        /// Internal so other test classes can begin from a running combat; the computer side
        /// defaults to a Bot on w1/Normal_0101.
        /// </summary>
        internal static CombatScene Start(PlayerType computer = PlayerType.Bot, string stage = "w1/Normal_0101")
        {
            InstallDataSheets();
            var scene = CombatScene.Load(stage, computer);
            EngineHost.Step(2f); // the entity pools fill while the background unfolds
            scene.FireBackgroundStartEvent();
            Assert.True(scene.RunUntilState(GameStates.Playing, 600));
            return scene;
        }

        [Fact]
        public void TheInstallersShareOneMainControllerAndRunQueryHelperFirst()
        {
            var scene = Start(PlayerType.Dummy);
            var c = scene.Container;

            var main = c.Resolve<MainController>();
            Assert.Same(MainController.Instance, main);
            // The same MainController is bound under several interfaces, so the context's
            // initialize, tick and fixed-tick lists each hold it exactly once.
            Assert.Same(main, c.ResolveAll<IInitializable>().OfType<MainController>().Single());
            Assert.Same(main, c.ResolveAll<ITickable>().OfType<MainController>().Single());
            Assert.Same(main, c.ResolveAll<IFixedTickable>().OfType<MainController>().Single());
            Assert.NotNull(QueryHelper.Instance);
            // SceneContext sorts each list by execution order, so a lower order means QueryHelper
            // initializes and ticks before MainController.
            Assert.True(c.GetExecutionOrder(typeof(QueryHelper)) < c.GetExecutionOrder(typeof(MainController)));
            Assert.NotNull(scene.World.KnownCache.TowerMainAlpha);
            Assert.NotNull(scene.World.KnownCache.TowerMainBravo);
        }

        [Fact]
        public void TheComputerSpawnsItsStageWavesAndTheWinnerEndsTheCombat()
        {
            var scene = Start();
            var key = LaunchableStageRegistry.Current.StageKey;
            // Starting the combat has already counted one play for the stage.
            Assert.Equal(1, HistoryDatabase.Instance.Model.Get(key).PlayCount);

            // Normal_0101: minions every 8-12 s.
            Assert.True(EngineHost.RunUntil(() => scene.World.GetTroopCount(Team.Bravo) > 0, 60 * 30));
            var minion = scene.World.GetTroops(Team.Bravo).First();
            Assert.Equal(EntityType.TroopOpponentMinion01, minion.EntityType);

            // Zeroing Bravo's main tower health must end the combat within the step limit, with
            // Alpha as winner and a clear recorded.
            scene.World.KnownCache.TowerMainBravo.Health.Value = 0;
            Assert.True(scene.RunUntilState(GameStates.GameFinish, 10));

            Assert.Equal(Team.Alpha, scene.World.Result.Winner);
            Assert.Equal(1, HistoryDatabase.Instance.Model.Get(key).ClearCount);
        }

        class Recorder : Entity
        {
            public readonly List<Telegram> Received = new List<Telegram>();
            public override bool HandleMessage(Telegram msg) { Received.Add(msg); return true; }
        }

        [Fact]
        public void MessagesArriveInDispatchTimeOrderAndBroadcastsReachEveryEntity()
        {
            var world = new WorldModel(new NullEntityPool(), new BasicCombatFinishChecker(), new EntityContainerTable(null));
            var a = new GameObject("a").AddComponent<Recorder>();
            var b = new GameObject("b").AddComponent<Recorder>();
            // Ids are set before registering; the messages below name sender 1 and receiver 2 by
            // them.
            a.UniqueID = 1; world.Register(a);
            b.UniqueID = 2; world.Register(b);

            world.MessageQueue.DispatchMessage(300, 1, 2, TelegramType.Die);
            world.MessageQueue.DispatchMessage(100, 1, 2, TelegramType.Attach);
            world.MessageQueue.DispatchBroadcastMessage(0, 1, TelegramType.CombatFinish);
            // The zero-delay broadcast reaches both entities at once, while the delayed messages
            // wait in the queue.
            Assert.Single(a.Received);
            Assert.Single(b.Received);

            // Thirty fixed ticks of 0.02 move the global clock on by 0.6, dispatching delayed
            // messages after each tick; the test expects both delays to have passed by then.
            for (int i = 0; i < 30; i++) { Clock.Global.FixedTick(0.02f); world.MessageQueue.DispatchDelayedMessages(); }

            // Delivery follows delay, not dispatch order: Die was sent first with 300 but arrives
            // after Attach with 100.
            Assert.Equal(new[] { TelegramType.CombatFinish, TelegramType.Attach, TelegramType.Die }, b.Received.Select(t => t.msgtype));
            Assert.Single(a.Received);
        }
    }
}
