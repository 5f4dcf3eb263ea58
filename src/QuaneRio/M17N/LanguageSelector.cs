/*
 * Holds the single active LanguageType for the game and passes each change on to the saved
 * options, to fonts and to listeners. Awake registers the static Instance and loads the language
 * from the option model. After that, every change goes through the private Language setter,
 * reached by the static Current property. The setter stores the value, writes it to the options,
 * reloads fonts through FontSelector and then invokes OnLanguageChanged. In the editor, a
 * coroutine started in OnEnable lets keys cycle or jump between languages each frame.
 */
using Assets.Game;
using System.Collections;
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.QuaneRio.M17N
{
    /// <summary>
    /// 현재 language를 결정해주는 역할을 한다.
    /// </summary>
    [DefineCategory("available langauge", Pattern = "^availableLang_")]
    class LanguageSelector : BaseBehaviour
    {
        /// <summary>
        /// 게임이 처음으로 실행되었을 때의 기본 언어
        /// </summary>
        public const LanguageType Default = LanguageType.English;

        [SerializeField]
        private LanguageType _language = LanguageType.English;

        private Coroutine tickCoroutine;

        public delegate void LanguageChangeHandler(LanguageType lang);

        private event LanguageChangeHandler onLanguageChanged;

        /// <summary>
        /// Exposes the private event's delegate so other classes can use += and -=. Those operators
        /// read, combine and write back through this property, so they need a registered Instance.
        /// The getter gives null when none exists.
        /// </summary>
        public static LanguageChangeHandler OnLanguageChanged
        {
            get
            {
                if (Instance == null)
                    return null;
                return Instance.onLanguageChanged;
            }
            set
            {
                Instance.onLanguageChanged = value;
            }
        }

        static LanguageSelector Instance
        {
            get;
            set;
        }

        void RegisterSingleton()
        {
            Debug.Assert(Instance == null || Instance == this);
            Instance = this;
        }

        /// <summary>
        /// Each write is logged with the previous and new value, then routed to the Language
        /// setter. Setting the same language again still reruns all side effects.
        /// </summary>
        public static LanguageType Current
        {
            get
            {
                Debug.Assert(Instance != null);
                return Instance.Language;
            }
            set
            {
                Debug.Assert(Instance != null);
                var prev = Instance.Language;
                var curr = value;
                Debug.LogFormat("Change Language {0} -> {1}", prev.ToString(), curr.ToString());
                Instance.Language = curr;
            }
        }

        public LanguageType Language
        {
            get
            {
                return _language;
            }
            // The order matters: fonts are reloaded before listeners run, so handlers that
            // re-apply text already get the new language's fonts.
            private set
            {
                _language = value;
                Option.CustomLanguage = value;

                // handler로 올리면 여러 instance에 대해 처리해야 할 수 있다. 그러므로 이벤트로 처리한다.
                if(FontSelector.Instance != null)
                {
                    FontSelector.Instance.ChangeLanguage(_language);
                }
                
                if (OnLanguageChanged != null)
                    OnLanguageChanged(value);
            }
        }

        /// <summary>
        /// Looked up on each access rather than cached, so it always follows the option database's
        /// current model.
        /// </summary>
        Assets.Game.Options.OptionModel Option
        {
            get
            {
                var db = Assets.Game.Options.OptionDatabase.Instance;
                var option = db.Model;
                return option;
            }
        }

        void Awake()
        {
            this.RegisterSingleton();
            // Assigning through the setter rather than the field also writes CustomLanguage,
            // reloads fonts if a FontSelector exists and raises OnLanguageChanged.
            this.Language = Option.ActiveLanguage;
        }

        void OnEnable()
        {
            tickCoroutine = StartCoroutine(BeginDebugLanguageChnage());
        }

        void OnDisable()
        {
            if (tickCoroutine != null)
            {
                StopCoroutine(tickCoroutine);
                tickCoroutine = null;
            }
        }

        /// <summary>
        /// The loop runs only while Application.isEditor is true, so in a player build the
        /// coroutine ends on its first step.
        /// </summary>
        IEnumerator BeginDebugLanguageChnage()
        {
            while (Application.isEditor)
            {
                if (Input.GetKeyDown(KeyCode.PageUp))
                {
                    var i = (int)Current;
                    // Wraps forward: with a count of 8, index 7 becomes 0. This relies on the enum
                    // values running from 0 to TotalCount - 1.
                    var newI = (i + 1) % EnumExtensions<LanguageType>.TotalCount;
                    var newLang = (LanguageType)newI;
                    Current = newLang;
                }
                if (Input.GetKeyDown(KeyCode.PageDown))
                {
                    var i = (int)Current;
                    // Adding TotalCount before the modulo keeps the result non-negative: with a
                    // count of 8, index 0 becomes (0 - 1 + 8) % 8 = 7.
                    var newI = (i - 1 + EnumExtensions<LanguageType>.TotalCount) % EnumExtensions<LanguageType>.TotalCount;
                    var newLang = (LanguageType)newI;
                    Current = newLang;
                }
                if (Input.GetKeyDown(KeyCode.Home))
                {
                    Current = LanguageType.English;
                }
                if (Input.GetKeyDown(KeyCode.End))
                {
                    Current = LanguageType.Korean;
                }

                yield return null;
            }
        }
    }
}
