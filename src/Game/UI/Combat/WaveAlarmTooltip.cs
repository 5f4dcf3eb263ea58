/*
 * Shows a wave warning that counts down and then bursts. StartToAlarm must be run as a coroutine:
 * it activates the object, plays the appear animation, fills the gauge while the waiting animation
 * plays, plays the boom animation, and deactivates the object. Construct must be injected first to
 * supply the two sound clips. ChangeToNormal and ChangeToBoss swap the gauge and background
 * sprites between calls.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Zenject;
using Assets.Game.Sounds;

namespace Assets.Game.UI.Combat
{
    public class WaveAlarmTooltip : MonoBehaviour
    {
        public float WaveAlarmTime = 7f;

        public Sprite wave_gauge_normal = null;
        public Sprite wave_gauge_boss = null;
        public Sprite wave_background_normal = null;

        public Sprite wave_background_boss = null;

        [SerializeField] private Image wave_gauge = null;
        [SerializeField] private Image wave_appear_background = null;

        private Animation anim = null;

        private AudioClip waveAppearSFX = null;
        private AudioClip waveComingSFX = null;

        [Inject]
        public void Construct(CharacterClipAssets characterClips)
        {
            this.waveAppearSFX = characterClips.notice_enemy_appear;
            this.waveComingSFX = characterClips.notice_wave_notice;
        }

        private void Awake()
        {
            anim = GetComponent<Animation>();
            // Requires an Animation component holding the clips named in StartToAlarm.
            Debug.Assert(anim != null);
        }

        public void ChangeToNormal()
        {
            wave_gauge.sprite = wave_gauge_normal;
            wave_appear_background.sprite = wave_background_normal;
        }

        public void ChangeToBoss()
        {
            wave_gauge.sprite = wave_gauge_boss;
            wave_appear_background.sprite = wave_background_boss;
        }

        public IEnumerator StartToAlarm()
        {
            float totalAlarmTime = WaveAlarmTime;
            wave_gauge.fillAmount = 0.0f;
            gameObject.SetActive(true);
            anim.Play("WaveInfo_Appear");
            // Time spent on the appear animation is taken from the alarm time, so the whole
            // warning lasts about WaveAlarmTime, e.g. 7 s with a 1.5 s appear gives 5.5 s of gauge
            // filling.
            while (anim.isPlaying)
            {
                totalAlarmTime -= Time.deltaTime;
                yield return null;
            }

            SFXServiceLocator.GetService().Play_CombatSfxHighPriority(waveComingSFX, transform.position);
            anim.Play("WaveInfo_Waiting");
            float timer = 0f;
            // If the appear animation outlasted WaveAlarmTime, totalAlarmTime is zero or less and
            // this loop is skipped.
            while (timer < totalAlarmTime)
            {
                // The gauge stops one frame short of 1, since fillAmount is set before timer
                // advances and the loop ends once timer reaches the limit.
                wave_gauge.fillAmount = timer / totalAlarmTime;
                timer += Time.deltaTime;
                yield return null;
            }

            SFXServiceLocator.GetService().Play_CombatSfxHighPriority(waveAppearSFX, transform.position);
            anim.Play("WaveInfo_Boom");
            while (anim.isPlaying)
            {
                yield return null;
            }

            gameObject.SetActive(false);
        }
    }
}
