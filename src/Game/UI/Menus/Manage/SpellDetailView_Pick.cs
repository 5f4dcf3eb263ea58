/*
 * Detail panel for the pick spell, showing only a cooldown row taken from the spell's data-sheet
 * entry. The value does not depend on level, so the current and upgrade views match. Only the
 * header is localized, since this view sets no row label.
 */
using UnityEngine;
using Assets.Game.Core;
using Assets.Game.DataSheets;
using Assets.Game.Spells;

namespace Assets.Game.UI.Menus.Manage
{
    internal class SpellDetailView_Pick : SpellDetailView
    {
        [SerializeField] private FieldRows.SecondFieldRow cooltimeRow;    
    
        private FieldRows.IFieldRow[] _fieldRows;
        public override FieldRows.IFieldRow[] FieldRows
        {
            get
            {
                // The single-row array is cached and rebuilt only while null or empty.
                if (_fieldRows == null || _fieldRows.Length == 0)
                {
                    _fieldRows = new FieldRows.IFieldRow[] 
                    { 
                        cooltimeRow
                    };
                }
                return _fieldRows;
            }
        }
    
        protected override void SubInitialize(ManageMenuView parent, EntityType entityType)
        {
        }
    
        /// <summary>
        /// Only the header text changes with the language; the cooldown row's label is not touched
        /// here.
        /// </summary>
        protected override void OnLanguageChanged(QuaneRio.M17N.LanguageType lang)
        {
            base.OnLanguageChanged(lang);
        }
    
        protected override void ShowCurrentParameter(int level)
        {
            SpellDataEntry entry = EntityDataTable.Instance.GetSpell(EntityType);
        
            UpdateCooltimeFieldRow(entry, ref cooltimeRow);
        }

        protected override void ShowUpgradeParameter(int level)
        {
            SpellDataEntry entry = EntityDataTable.Instance.GetSpell(EntityType);
        
            UpdateCooltimeFieldRow(entry, ref cooltimeRow);
        }
    }
}
