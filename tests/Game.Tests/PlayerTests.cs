/*
 * Tests the human player's troop deck: spending food on troop cards, refusing cards it cannot pay
 * for or has not unlocked, recovering food over time and upgrading the food level. PlayerTests
 * builds the player, a computer opponent, the hooks and a shelf, and wires them into a
 * MainController. Each test then calls the player directly and reads the queued commands back from
 * main.CmdQueue. PlayerCombatTests instead loads the combat scene and drives it with the pointer,
 * dragging a troop piece with the crane.
 */
using Assets.Game.Commands;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.Game.UI.Combat.DeployBoards;
using Assets.Game.UI.Combat.Pieces;
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests
{
    /// <summary>
    /// The human player's troop deck on stage 1-1 (its _Player override: Rascal unlocked, 3 food at level 1), played
    /// through a MainController that queues its commands.
    /// </summary>
    public class PlayerTests : EngineTest
    {
        /// <summary>
        /// Holds the command queue that the tests pop to see which placement the player issued.
        /// </summary>
        readonly MainController main;
        readonly StandalonePlayer player;

        public PlayerTests()
        {
            InstallDataSheets();
            LaunchableStageRegistry.Register(LaunchableStage.Create("Normal_0101"));

            var go = new GameObject("StandalonePlayer");
            // Unity defers Awake and OnEnable of a component added to an inactive object until the
            // object is activated. The serialized team is therefore already Alpha when the player
            // first runs.
            go.SetActive(false);
            player = go.AddComponent<StandalonePlayer>();
            SetSerialized(player, "team", Team.Alpha);
            go.SetActive(true);
            var opponent = new GameObject("ComputerPlayer").AddComponent<ComputerPlayer>();
            var hooks = new GameObject("MainControllerHooks").AddComponent<MainControllerHooks>();
            var shelf = new GameObject("Shelf").AddComponent<Shelf>();
            shelf.gameObject.AddComponent<SkinnedMeshRenderer>();
            main = new MainController(new DiContainer(), hooks, new MainController.Settings(), null, player, opponent, null, shelf, null);
        }

        [Fact]
        public void DeployingATroopCardSpendsFoodAndQueuesThePlacement()
        {
            Assert.True(player.UseTroopCard(EntityType.TroopBase01, new Vector3(1f, 0.5f, 2f)));

            Assert.Equal(1, player.troopDeck.AvailableResource); // 3 - Rascal's cost 2
            Assert.Equal(1, main.CmdQueue.Count);
            var cmd = main.CmdQueue.Pop();
            // The command's Y comes from the drop point's z (2), not its height (0.5). Lv 1 is
            // Rascal's level in this stage.
            Assert.Equal(new CombatCommand
            {
                CmdType = CombatCommandType.PlaceTroop, Team = Team.Alpha, UnitType = EntityType.TroopBase01, X = 1f, Y = 2f, Lv = 1
            }, cmd);
            Assert.Equal(1, player.GetUsedCount(EntityType.TroopBase01));
        }

        [Fact]
        public void ACardThatCannotBePaidOrIsLockedIsRefusedUntilFoodRecovers()
        {
            Assert.True(player.UseTroopCard(EntityType.TroopBase01, Vector3.zero));
            main.CmdQueue.Clear();

            Assert.False(player.UseTroopCard(EntityType.TroopBase01, Vector3.zero)); // 1 food left
            Assert.False(player.UseTroopCard(EntityType.TroopBase02, Vector3.zero)); // level 0 in this stage
            Assert.True(main.CmdQueue.IsEmpty);
            Assert.Equal(1, player.troopDeck.AvailableResource);

            // One second recovers one food, so 1 + 1 = 2 food, exactly Rascal's cost.
            player.FixedTick(1f); // level 1 recovers one food per 1000 ms
            Assert.True(player.UseTroopCard(EntityType.TroopBase01, Vector3.zero));
        }

        [Fact]
        public void UpgradingTheFoodResourcePaysTheCurrentLevelsCost()
        {
            var deck = player.troopDeck;

            Assert.True(deck.Upgrade()); // level 1 upgrade costs 2

            Assert.Equal(2, deck.CurrentLevel);
            Assert.Equal(1, deck.AvailableResource);
            // The new cap is read from the level-2 row of ResourceLevels.Food, so this check holds
            // whatever that row's value is.
            Assert.Equal(ResourceLevels.Food[2].Max, deck.MaxResource);
            Assert.Equal(4, deck.UpgradeCost);
            Assert.False(deck.Upgrade()); // 1 < 4
            Assert.Equal(2, deck.CurrentLevel);
        }
    }

    /// <summary>From the pointer, in the combat scene: the troop card's piece picked with the crane and dropped on the
    /// player's spawn region stands there, food paid; dropped outside every region, nothing is placed.</summary>
    public class PlayerCombatTests : EngineTest
    {
        [Fact]
        public void APieceDroppedOnTheSpawnRegionDeploysItsTroopThereAndOutsideNothing()
        {
            var scene = CombatTests.Start(PlayerType.Dummy);
            CombatScene.LoadSharedReplacer();
            CombatInputScene.Build(scene);
            var deck = scene.Player.troopDeck;
            // Waiting for a full deck, up to 600 frames, keeps food from recovering between drags.
            // Any later drop in food can then only come from a placement.
            EngineHost.RunUntil(() => deck.AvailableResource == deck.MaxResource, 60 * 10);
            int food = deck.AvailableResource;
            var piece = TroopPieceFacade.Find(EntityType.TroopBase01);

            CombatInputScene.Drag(piece.FlatPiece, new Vector3(1f, 0f, 4f)); // the opponent's half
            Assert.Equal(0, scene.World.GetTroopCount(Team.Alpha));
            // A refused drop charges nothing.
            Assert.Equal(food, deck.AvailableResource);

            // The player's own half, inside its spawn region.
            CombatInputScene.Drag(piece.FlatPiece, new Vector3(1f, 0f, -3f));
            var troop = (Actor)Assert.Single(scene.World.GetTroops(Team.Alpha));
            Assert.Equal(EntityType.TroopBase01, troop.EntityType);
            // The troop stands within 0.05 of the drop point, since it may drift slightly once
            // placed.
            Assert.Equal(1f, troop.transform.position.x, 0.05f);
            Assert.Equal(-3f, troop.transform.position.z, 0.05f);
            Assert.True(deck.AvailableResource < food);
            Assert.Empty(EngineHost.LoggedExceptions);
        }
    }
}
