/*
 * Builds a lookup table of per-language text offset settings and stores it in the static
 * LocalizationOffsetSettings.configList; nothing is bound in the container. Reset fills every
 * field with its language's defaults.
 */
using UnityEngine;
using UnityEngine.UI;

using Zenject;

using Assets.QuaneRio;
using Assets.QuaneRio.M17N;
using Assets.Game.UI;

namespace Assets.Game.Installers {
  [CreateAssetMenu( menuName = "Installers/LocaleSettingsInstaller" )]
  internal class LocaleSettingsInstaller : ScriptableObjectInstaller {
    // --------------------------------------------------------------------- //
    public LocalizationOffsetSettings offset_korean;
    public LocalizationOffsetSettings offset_english;
    public LocalizationOffsetSettings offset_spanish;
    public LocalizationOffsetSettings offset_chinese;
    public LocalizationOffsetSettings offset_german;
    public LocalizationOffsetSettings offset_french;
    public LocalizationOffsetSettings offset_russian;
    public LocalizationOffsetSettings offset_japanese;

    public override void InstallBindings() {
      // The array has one slot per LanguageType member. Slot 0 is never filled and stays null, and
      // the enum needs at least nine members or the writes below throw.
      var configList = new LocalizationOffsetSettings[ EnumExtensions<LanguageType>.TotalCount ];
      // Slot numbers, not field order, decide placement: english takes slot 1 although korean is
      // declared first.
      configList[1] = offset_english;
      configList[2] = offset_korean;
      configList[3] = offset_spanish;
      configList[4] = offset_chinese;
      configList[5] = offset_german;
      configList[6] = offset_french;
      configList[7] = offset_russian;
      configList[8] = offset_japanese;
      LocalizationOffsetSettings.configList = configList;
    }

    /// <summary>
    /// Unity calls Reset in the editor when the asset is reset from the inspector, which replaces
    /// any tuned values.
    /// </summary>
    private void Reset() {
      offset_korean = LocalizationOffsetSettings.ForKorean();
      offset_english = LocalizationOffsetSettings.ForEnglish();
      offset_spanish = LocalizationOffsetSettings.ForSpanish();
      offset_chinese = LocalizationOffsetSettings.ForChinese();
      offset_german = LocalizationOffsetSettings.ForGerman();
      offset_french = LocalizationOffsetSettings.ForFrench();
      offset_russian = LocalizationOffsetSettings.ForRussian();
      offset_japanese = LocalizationOffsetSettings.ForJapanese();
    }

  }
}
