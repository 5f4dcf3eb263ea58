/*
 * Detail panel for the tower, with rows for health, damage, hit speed and attack type. Unlike the
 * spell views, it reads the level from the model's tower status and stats from the tower upgrade
 * list. It also drives the level buttons itself: the up button shows either the max-level state or
 * the upgrade cost, and the down button follows the facade's Downgradable flag. Initialize fills
 * the four private bounds that both Show methods use to shift damage and hit speed into display
 * values. Level clicks go through the tower upgrade facade and mark the model dirty.
 */
using Assets.Game.Core;
using UnityEngine;
using Assets.QuaneRio.M17N;
using Assets.Game.Players;
using Assets.Game.DataSheets;
using Assets.Game.Util;

namespace Assets.Game.UI.Menus.Manage
{
    internal class TowerDetailView : AbstractDetailView
    {
        [SerializeField] private FieldRows.UpgradableFieldRow healthRow;
        [SerializeField] private FieldRows.UpgradableFieldRow damageRow;
        [SerializeField] private FieldRows.UpgradableFieldRow hitSpeedRow;
        [SerializeField] private FieldRows.AttackTypeFieldRow attackTypeRow;
    
        private FieldRows.IFieldRow[] _fieldRows;
        public override FieldRows.IFieldRow[] FieldRows
        {
            get
            {
                // Lazily built from inspector rows and rebuilt while null or empty. Initialize
                // walks this array to set font colors.
                if (_fieldRows == null || _fieldRows.Length == 0)
                {
                    _fieldRows = new FieldRows.IFieldRow[] 
                    { 
                        healthRow, 
                        damageRow, 
                        hitSpeedRow, 
                        attackTypeRow 
                    };
                }
                return _fieldRows;
            }
        }

        protected override void OnLanguageChanged(QuaneRio.M17N.LanguageType lang) 
        {
            base.OnLanguageChanged(lang);

            string unitName = LocalizationTable.Instance.GetEntityName(EntityType); 
            ChangeHeaderText(unitName);
            
            QuaneRio.M17N.FontAssetType ft = QuaneRio.M17N.FontAssetType.Normal;

            QuaneRio.M17N.MultiLanguageTextHelper.UpdateText(healthRow.descText, LocalizationTable.Instance.Get("attr_hp"), ft, -1, false);
            QuaneRio.M17N.MultiLanguageTextHelper.UpdateText(damageRow.descText, LocalizationTable.Instance.Get("attr_damage"), ft, -1, false);
            QuaneRio.M17N.MultiLanguageTextHelper.UpdateText(hitSpeedRow.descText, LocalizationTable.Instance.Get("attr_attack_speed"), ft, -1, false);
            QuaneRio.M17N.MultiLanguageTextHelper.UpdateText(attackTypeRow.descText, LocalizationTable.Instance.Get("attr_attack_range"), ft, -1, false);
        }
    
        public override void Initialize(ManageMenuView parent, EntityType entityType)
        {
            base.Initialize(parent, entityType);
            
            // change font color
            foreach (FieldRows.IFieldRow row in FieldRows)
            {
                // Each row is dereferenced here without a null check, so all four rows must be
                // assigned.
                row.UpgradeFontColor = manageViewSettings.towerUpgradeFontColor;
            }

            // The health bar maximum is the health that GetStats returns for this constant.
            int GOLEM_ENTITYTYPE = 8;
            TowerUpgradeList towerUpgradeList = TowerUpgradeList.Instance;
        
            healthRow.MaxValue = towerUpgradeList.GetStats(GOLEM_ENTITYTYPE).health;
            attackDamage_max = manageViewSettings.Troop_MaxAttackDamage;
            attackDamage_min = manageViewSettings.Troop_MinAttackDamage;
            damageRow.MaxValue = manageViewSettings.Troop_MaxAttackDamage;
            attackSpeed_max = manageViewSettings.Troop_MaxAttackSpeed;
            attackSpped_min = manageViewSettings.Troop_MinAttackSpeed;
            // The hit-speed bar is sized to the shifted range. Example: with min 5, max 25 and
            // ratio 0.5, the maximum is (1 + 0.5) * (25 - 5) = 30.
            hitSpeedRow.MaxValue = (1 + manageViewSettings.AttackSpeed_Interpolation_Ratio) * (attackSpeed_max - attackSpped_min);
        
            // Called last, so the header and row labels use the current language once all rows are
            // prepared.
            OnLanguageChanged(QuaneRio.M17N.LanguageSelector.Current);
        }

