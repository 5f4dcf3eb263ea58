/*
 * Detail panel for the food spell, with rows for a percentage effect, a duration and a cooldown.
 * Every value comes from the spell's data-sheet entry with no level input. ShowCurrentParameter
 * and ShowUpgradeParameter therefore fill the rows identically, and hovering the level-up button
 * previews no change. Row labels are set on each language change, after the base updates the
 * header.
 */
namespace Assets.Game.UI.Menus.Manage
{
    using Assets.Game.Core;
    using Assets.Game.DataSheets;
    using Assets.Game.Spells;
    using UnityEngine;

    internal class SpellDetailView_Food : SpellDetailView
    {
        [SerializeField] private FieldRows.PercentFieldRow effectDescRow;
        [SerializeField] private FieldRows.SecondFieldRow durationRow;
        [SerializeField] private FieldRows.SecondFieldRow cooltimeRow;    
    
        private FieldRows.IFieldRow[] _fieldRows;
        public override FieldRows.IFieldRow[] FieldRows
        {
            get
            {
                // Cached on first use and rebuilt only while null or empty. The order sets which
                // rows the base class colors.
                if (_fieldRows == null || _fieldRows.Length == 0)
                {
                    _fieldRows = new FieldRows.IFieldRow[] 
                    { 
                        effectDescRow, 
                        durationRow, 
                        cooltimeRow 
                    };
                }
                return _fieldRows;
            }
        }
    
        protected override void OnLanguageChanged(QuaneRio.M17N.LanguageType lang)
        {
            base.OnLanguageChanged(lang);
        
            QuaneRio.M17N.FontAssetType ft = QuaneRio.M17N.FontAssetType.Normal;

            QuaneRio.M17N.MultiLanguageTextHelper.UpdateText(effectDescRow.descText, 
                LocalizationTable.Instance.Get("attr_charging_speed"), ft, -1, false);
            QuaneRio.M17N.MultiLanguageTextHelper.UpdateText(durationRow.descText, 
                LocalizationTable.Instance.Get("attr_duration"), ft, -1, false);
            QuaneRio.M17N.MultiLanguageTextHelper.UpdateText(cooltimeRow.descText, 
                LocalizationTable.Instance.Get("attr_cooldown"), ft, -1, false);
        }
    
        /// <summary>
        /// No row here needs a maximum, so nothing is set.
        /// </summary>
        protected override void SubInitialize(ManageMenuView parent, EntityType entityType)
        {
        }
    
        private void UpdateEffectDescFieldRow(SpellDataEntry entry, 
            ref FieldRows.PercentFieldRow row)
        {
            // Example: an nOptB of 130 becomes 30 and shows as 30 percent; 100 shows as 0.
            int percentage = entry.nOptB;
            percentage -= 100; // 100 is base
            if (row != null)
            {
                row.SetValue(percentage, percentage);
            }
        }
    
        private void UpdateDurationFieldRow(SpellDataEntry entry, 
            ref FieldRows.SecondFieldRow row)
        {
            // Duration comes from nOptA unchanged and is shown for both current and preview.
            int time = entry.nOptA;
            if (row != null)
            {
                row.SetValue(time, time); 
            }
        }

        protected override void ShowCurrentParameter(int level)
        {
            SpellDataEntry entry = EntityDataTable.Instance.GetSpell(EntityType);
        
            UpdateEffectDescFieldRow(entry, ref effectDescRow);
            UpdateDurationFieldRow(entry, ref durationRow);
            UpdateCooltimeFieldRow(entry, ref cooltimeRow);
        }

        /// <summary>
        /// The level argument is unused, so the preview matches the current view.
        /// </summary>
        protected override void ShowUpgradeParameter(int level)
        {
            SpellDataEntry entry = EntityDataTable.Instance.GetSpell(EntityType);
            
            UpdateEffectDescFieldRow(entry, ref effectDescRow);
            UpdateDurationFieldRow(entry, ref durationRow);
            UpdateCooltimeFieldRow(entry, ref cooltimeRow);
        }
    }
}
