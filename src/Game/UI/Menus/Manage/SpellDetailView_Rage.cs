/*
 * Detail panel for the rage spell, with rows for a percentage unit boost, duration, cooldown and
 * effect radius. All four values come from the data-sheet entry without any level input.
 * ShowCurrentParameter and ShowUpgradeParameter therefore fill the same numbers, and the upgrade
 * preview shows no change. SubInitialize caps the radius row, and each language change relabels
 * the rows after the base updates the header.
 */
using UnityEngine;
using Assets.Game.Core;
using Assets.Game.DataSheets;
using Assets.Game.Spells;

namespace Assets.Game.UI.Menus.Manage
{
    internal class SpellDetailView_Rage : SpellDetailView
    {
        [SerializeField] private FieldRows.PercentFieldRow effectDescRow;
        [SerializeField] private FieldRows.SecondFieldRow durationRow;
        [SerializeField] private FieldRows.SecondFieldRow cooltimeRow;    
        [SerializeField] private FieldRows.UpgradableFieldRow spellRangeRow;
        private FieldRows.IFieldRow[] _fieldRows;
        public override FieldRows.IFieldRow[] FieldRows
        {
            get
            {
                // Cached on first access and rebuilt while null or empty. Its order decides the
                // coloring pass in the base Initialize.
                if (_fieldRows == null || _fieldRows.Length == 0)
                {
                    _fieldRows = new FieldRows.IFieldRow[] 
                    { 
                        effectDescRow, 
                        durationRow, 
                        cooltimeRow, 
                        spellRangeRow 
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
                LocalizationTable.Instance.Get("attr_unit_enhancement"), ft, -1, false);
            QuaneRio.M17N.MultiLanguageTextHelper.UpdateText(durationRow.descText, 
                LocalizationTable.Instance.Get("attr_duration"), ft, -1, false);
            QuaneRio.M17N.MultiLanguageTextHelper.UpdateText(cooltimeRow.descText, 
                LocalizationTable.Instance.Get("attr_cooldown"), ft, -1, false);
            QuaneRio.M17N.MultiLanguageTextHelper.UpdateText(spellRangeRow.descText, 
                LocalizationTable.Instance.Get("attr_spell_radius"), ft, -1, false);
        }
    
        protected override void SubInitialize(ManageMenuView parent, EntityType entityType)
        {
            // Only the radius row gets a maximum; the other rows are given none here.
            spellRangeRow.MaxValue = manageViewSettings.Spell_MaxEffectRadius;
        }
    
        private void UpdateEffectDescFieldRow(SpellDataEntry entry, 
            ref FieldRows.PercentFieldRow row)
        {
            // Example: an nOptB of 150 becomes 50 and shows as a 50 percent boost; values below
            // 100 show as negative.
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
            // Duration is nOptA as stored.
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
            UpdateSpellRangeFieldRow(entry, ref spellRangeRow);      
            
        }
    
        /// <summary>
        /// The level is ignored here, so hovering level-up previews the same figures.
        /// </summary>
        protected override void ShowUpgradeParameter(int level)
        {
            SpellDataEntry entry = EntityDataTable.Instance.GetSpell(EntityType);
        
            UpdateEffectDescFieldRow(entry, ref effectDescRow);
            UpdateDurationFieldRow(entry, ref durationRow);
            UpdateCooltimeFieldRow(entry, ref cooltimeRow);  
            UpdateSpellRangeFieldRow(entry, ref spellRangeRow); 
        }
    }
}
