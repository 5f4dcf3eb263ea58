/*
 * Detail panel for the heal spell, with rows for heal amount, duration, cooldown and effect
 * radius. ShowCurrentParameter and ShowUpgradeParameter read the same data-sheet entry and ignore
 * the level, so the upgrade preview shows the same values as the normal view. SubInitialize caps
 * only the radius row. Each language change relabels all four rows after the base sets the header.
 */
using UnityEngine;
using Assets.Game.Core;
using Assets.Game.DataSheets;
using Assets.Game.Spells;

namespace Assets.Game.UI.Menus.Manage
{
    internal class SpellDetailView_Heal : SpellDetailView
    {
        [SerializeField] private FieldRows.CostFieldRow effectDescRow;
        [SerializeField] private FieldRows.SecondFieldRow durationRow;
        [SerializeField] private FieldRows.SecondFieldRow cooltimeRow;    
        [SerializeField] private FieldRows.UpgradableFieldRow spellRangeRow;
        private FieldRows.IFieldRow[] _fieldRows;
        public override FieldRows.IFieldRow[] FieldRows
        {
            get
            {
                // Lazily built from inspector rows and rebuilt while null or empty. Its order
                // drives the base class color loop.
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
                LocalizationTable.Instance.Get("attr_heal_amount"), ft, -1, false);
            QuaneRio.M17N.MultiLanguageTextHelper.UpdateText(durationRow.descText, 
                LocalizationTable.Instance.Get("attr_duration"), ft, -1, false);
            QuaneRio.M17N.MultiLanguageTextHelper.UpdateText(cooltimeRow.descText, 
                LocalizationTable.Instance.Get("attr_cooldown"), ft, -1, false);
            QuaneRio.M17N.MultiLanguageTextHelper.UpdateText(spellRangeRow.descText, 
                LocalizationTable.Instance.Get("attr_spell_radius"), ft, -1, false);
        }
    
        protected override void SubInitialize(ManageMenuView parent, EntityType entityType)
        {
            // Radius uses the same settings maximum as the other spell views' radius rows.
            spellRangeRow.MaxValue = manageViewSettings.Spell_MaxEffectRadius;
        }
    
        private void UpdateEffectDescFieldRow(SpellDataEntry entry, 
            ref FieldRows.CostFieldRow row)
        {
            // 양수로 만들어서 negative로 +해줘야 함
            int effect = -entry.nParamA; 
            if (row != null)
            {
                row.SetValue(effect, effect);
            }
        }
    
        private void UpdateDurationFieldRow(SpellDataEntry entry, 
            ref FieldRows.SecondFieldRow row)
        {
            // Duration is nOptA unchanged, with no level input.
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
        /// Same four updates as the current view; the level is not used.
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
