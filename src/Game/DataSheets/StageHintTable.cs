using Assets.QuaneRio.DataSheets;
using Assets.QuaneRio.M17N;

namespace Assets.Game.DataSheets
{
    /// <summary>
    /// Per-stage hint texts keyed by stage name (e.g. "Normal_0101").
    /// </summary>
    [System.Serializable]
    public class StageHintTable : EntryTable<string, StageHintDataEntry>
    {
        #region Key Converter

        public class KeyConverter : IKeyConverter<string, StageHintDataEntry>
        {
            public string Convert(StageHintDataEntry entry)
            {
                return entry.sStageName;
            }
        }
        #endregion

        #region Singleton

        public static StageHintTable Instance
        {
            get;
            set;
        }

        #endregion

        public StageHintTable(IAssetLoader<StageHintDataEntry> loader)
            : base(loader, new KeyConverter())
        {
        }

        /// <summary>
        /// The stage's hint in every language. A stage without a row gets MultiLanguageString.Empty,
        /// whose texts are all empty, so callers fall back to a general hint.
        /// </summary>
        public MultiLanguageString Get(string stageName)
        {
            var entry = this.Find(stageName);
            if (entry == null)
            {
                return MultiLanguageString.Empty;
            }

            var ret = new MultiLanguageString();
            ret.Fill(entry);
            return ret;
        }
    }
}