        public override void UpdateLevelUpButton(int currLv)
        {
            if (levelUpButton == null)
                return;

            int maxLevel = EntityValueFacade.Instance.GetMaxLevel(EntityType);

            // Only an exact match with the max level shows the max-level state; any other level
            // shows the upgrade cost.
            if (currLv == maxLevel)
            {
                SetLevelUpButtonAsMaxLevel(levelUpButton);
            }
            else
            {
                SetLevelUpButtonAsUpgradeCost(levelUpButton, EntityType);
            }
        }
    
        public override void UpdateLevelDownButton(int currLv)
        {
            if (levelDownButton == null)
                return;

            PlayerPersistentModel model = PlayerPersistentDatabase.Instance.Model;
            PlayerTowerUpgradeFacade facade = model.TowerUpgradeView;
            // Downgrade availability comes from the facade. The parent's resource and piece
            // displays are refreshed each time this button is updated.
            levelDownButton.interactable = facade.Downgradable;
            Parent.UpdateCurrentResourceDisplay();
            Parent.UpdatePieceGroupVisual();
        }
    
        public override void OnLevelUpClicked(Transform tr)
        {
            PlayerPersistentModel model = PlayerPersistentDatabase.Instance.Model;
            PlayerTowerUpgradeFacade facade = model.TowerUpgradeView;

            // Read before UpgradeCommon, so the analytics event gets the cost as reported before
            // the upgrade changes the tower level.
            int upgradeCost = facade.UpgradeCommonCost;
            facade.UpgradeCommon(); 
            // Dirty flags the model as changed; the new level is then read back from the tower
            // status.
            model.Dirty = true;
            int currLv = model.Tower.Level;
        
            // The event always names Tower01, whatever EntityType this view holds.
            AnalyticsHelper.SendEvent_Upgrade(EntityType.Tower01, currLv, upgradeCost);
            Parent.towerPieceGroup.GetPiece(EntityType).PlayUpgradeAnimAndEffect(); 
            PlayUpgradeSoundEffect(tr.position);
            RefreshUpgradeView(model.Tower.Level);
            Parent.UpdateCurrentResourceDisplay();
            Parent.UpdatePieceGroupVisual(); 
        }

        public override void OnLevelDownClicked(Transform tr) 
        {
            PlayerPersistentModel model = PlayerPersistentDatabase.Instance.Model;
            PlayerTowerUpgradeFacade facade = model.TowerUpgradeView;
       
            // Unlike the level-up path, this sends no analytics, plays no animation or sound, and
            // does not call the parent refresh methods itself.
            facade.DowngradeCommon(); 
            model.Dirty = true;
     
            RefreshUpgradeView(model.Tower.Level);
        }

        public override void OnLevelUpHoverEnter() 
        {
            TowerUpgradeList towerUpgradeList = TowerUpgradeList.Instance;
            PlayerPersistentModel model = PlayerPersistentDatabase.Instance.Model;
            TowerStatus tower = model.Tower;
            int currLv = tower.Level;
            int maxLevel = towerUpgradeList.MaxLevel;

            // At max level there is no next level to compare, so the current stats are shown
            // instead of reading stats for lv + 1.
            if (currLv < maxLevel)
            {
                ShowUpgradeParameter(currLv);
            }
            else
            {
                ShowCurrentParameter(currLv);
            }
        }

