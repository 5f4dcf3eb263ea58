/*
 * Modal popup with one button per language. Start wires each assigned button to set
 * LanguageSelector.Current, set CustomLanguageAssigned on the option model, and close the popup
 * through the same path as the back button. OnExit resets the brightness of the option menu view,
 * so SetOptionMenuView must be called before the popup closes.
 */
using Assets.QuaneRio;
using Assets.QuaneRio.Extensions;
using Assets.QuaneRio.M17N;
using Assets.QuaneRio.UI;
using Assets.Game.Options;
using Assets.Game.Sounds;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Menus.Option
{
	class LanguagePopupView : AbstractModalPanel
	{
		public Button backbutton;
		public Button languageButton_english;
		public Button languageButton_korean;
		public Button languageButton_spanish;
		public Button languageButton_chinese;
		public Button languageButton_german;
		public Button languageButton_french;
		public Button languageButton_russian;
		public Button languageButton_japanese;

		OptionMenuView view;

		// Use this for initialization
		void Start()
		{
			Debug.Assert(backbutton != null);
			backbutton.onClick.AddListener(() => OnBackClicked(backbutton.transform));

			// Indexed by each language's int value so the loop below can cast the index back;
			// unassigned buttons stay null and are skipped.
			Button[] langButtonArray = new Button[EnumExtensions<LanguageType>.TotalCount];
			langButtonArray[(int)LanguageType.English] = languageButton_english;
			langButtonArray[(int)LanguageType.Korean] = languageButton_korean;
			langButtonArray[(int)LanguageType.Spanish] = languageButton_spanish;
			langButtonArray[(int)LanguageType.Chinese] = languageButton_chinese;
			langButtonArray[(int)LanguageType.German] = languageButton_german;
			langButtonArray[(int)LanguageType.French] = languageButton_french;
			langButtonArray[(int)LanguageType.Russian] = languageButton_russian;
			langButtonArray[(int)LanguageType.Japanese] = languageButton_japanese;

			for (int i = 0; i < EnumExtensions<LanguageType>.TotalCount; i++) {
				Button btn = langButtonArray[i];
				if (btn == null) continue;

				// Copied into a per-iteration local because a for loop's variable is shared by all
				// lambdas that capture it; capturing i directly would give every button the final
				// value.
				LanguageType lang = (LanguageType)i;
				btn.onClick.AddListener(() => {
					this.ChangeLanguage(lang);

					OptionModel m = Assets.Game.Options.OptionDatabase.Instance.Model;
					m.CustomLanguageAssigned = true;

					OnBackClicked(backbutton.transform);
				});
			}
		}

		private void ChangeLanguage(LanguageType lang)
		{
			LanguageSelector.Current = lang;
		}

		public void OnBackClicked(Transform tr)
		{
			dLog("LanguagePopup - Close Popup");
			var service = SFXServiceLocator.GetService();
			service.Play_BackButton(tr.position);

			// Pops the modal from the UI manager and deactivates this object; the back button, a
			// language choice and the device back key all close through here.
			UIMgr.PopModal();
			this.gameObject.SetActive(false);
		}

		public override bool OnBackButtonPressed()
		{
			OnBackClicked(backbutton.transform);
			return true;
		}

		public override void OnEnter()
		{
		}

		public override void OnExit()
		{
			view.BrightnessModifier.Brightness = 1f;
		}

		public void SetOptionMenuView(OptionMenuView view)
		{
			this.view = view;
		}

		[Show]
		public void AutoConnect()
		{
			// Assigns buttons by lowercase name suffix. If several children match one suffix, the
			// last one found wins; a matching child with no Button component sets the field to
			// null.
			GameObject[] kids = this.gameObject.GetChildren(true);
			foreach (var kid in kids) {
				string kidName = kid.name.ToLower();
				Button btnComp = kid.GetComponent<Button>();

				if (kidName.EndsWith("_english")) {
					languageButton_english = btnComp;
				}

				if (kidName.EndsWith("_korean")) {
					languageButton_korean = btnComp;
				}

				if (kidName.EndsWith("_spanish")) {
					languageButton_spanish = btnComp;
				}

				if (kidName.EndsWith("_chinese")) {
					languageButton_chinese = btnComp;
				}

				if (kidName.EndsWith("_german")) {
					languageButton_german = btnComp;
				}

				if (kidName.EndsWith("_french")) {
					languageButton_french = btnComp;
				}

				if (kidName.EndsWith("_russian")) {
					languageButton_russian = btnComp;
				}

				if (kidName.EndsWith("_japanese")) {
					languageButton_japanese = btnComp;
				}
			}
		}
	}
}
