/*
 * Shows what a locked entity needs before it can be unlocked: a header with the entity name and a
 * text with the required cost from EntityValueFacade. Initialize finds the star count text under
 * this transform. It must run before SetEntityType or ShowCurrentParameter, because
 * UpdateInformation writes into that text. Every level button and hover handler does nothing, and
 * FieldRows returns null, so the view has no field rows.
 */
using Assets.QuaneRio.M17N;
using Assets.Game.Core;
using Assets.Game.DataSheets;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Game.UI.Menus.Manage
{
	internal class UnlockDetailView : AbstractDetailView
	{
		TMPro.TMP_Text requiredStarNumText;
		MultiLanguageText multiLangText_desc;

		public override FieldRows.IFieldRow[] FieldRows
		{
			get
			{
				return null;
			}
		}

		public void SetEntityType(EntityType entType)
		{
			// Switches the entity and redraws the header and cost at once, so one view can be
			// reused for different entities.
			_entityType = entType;
			UpdateInformation();
		}

		protected override void OnLanguageChanged(LanguageType lang)
		{
			RefreshHeaderText();

			// The localized description is created on the first language change and reused after
			// that; the offset and font size delta are reapplied from the current config on every
			// call.
			if (multiLangText_desc == null) {
				TMPro.TMP_Text tmp = this.transform.FindDeepChild("UnlockDescText").GetComponent<TMPro.TMP_Text>();
				MultiLanguageText.GetOrCreate(tmp, "menu_unlock_require", FontAssetType.Normal, ref multiLangText_desc);
			}

			LocalizationOffsetSettings locSettings = LocalizationOffsetSettings.CurrentConfig;
			multiLangText_desc.textOffsetY = locSettings.textOffsetY_text;
			multiLangText_desc.fontSizeDelta = locSettings.fontSizeDelta_common;
			multiLangText_desc.Refresh();
		}

		public override void Initialize(ManageMenuView parent, Core.EntityType entityType)
		{
			base.Initialize(parent, entityType);
			this.requiredStarNumText = this.transform.FindDeepChild("UnlockStarNum").GetComponent<TMPro.TMP_Text>();

			OnLanguageChanged(LanguageSelector.Current);
		}

		public override void UpdateLevelUpButton(int currLv)
		{
		}

		public override void UpdateLevelDownButton(int currLv)
		{
			// do nothing
		}

		public override void OnLevelUpClicked(Transform tr)
		{
			// do nothing
		}

		public override void OnLevelDownClicked(Transform tr)
		{
			// do nothing
		}

		public override void OnLevelUpHoverEnter()
		{
			// do nothing
		}

		public override void OnLevelUpHoverExit()
		{
			// do nothing
		}

		protected override void ShowCurrentParameter(int lv)
		{
			UpdateInformation();
		}

		protected override void ShowUpgradeParameter(int lv)
		{
			// do nothing
		}

		private void UpdateInformation()
		{
			this.RefreshHeaderText();

			EntityValueFacade v = EntityValueFacade.Instance;
			int requiredCost = v.GetUnlockRequiredCost(_entityType);
			this.requiredStarNumText.text = requiredCost.ToString();
		}

		private void RefreshHeaderText()
		{
			// Only the Troop and Spell categories set the header; any other category leaves the
			// previous header text.
			EntityCategory cat = EntityCategoryTable.Get(_entityType);
			{
				if (cat == EntityCategory.Troop) {
					string entityName = LocalizationTable.Instance.GetEntityName(_entityType);
					this.ChangeHeaderText(entityName);
				}
				else if (cat == EntityCategory.Spell) {
					string entityName = LocalizationTable.Instance.GetEntityName(_entityType);
					this.ChangeHeaderText(entityName);
				}
			}
		}
	}
}
