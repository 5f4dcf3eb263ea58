/*
 * Base for the manage-menu spell detail panels. Initialize colors the non-null field rows a
 * subclass exposes, lets the subclass set row maxima through SubInitialize, then fills the header
 * and labels in the current language. A level-up click upgrades an unlocked spell through a facade
 * built from the persistent player model, and a level-down click downgrades it. Each click redraws
 * the rows and asks the parent to refresh resources and piece visuals. Hover enter and exit switch
 * between the upgrade preview and the normal view for the spell's stored card level.
 */
namespace Assets.Game.UI.Menus.Manage
{
    using Assets.Game.Core;
    using Assets.Game.DataSheets;
    using Assets.Game.Main;
    using Assets.Game.Players;
    using Assets.Game.Spells;
    using UnityEngine;
    
    internal abstract class SpellDetailView : AbstractDetailView
    {
        /// <summary>
        /// Returns a fresh empty array on each call; every concrete spell view overrides it with
        /// its own cached rows.
        /// </summary>
        public override FieldRows.IFieldRow[] FieldRows
        {
            get { return new FieldRows.IFieldRow[0]; }
        }

        protected abstract void SubInitialize(ManageMenuView parent, EntityType entityType);
    
        protected override void OnLanguageChanged(QuaneRio.M17N.LanguageType lang)
        {
            base.OnLanguageChanged(lang);

            string spellName = LocalizationTable.Instance.GetEntityName(EntityType);
            ChangeHeaderText(spellName);
        }

        public override void Initialize(ManageMenuView parent, EntityType entityType)
        {
            base.Initialize(parent, entityType);
        
            // change font color
            foreach (FieldRows.IFieldRow row in FieldRows)
            {
                if (row != null) row.UpgradeFontColor = manageViewSettings.spellUpgradeFontColor;
            }

            // Subclass maxima are set here, before OnLanguageChanged, so the first label pass
            // happens on fully prepared rows.
            SubInitialize(parent, entityType);
        
            OnLanguageChanged(QuaneRio.M17N.LanguageSelector.Current);
        }

        public override void OnLevelDownClicked(Transform tr)
        {
            PlayerPersistentModel m = PlayerPersistentDatabase.Instance.Model;
            PlayerUpgradeFacade upgrade = m.CreateUpgradeFacade(EntityType);

            upgrade.Downgrade();

            // The level is read back from the facade after Downgrade, so the view shows the level
            // that actually resulted.
            int nextLv = upgrade.CardStatus.Level;
            RefreshUpgradeView(nextLv);

            Parent.UpdateCurrentResourceDisplay();
            Parent.UpdatePieceGroupVisual();
        }

        public override void OnLevelUpClicked(Transform tr)
        {
            PlayerPersistentModel m = PlayerPersistentDatabase.Instance.Model;
            PlayerSpellUnlockFacade unlock = m.CreateSpellUnlockFacade(EntityType);
            PlayerUpgradeFacade upgrade = m.CreateUpgradeFacade(EntityType);

            // Which path runs depends only on unlock state; either way the parent refreshes
            // resources and piece visuals afterwards.
            if (unlock.IsUnlocked)
            {
                OnUpgrade(tr, unlock, upgrade);
            }
            else
            {
                OnUnlock(tr, unlock, upgrade);
            }

            Parent.UpdateCurrentResourceDisplay();
            Parent.UpdatePieceGroupVisual();
        }

        private void OnUnlock(Transform tr, PlayerSpellUnlockFacade unlock, PlayerUpgradeFacade upgrade)
        {
            // For a locked spell this only raises a failed assertion and changes no data.
            Debug.Assert(false, "do not reach");
        }

        private void OnUpgrade(Transform tr, PlayerSpellUnlockFacade unlock, PlayerUpgradeFacade upgrade)
        {
            upgrade.Upgrade();
            PlayUpgradeSoundEffect(tr.position);
            int currLv = upgrade.CardStatus.Level;
            RefreshUpgradeView(currLv);
            
            // Sent only after the upgrade and redraw, once per click that reaches this method.
            SystemEventDispatcher.Instance.Dispatch(SystemEventType.MainMenu_Manage_SpellUpgraded);
        }

        public override void OnLevelUpHoverEnter()
        {
            PlayerPersistentModel model = PlayerPersistentDatabase.Instance.Model;
            CardStatus card = model.GetCardStatus(EntityType);
            int currLv = card.Level;
            RefreshUpgradeView(currLv);
        }

        public override void OnLevelUpHoverExit()
        {
            PlayerPersistentModel model = PlayerPersistentDatabase.Instance.Model;
            CardStatus card = model.GetCardStatus(EntityType);
            int currLv = card.Level;
            RefreshNormalView(currLv);
        }

        public override void UpdateLevelDownButton(int currLv)
        {
        }

        public override void UpdateLevelUpButton(int currLv)
        {
        }
    
        protected void UpdateSpellRangeFieldRow(
            SpellDataEntry entry,
            ref FieldRows.UpgradableFieldRow row)
        {
            // A negative radius skips the update and leaves the row's previous value. Current and
            // preview get the same radius, so radius never shows a change on upgrade.
            int range = entry.nInnerRadius;
            if (row != null && range >= 0)
            {
                row.SetValue(range, range);
            }
        }

        protected void UpdateCooltimeFieldRow(
            SpellDataEntry entry,
            ref FieldRows.SecondFieldRow row)
        {
            // Cooldown is taken from the entry without the level, so current and preview always
            // match.
            int time = entry.nCooltime;
            if (row != null)
            {
                row.SetValue(time, time);  
            }
        }

        public override bool OpenWindow()
        {
            bool isOpened = base.OpenWindow();
            return isOpened;
        }
    }
}
