using System.IO;
using Assets.Game.Core;
using Assets.Game.Options;
using Assets.Game.Players;
using Assets.Game.Tutorials;
using Assets.Game.UI.Menus;
using Assets.Game.Util;
using Assets.QuaneRio.Storages;
using Assets.QuaneRio.Utils;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game's databases saved to and loaded from the save folder, on pause and at quit.</summary>
    public class StorageTests : EngineTest
    {
        PlatformType platform = PlatformConfig.Instance != null ? PlatformConfig.Instance.Platform : default(PlatformType);

        public override void Dispose()
        {
            GvrViewer.BackButtonHeld = false;
            if (PlatformConfig.Instance != null) PlatformConfig.Instance.Platform = platform;
            MenuManager.DirectAccessState = MenuManager.DefaultDirectAccessState;
            base.Dispose();
        }

        static OptionDatabase Options { get { return OptionDatabase.Instance; } }

        string OptionFile { get { return Path.Combine(SaveFolder, "OptionModel.xml"); } }

        [Fact]
        public void AMissingFileGivesTheDefaultsAndTheNextSaveWritesThem()
        {
            Options.Load();

            Assert.Equal(OptionModel.MaxVolume, Options.Model.VolumeBgm);
            Assert.Equal(70, Options.Model.VolumeEffect);
            Assert.True(Options.Model.Dirty);
            Assert.False(File.Exists(OptionFile));

            Options.Save();
            Assert.True(File.Exists(OptionFile));
        }

        [Fact]
        public void AFileThatReadsBackAsNoModelIsBrokenAndGivesTheDefaults()
        {
            // What Save writes for a null model: the root deserializes to null (BrokenDatabaseException).
            Options.Model = null;
            Options.Save();
            Assert.True(File.Exists(OptionFile));

            Options.Load();

            Assert.NotNull(Options.Model);
            Assert.Equal(70, Options.Model.VolumeEffect);
            Assert.True(Options.Model.Dirty);
        }

        [Fact]
        public void ResetSavesTheDefaults()
        {
            Options.Load();
            Options.Model.VolumeEffect = 10;
            Options.Save();

            Assert.True(Options.Reset());

            Assert.Equal(70, Options.Model.VolumeEffect);
            Options.Model = null;
            Options.Load();
            Assert.Equal(70, Options.Model.VolumeEffect);
        }

        /// <summary>After a troop upgrade in Manage, the app going to the background makes the player's facade save it;
        /// after another, quitting with the Daydream viewer's back button saves it too (the shared scene's
        /// GameDatabaseSaver, as every object goes), and the next run on the same folder loads both.</summary>
        [Fact]
        public void PausingAndQuittingSaveTheManageUpgradesForTheNextRun()
        {
            InstallDataSheets();
            TutorialConfig.Instance = new TutorialConfig(); // tutorial off: Manage is not feature-locked
            MenuManager.DirectAccessState = MenuStateType.Manage;
            MenuScene.Shared();
            PlatformConfig.Instance.Platform = PlatformType.Daydream;
            new GameObject("GvrViewer").AddComponent<GvrViewer>();
            new GameObject("GameDatabaseSaver").AddComponent<GameDatabaseSaver>();
            var s = MenuFlowScene.Build();
            var model = PlayerPersistentDatabase.Instance.Model;
            model.MoneyView.Gain(1000);
            var troop = EntityTypeExtensions.PlayerTroopUnitTypes[0];
            var moneyText = s.Manage.CurrentMoney.GetComponentInChildren<TMP_Text>(true);
            Assert.True(EngineHost.RunUntil(() => moneyText.text == "1000", 600)); // Manage entered
            s.Manage.GetManagePiece(troop).OnClick();
            var levelUp = s.Manage.GetDetailView(troop).levelUpButton;
            levelUp.onClick.Invoke();
            int money = model.Money;
            Assert.True(money < 1000);

            EngineHost.SetApplicationPaused(true);
            PlayerPersistentModel saved;
            new ObjectXmlSerializer<PlayerPersistentModel>().Read(Path.Combine(SaveFolder, "PlayerPersistentModel.xml"), out saved);
            Assert.Equal(2, saved.GetCardStatus(troop).Level);
            Assert.Equal(money, saved.Money);
            EngineHost.SetApplicationPaused(false);

            levelUp.onClick.Invoke();
            money = model.Money;
            GvrViewer.BackButtonHeld = true;
            Assert.Equal(1, EngineHost.Run(10)); // the button goes down, the frame ends, then the app quits
            Assert.False(s.Manage);
            GvrViewer.BackButtonHeld = false;

            EngineHost.Reset(); // a new run
            PlayerPersistentDatabase.Instance.Model = null;
            MenuScene.Shared();
            MenuFlowScene.Build();
            Assert.Equal(3, PlayerPersistentDatabase.Instance.Model.GetCardStatus(troop).Level);
            Assert.Equal(money, PlayerPersistentDatabase.Instance.Model.Money);
            Assert.Empty(EngineHost.LoggedExceptions);
        }
    }
}