        public override void OnLevelUpHoverExit()
        {
            PlayerPersistentModel model = PlayerPersistentDatabase.Instance.Model;
            TowerStatus tower = model.Tower;
            int currLv = tower.Level;

            ShowCurrentParameter(currLv); 
        }

        protected override void ShowCurrentParameter(int lv)
        {
            TowerUpgradeList towerUpgradeList = TowerUpgradeList.Instance;

            int hp = towerUpgradeList.GetStats(lv).health;
            healthRow.SetValue(hp, hp);

            float damage = towerUpgradeList.GetStats(lv).damage;
            // Damage is shifted down by the minimum and up by a share of the range. Example:
            // damage 40, min 10, max 110 and ratio 0.2 give 40 - 10 + 0.2 * 100 = 50.
            damage = damage - attackDamage_min + (manageViewSettings.AttackDamage_Interpolation_Ratio * (attackDamage_max - attackDamage_min));
            damageRow.SetValue(damage, damage);

            UpdateAttackTypeField();

            int hitSpeed = towerUpgradeList.GetStats(lv).hitSpeed;
            // Hit speed is doubled before the same kind of shift. Example: a stored 10 becomes 20,
            // and with min 5, max 25 and ratio 0.5 this gives 20 - 5 + 0.5 * 20 = 25.
            hitSpeed *= 2;
            float hitSpeed_final = hitSpeed - attackSpped_min +  
                manageViewSettings.AttackSpeed_Interpolation_Ratio * (attackSpeed_max - attackSpped_min);
            hitSpeedRow.SetValue(hitSpeed_final, hitSpeed_final);
        }

        protected override void ShowUpgradeParameter(int lv)
        {
            TowerUpgradeList towerUpgradeList = TowerUpgradeList.Instance;

            // Callers keep lv below the list's MaxLevel, as OnLevelUpHoverEnter does, since stats
            // for lv + 1 are read.
            int nextLv = lv + 1;

            int currHp = towerUpgradeList.GetStats(lv).health;
            int nextHp = towerUpgradeList.GetStats(nextLv).health;
            healthRow.SetValue(currHp, nextHp);

            float currDamage = towerUpgradeList.GetStats(lv).damage;
            // Both levels use the same shift as ShowCurrentParameter, so current and preview are
            // comparable on one bar.
            currDamage = currDamage - attackDamage_min + (manageViewSettings.AttackDamage_Interpolation_Ratio * (attackDamage_max - attackDamage_min));
            float nextDamage = towerUpgradeList.GetStats(nextLv).damage;
            nextDamage = nextDamage - attackDamage_min + (manageViewSettings.AttackDamage_Interpolation_Ratio * (attackDamage_max - attackDamage_min));
            damageRow.SetValue(currDamage, nextDamage);


            UpdateAttackTypeField();

            float currHitSpeed = towerUpgradeList.GetStats(lv).hitSpeed;
            currHitSpeed *= 2;
            currHitSpeed = currHitSpeed - attackSpped_min + 
                manageViewSettings.AttackSpeed_Interpolation_Ratio * (attackSpeed_max - attackSpped_min);
            float nextHitSpeed = towerUpgradeList.GetStats(nextLv).hitSpeed;
            nextHitSpeed *= 2;
            nextHitSpeed = nextHitSpeed - attackSpped_min + 
                manageViewSettings.AttackSpeed_Interpolation_Ratio * (attackSpeed_max - attackSpped_min);

            hitSpeedRow.SetValue(currHitSpeed, nextHitSpeed);
        }

        private void UpdateAttackTypeField()
        {
            // Always set to VeryLongRange; no level or stat data is consulted.
            attackTypeRow.Value = Assets.Game.UI.Menus.Manage.FieldRows.AttackType.VeryLongRange;
        }

        /// <summary>
        /// Filled in Initialize from the manage view settings and read by both Show methods; they
        /// stay zero until Initialize runs.
        /// </summary>
        private float attackDamage_max;
        private float attackDamage_min; 
        private float attackSpeed_max;
        private float attackSpped_min;
    }
}
