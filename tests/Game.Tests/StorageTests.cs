using System.IO;
using Assets.Game.Options;
using Assets.Game.Tutorials;
using Assets.Game.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J21: the game's databases saved to and loaded from the save folder (jobs.md §3).</summary>
    public class StorageTests : EngineTest
    {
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

        [Fact]
        public void GameDatabaseSaverSavesEveryRegisteredDatabaseWhenDestroyed()
        {
            Options.Load();
            TutorialDatabase.Instance.Load();
            Options.Model.VolumeBgm = 25;
            TutorialDatabase.Instance.Model.AddPhase(PhaseKeys.Complete);

            var go = new GameObject("GameDatabaseSaver");
            go.AddComponent<GameDatabaseSaver>();
            Object.DestroyImmediate(go);

            Options.Model = null;
            TutorialDatabase.Instance.Model = null;
            Options.Load();
            TutorialDatabase.Instance.Load();
            Assert.Equal(25, Options.Model.VolumeBgm);
            Assert.True(TutorialDatabase.Instance.Model.IsComplete());
        }
    }
}
