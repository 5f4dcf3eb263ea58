/*
 * Fills the manage-menu detail panel for one troop. Initialize caches the damage and speed ranges
 * from manageViewSettings and sets each row's maximum. ShowCurrentParameter and
 * ShowUpgradeParameter read the troop's data entry and push values into the five field rows. The
 * level-up and level-down handlers change the persisted player model, then refresh this view and
 * the parent menu. Initialize has to run before either Show method, because the scaling reads the
 * min and max fields it sets, and those fields are zero until then.
 */
using Assets.QuaneRio;
using Assets.QuaneRio.M17N;
using Assets.Game.Core;
using Assets.Game.DataSheets;
using Assets.Game.Players;
using Assets.Game.UI.Menus.Manage.FieldRows;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.UI.Menus.Manage
{
	internal class TroopDetailView : AbstractDetailView
	{
		[SerializeField]
		UpgradableFieldRow healthRow;

		[SerializeField]
		UpgradableFieldRow damageRow;

		[SerializeField]
		UpgradableFieldRow hitSpeedRow;

		[SerializeField]
		AttackTypeFieldRow attackTypeRow;

		[SerializeField]
		CostFieldRow costRow;

		IFieldRow[] _fieldRows;

		public override IFieldRow[] FieldRows
		{
			get
			{
				// The array is built when it is null or empty, so the inspector-assigned rows are
				// collected lazily on first use; this order is the order every caller iterates.
				if (_fieldRows == null || _fieldRows.Length == 0) {
					_fieldRows = new IFieldRow[] {
						healthRow,
						damageRow,
						hitSpeedRow,
						attackTypeRow,
						costRow,
					};
				}

				return _fieldRows;
			}
		}

		protected override void OnLanguageChanged(LanguageType lang)
		{
			base.OnLanguageChanged(lang);

			string entityName = LocalizationTable.Instance.GetEntityName(EntityType);
			ChangeHeaderText(entityName);

			FontAssetType ft = FontAssetType.Normal;
			// Only the four stat rows get a localized description here; costRow's label is left
			// unchanged.
			MultiLanguageTextHelper.UpdateText(healthRow.descText, LocalizationTable.Instance.Get("attr_hp"), ft);
			MultiLanguageTextHelper.UpdateText(damageRow.descText, LocalizationTable.Instance.Get("attr_damage"), ft);
			MultiLanguageTextHelper.UpdateText(hitSpeedRow.descText, LocalizationTable.Instance.Get("attr_attack_speed"), ft);
			MultiLanguageTextHelper.UpdateText(attackTypeRow.descText, LocalizationTable.Instance.Get("attr_attack_range"), ft);
		}

		public override void Initialize(ManageMenuView parent, Core.EntityType entityType)
		{
			base.Initialize(parent, entityType);

			// Every row, including attack type and cost, gets the troop upgrade color.
			foreach (IFieldRow row in FieldRows) {
				row.UpgradeFontColor = manageViewSettings.troopUpgradeFontColor;
			}

			// Health is shown raw against a fixed maximum, unlike damage and speed below.
			healthRow.MaxValue = manageViewSettings.Troop_MaxHealth;

			attackDamage_max = manageViewSettings.Troop_MaxAttackDamage;
			attackDamage_min = manageViewSettings.Troop_MinAttackDamage;
			// The row maximum is the width of the damage range plus a ratio of that width as
			// headroom. With min 10, max 110 and ratio 0.25, it is 1.25 × 100 = 125. The Show
			// methods then map a damage of 10 to 0 + 25 = 25 and a damage of 110 to 100 + 25 =
			// 125, so the lowest troop shows 25 of 125 rather than zero.
			damageRow.MaxValue = (1f + manageViewSettings.AttackDamage_Interpolation_Ratio) * (attackDamage_max - attackDamage_min);

			attackSpeed_max = manageViewSettings.Troop_MaxAttackSpeed;
			attackSpeed_min = manageViewSettings.Troop_MinAttackSpeed;
			// Same scaling as damage, using the attack speed range and its own ratio.
			hitSpeedRow.MaxValue = (1f + manageViewSettings.AttackSpeed_Interpolation_Ratio) * (attackSpeed_max - attackSpeed_min);

			// Applies the current language right away, so labels are set without waiting for a
			// change event.
			OnLanguageChanged(LanguageSelector.Current);
		}

		/// <summary>
		/// Range bounds are copied from manageViewSettings in Initialize. Both Show methods
		/// subtract the minimum and add ratio × (max − min) before setting a row.
		/// </summary>
		float attackDamage_max;
		float attackDamage_min;

		float attackSpeed_max;
		float attackSpeed_min;

		protected override void ShowUpgradeParameter(int level)
		{
			TroopDataEntry entry = EntityDataTable.Instance.GetTroop(EntityType);

			// Left values come from the current level and right values from level + 1, which gives
			// each row a before/after pair.
			int nextLv = level + 1;
			ILevelCalculator calc = LevelCalculatorFactory.Get(EntityType);

			// Health
			{
				int a = calc.CalcStatus(level, entry.nHealth);
				int b = calc.CalcStatus(nextLv, entry.nHealth);
				healthRow.SetValue(a, b);
			}

			// AttackDamage
			{
				// Damage is moved into the row's scale as set up in Initialize; both sides get the
				// same offset, so only the level changes the difference between them.
				float a = calc.CalcStatus(level, entry.nDamage);
				a = a - attackDamage_min + manageViewSettings.AttackDamage_Interpolation_Ratio * (attackDamage_max - attackDamage_min);

				float b = calc.CalcStatus(nextLv, entry.nDamage);
				b = b - attackDamage_min + manageViewSettings.AttackDamage_Interpolation_Ratio * (attackDamage_max - attackDamage_min);

				damageRow.SetValue(a, b);
			}

			// AttackType
			UpdateAttackTypeField(entry);

			// HitSpeed
			{
				// Hit speed is not passed through the level calculator, so both sides get the
				// entry's base speed after offsetting.
				float a = entry.nHitSpeed - attackSpeed_min + manageViewSettings.AttackSpeed_Interpolation_Ratio * (attackSpeed_max - attackSpeed_min);
				float b = entry.nHitSpeed - attackSpeed_min + manageViewSettings.AttackSpeed_Interpolation_Ratio * (attackSpeed_max - attackSpeed_min);
				hitSpeedRow.SetValue(a, b);
			}

			// Cost
			UpdateCostField(entry);
		}

		protected override void ShowCurrentParameter(int level)
		{
			TroopDataEntry entry = EntityDataTable.Instance.GetTroop(EntityType);
			ILevelCalculator calc = LevelCalculatorFactory.Get(EntityType);

			// Health
			{
				// The same value goes on both sides, so the row shows no change.
				int data = calc.CalcStatus(level, entry.nHealth);
				healthRow.SetValue(data, data);
			}

			// AttackDamage
			{
				float data = calc.CalcStatus(level, entry.nDamage);
				data = data - attackDamage_min + manageViewSettings.AttackDamage_Interpolation_Ratio * (attackDamage_max - attackDamage_min);
				damageRow.SetValue(data, data);
			}

			// AttackType
			UpdateAttackTypeField(entry);

			// HitSpeed
			{
				float data = entry.nHitSpeed - attackSpeed_min + manageViewSettings.AttackSpeed_Interpolation_Ratio * (attackSpeed_max - attackSpeed_min);
				hitSpeedRow.SetValue(data, data);
			}

			// Cost
			UpdateCostField(entry);
		}

		private void UpdateCostField(TroopDataEntry entry)
		{
			// Cost is the data entry's value, not scaled by level, and it is shown on both sides.
			int cost = entry.nCost;
			costRow.SetValue(cost, cost);
		}

		private void UpdateAttackTypeField(TroopDataEntry entry)
		{
			// Maps the data sheet string to the row's enum; any other string hits the assert and
			// leaves the row's previous value in place.
			switch (entry.sAttackType) {
				case "Melee":
					attackTypeRow.Value = Assets.Game.UI.Menus.Manage.FieldRows.AttackType.Melee;
					break;
				case "LongRange":
					attackTypeRow.Value = Assets.Game.UI.Menus.Manage.FieldRows.AttackType.LongRange;
					break;
				case "MeleeSplash":
					attackTypeRow.Value = Assets.Game.UI.Menus.Manage.FieldRows.AttackType.MeleeSplash;
					break;
				case "RangeSplash":
					attackTypeRow.Value = Assets.Game.UI.Menus.Manage.FieldRows.AttackType.RangeSplash;
					break;
				default:
					Debug.Assert(false, "do not reach");
					break;
			}
		}

		public override void OnLevelDownClicked(Transform tr)
		{
			PlayerPersistentModel m = PlayerPersistentDatabase.Instance.Model;
			PlayerUpgradeFacade upgrade = m.CreateUpgradeFacade(EntityType);

			// After downgrading, the view is redrawn at the level the facade now reports; then the
			// parent's resource display and piece visuals are refreshed.
			upgrade.Downgrade();

			int nextLv = upgrade.CardStatus.Level;
			RefreshUpgradeView(nextLv);

			Parent.UpdateCurrentResourceDisplay();
			Parent.UpdatePieceGroupVisual();
		}

		public override void OnLevelUpClicked(Transform tr)
		{
			PlayerPersistentModel m = PlayerPersistentDatabase.Instance.Model;
			PlayerTroopUnlockFacade unlock = m.CreateTroopUnlockFacade(EntityType);
			PlayerUpgradeFacade upgrade = m.CreateUpgradeFacade(EntityType);

			// A locked troop is unlocked by this click instead of upgraded; both paths end with
			// the parent refresh below.
			if (unlock.IsUnlocked) {
				OnUpgrade(tr, unlock, upgrade);
			}
			else {
				OnUnlock(tr, unlock, upgrade);
			}

			Parent.UpdateCurrentResourceDisplay();
			Parent.UpdatePieceGroupVisual();
		}

		private void OnUpgrade(Transform tr, PlayerTroopUnlockFacade unlock, PlayerUpgradeFacade upgrade)
		{
			// Cost is read before Upgrade, so the analytics event carries the value from before
			// the state change.
			int cost = upgrade.UpgradeCost;
			upgrade.Upgrade();
			PlayUpgradeSoundEffect(tr.position);
			Parent.troopPieceGroup.GetPiece(EntityType).PlayUpgradeAnimAndEffect();

			// The level is read back from the facade after Upgrade rather than computed as level +
			// 1.
			int nextLv = upgrade.CardStatus.Level;
			RefreshUpgradeView(nextLv);
			AnalyticsHelper.SendEvent_Upgrade(EntityType, nextLv, cost);
			Main.SystemEventDispatcher.Instance.Dispatch(Main.SystemEventType.MainMenu_Manage_TroopUpgraded);
		}

		private void OnUnlock(Transform tr, PlayerTroopUnlockFacade unlock, PlayerUpgradeFacade upgrade)
		{
			// Unlocking plays only the sound; unlike OnUpgrade, there is no piece animation and no
			// analytics event.
			unlock.Unlock();
			PlayUpgradeSoundEffect(tr.position);

			int nextLv = upgrade.CardStatus.Level;
			RefreshUpgradeView(nextLv);
		}

		public override void OnLevelUpHoverEnter()
		{
			PlayerPersistentModel m = PlayerPersistentDatabase.Instance.Model;
			// Hovering shows the upgrade comparison at the persisted level; OnLevelUpHoverExit
			// restores the plain view.
			CardStatus status = m.GetCardStatus(EntityType);
			RefreshUpgradeView(status.Level);
		}

		public override void OnLevelUpHoverExit()
		{
			PlayerPersistentModel m = PlayerPersistentDatabase.Instance.Model;
			CardStatus status = m.GetCardStatus(EntityType);
			RefreshNormalView(status.Level);
		}

		public override void UpdateLevelUpButton(int currLv)
		{
			PlayerPersistentModel m = PlayerPersistentDatabase.Instance.Model;
			PlayerTroopUnlockFacade unlock = m.CreateTroopUnlockFacade(EntityType);
			PlayerUpgradeFacade upgrade = m.CreateUpgradeFacade(EntityType);
			UnityEngine.UI.Button button = levelUpButton;

			// The button has three states: locked, unlocked at max level, and otherwise the
			// upgrade cost.
			if (unlock.IsUnlocked) {
				if (upgrade.IsMaxLevel) {
					SetLevelUpButtonAsMaxLevel(button);
				}
				else {
					SetLevelUpButtonAsUpgradeCost(button, EntityType);
				}
			}
			else {
				SetLevelUpButtonAsLocked(button, EntityType);
			}
		}

		public override void UpdateLevelDownButton(int currLv)
		{
			// do nothing
		}
	}
}
