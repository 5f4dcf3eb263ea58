/*
 * Loads resource level entries, then builds the food and mana level objects from this list and
 * publishes them as static values on ResourceLevels.
 */
using Assets.QuaneRio.DataSheets;
using Assets.Game.Core;

namespace Assets.Game.DataSheets
{
    [System.Serializable]
    public class ResourceLevelList : EntryList<ResourceLevelDataEntry>
    {
        public static ResourceLevelList Instance { get; set; }

        public ResourceLevelList(IAssetLoader<ResourceLevelDataEntry> loader)
            : base(loader)
        {
        }

        /// <summary>
        /// Each call replaces Food and Mana with new objects built from this list.
        /// </summary>
        public override void OnLoad()
        {
            Core.ResourceLevels.Food = new Core.ResourceLevels(this, ResourceType.Food);
            Core.ResourceLevels.Mana = new Core.ResourceLevels(this, ResourceType.Mana);
        }
    }
}
