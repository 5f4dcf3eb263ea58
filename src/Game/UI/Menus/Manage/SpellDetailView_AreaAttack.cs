/*
 * Detail panel for area-damage spells, with rows for damage, cooldown and effect radius. Damage is
 * the only level-dependent value: ShowCurrentParameter shows the stored level's damage on both
 * sides, while ShowUpgradeParameter compares it with the next level's. The damage figure comes
 * from a spell parameter object chosen by comparing the entity type with the fireball and
 * lightning types. Cooldown and radius come from the shared base helpers.
 */
namespace Assets.Game.UI.Menus.Manage
{
    using Assets.Game.Core;
    using Assets.Game.DataSheets;
    using Assets.Game.Spells;
    using UnityEngine;

    internal class SpellDetailView_AreaAttack : SpellDetailView
    {
        [SerializeField] private FieldRows.UpgradableFieldRow damageRow;
        [SerializeField] private FieldRows.SecondFieldRow cooltimeRow;
        [SerializeField] private FieldRows.UpgradableFieldRow spellRangeRow;
    
        private FieldRows.IFieldRow[] _fieldRows;
        public override FieldRows.IFieldRow[] FieldRows
        {
            get
            {
                // Built lazily from the inspector-assigned rows and rebuilt while null or empty.
                // The order fixes which rows the base Initialize loop colors.
                if (_fieldRows == null || _fieldRows.Length == 0)
                {
                    _fieldRows = new FieldRows.IFieldRow[] 
                    { 
                        damageRow, 
                        cooltimeRow, 
                        spellRangeRow 
                    };
                }
                return _fieldRows;
            }
        }

        protected override void SubInitialize(ManageMenuView parent, EntityType entityType)
        {
            // Caps each bar so values scale against a shared maximum from the menu settings.
            damageRow.MaxValue = manageViewSettings.Troop_MaxAttackDamage;
            spellRangeRow.MaxValue = manageViewSettings.Spell_MaxEffectRadius;
        }
    
        protected override void OnLanguageChanged(QuaneRio.M17N.LanguageType lang)
        {
            base.OnLanguageChanged(lang);
        
            QuaneRio.M17N.FontAssetType ft = QuaneRio.M17N.FontAssetType.Normal;

            // We show updated text in each row's text
            QuaneRio.M17N.MultiLanguageTextHelper.UpdateText(damageRow.descText,
                LocalizationTable.Instance.Get("attr_damage"), ft, -1, false);
            QuaneRio.M17N.MultiLanguageTextHelper.UpdateText(spellRangeRow.descText,
                LocalizationTable.Instance.Get("attr_spell_radius"), ft, -1, false);
            QuaneRio.M17N.MultiLanguageTextHelper.UpdateText(cooltimeRow.descText,
                LocalizationTable.Instance.Get("attr_cooldown"), ft, -1, false);
        }
    
        protected override void ShowCurrentParameter(int level)
        {
            SpellDataEntry entry = EntityDataTable.Instance.GetSpell(EntityType);
        
            int damage = GetDamage(entry, EntityType, level);
            damageRow.SetValue(damage, damage);
        
            UpdateCooltimeFieldRow(entry, ref cooltimeRow);
            UpdateSpellRangeFieldRow(entry, ref spellRangeRow);
        }

        protected override void ShowUpgradeParameter(int level)
        {
            SpellDataEntry entry = EntityDataTable.Instance.GetSpell(EntityType);
        
            UpdateCooltimeFieldRow(entry, ref cooltimeRow);
            UpdateSpellRangeFieldRow(entry, ref spellRangeRow);

            int currentDmg = GetDamage(entry, EntityType, level);
            // Preview example: if level 3 yields 120 and level 4 yields 150, the row shows 120
            // going to 150.
            int upgradeDmg = GetDamage(entry, EntityType, level + 1);

            damageRow.SetValue(currentDmg, upgradeDmg);
        }

        private int GetDamage(SpellDataEntry entry, EntityType enttype, int level)
        {
            EntityType enttypeFireball = NameEntityTypeTable.Instance.Spell_Fireball;
            EntityType enttypeLightning = NameEntityTypeTable.Instance.Spell_Lightning;
            // Fireball damage is read from the Inner area parameters of a meteor parameter object;
            // lightning damage comes from an area-attack parameter object.
            if (enttype == enttypeFireball)
	        {
                // fireball
                SpellParam_Meteor p = new SpellParam_Meteor(entry, level);
                return p.Inner.areaDamage;
	        }
            else if (enttype == enttypeLightning)
	        {
                SpellParam_AreaAttack p = new SpellParam_AreaAttack(entry, level);
                return p.areaDamage;
	        }
            // Any other entity type yields -1, which the damage row then displays as is.
            return -1;
        }
    }
}
