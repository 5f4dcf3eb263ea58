/*
 * Plays UI sound effects on request: each public Play_ method picks one clip from a UIClipAssets
 * set and passes it, with this object's world position, to PlayUI on the service returned by
 * SFXServiceLocator. The clip set comes from Zenject through Construct. If nothing was injected,
 * the Clips property fetches it from AudioClipRegistry.Instance.UI on first use.
 */
using Assets.Game.Sounds;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.UI.Menus.Title
{
    public class UISoundAnimEventReceiver : BaseBehaviour
    {
        private UIClipAssets _clips;

        /// <summary>
        /// Lazy fallback for when Construct was never called; an injected set takes precedence, and
        /// a null result from the registry is fetched again on the next access.
        /// </summary>
        private UIClipAssets Clips
        {
            get
            {
                if (_clips == null)
                {
                    _clips = AudioClipRegistry.Instance.UI;
                }
                return _clips;
            }
        }

        /// <summary>
        /// Zenject calls this [Inject] method when building or injecting the object; filling _clips
        /// here means the registry fallback in Clips is never consulted.
        /// </summary>
        [Inject]
        public void Construct (UIClipAssets clips)
        {
            _clips = clips;
        }

        public void Play_Logo()
        {
            SFXServiceLocator.GetService ().PlayUI (Clips.main_gameLogo, transform.position);
        }
        public void Play_UIShowUp()
        {
            SFXServiceLocator.GetService ().PlayUI (Clips.pop_2d, transform.position);
        }
        public void Play_RootButtonShowUp()
        {
            SFXServiceLocator.GetService ().PlayUI (Clips.main_initiate, transform.position);
        }
        public void Play_StageButtonClicked()
        {
            SFXServiceLocator.GetService ().PlayUI (Clips.button_gameStage, transform.position);
        }
        /// <summary>
        /// Unlike most methods here, the rollover clip comes from a method call on the clip set
        /// rather than from a field.
        /// </summary>
        public void Play_Hover()
        {
            var clip = Clips.get_button_rollover();
            SFXServiceLocator.GetService().PlayUI(clip, transform.position);
        }

        public void Play_Ready()
        {
            var clip = Clips.ingame_ready;
            SFXServiceLocator.GetService().PlayUI(clip, transform.position);
        }

        public void Play_Go ()
    {
        AudioClip clip = Clips.ingame_start;
            SFXServiceLocator.GetService ().PlayUI (clip, transform.position);
    }

    /// <summary>
    /// Like Play_Hover, the clip comes from a method on the clip set, called anew each time.
    /// </summary>
    public void Play_New_Unit ()
    {
        AudioClip clip = Clips.get_ingame_pop_newUnit();
            SFXServiceLocator.GetService ().PlayUI (clip, transform.position);
    }

    public void Play_Result_Close_1 ()
    {
        AudioClip clip = Clips.ingame_close_resultUI_1;
            SFXServiceLocator.GetService ().PlayUI (clip, transform.position);
    }

    public void Play_Result_Close_2 ()
    {
        AudioClip clip = Clips.ingame_close_resultUI_2;
            SFXServiceLocator.GetService ().PlayUI (clip, transform.position);
    }

    public void Play_Perfect_Star ()
    {
        AudioClip clip = Clips.ingame_pop_perfectStar;
            SFXServiceLocator.GetService ().PlayUI (clip, transform.position);
    }
}
}
