/*
 * Plays background music by cross-fading between a ring of AudioSources, with every volume scaled
 * by the music volume option. Play picks a clip for a MusicType and fades out the source at index
 * curr. It then loads the clip into the next source, fades that one in, and advances curr so the
 * new source becomes current. Each fade runs as a coroutine stored per source in fadeRoutines, so
 * a new fade on a source first stops the old one. The option model is hooked in Awake and unhooked
 * in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vexe.Runtime.Types;
using Assets.Game.Options;

namespace Assets.Game.Sounds
{
    [DefineCategory("Debug", 2.6f, Pattern = "^debug_")]
    [DefineCategory("Fade", 2.7f, Pattern = "^fade")]
    class MusicManager : BaseBehaviour
    {
        [HeaderAttribute("SE (From Zenject)")]
        [SerializeField]
        private MusicAssets musics;
        /// <summary>
        /// Index of the currently audible source; Play moves it forward by one, wrapping at
        /// sources.Length.
        /// </summary>
        private int        curr;

        public AudioSource[] sources;

        public AnimationCurve fadeInCurve;
        public AnimationCurve fadeOutCurve;
        public float fadeInDuration  = 2f;
        public float fadeOutDuration = 2f;
        public float fadeOutDelay = 0f;
        public float musicFullVolume = 0.5f; // the music volume on full
        public float fadeInDelay = 0.5f;

        [SerializeField]
        MusicType lastMusicType;

        // The running fade coroutine of each source.
        Dictionary<AudioSource, Coroutine> fadeRoutines = new Dictionary<AudioSource, Coroutine>();

        /// <summary>
        /// Stops the fade recorded for this source so two fades never drive one volume at once; the
        /// caller then overwrites the dictionary entry.
        /// </summary>
        private void StopFade(AudioSource source)
        {
            Coroutine running;
            if (fadeRoutines.TryGetValue(source, out running) && running != null) {
                StopCoroutine(running);
            }
        }

        /// <summary>
        /// Set in Awake and cleared in OnDestroy; the asserts there expect one manager alive at a
        /// time.
        /// </summary>
        public static MusicManager Instance {
            get; private set;
        }

        AudioClip SelectMusic(MusicType t)
        {
            switch (t) {
            case MusicType.Title:  return musics.title;
            case MusicType.Combat: return musics.combat;
            case MusicType.Boss:   return musics.boss;
            default: return null;
            }
        }

        /// <summary>
        /// Applies the current option value at once, so the sources start at the option's level.
        /// </summary>
        void Awake()
        {
            Debug.Assert(Instance == null);
            Instance = this;

            var optionDatabase = OptionDatabase.Instance;
            this.option               = optionDatabase.Model;
            this.option.OnVolumeMusicChanged += OnVolumeChanged;

            OnVolumeChanged(option.VolumeBgm);
        }

        void OnDestroy()
        {
            Debug.Assert(Instance == this);
            Instance = null;
            option.OnVolumeMusicChanged -= OnVolumeChanged;
        }

        [ShowAttribute()]
        public void FadeOut()  { FadeOut(fadeOutDuration); }
        /// <summary>
        /// Only a source with a clip is faded. The debug display runs for the delay plus 0.1 s
        /// longer, so it captures the final volume.
        /// </summary>
        public void FadeOut(float duration)
        {
            var source = sources[curr];
            if(source.clip != null) {
                StopFade(source);
                fadeRoutines[source] = StartCoroutine(BeginFaceOut(source, duration, delay: fadeOutDelay));
            }
            if(debug_useDisplay) {
                StartCoroutine(BeginDisplayFadeOutVolume(source, duration: duration + fadeOutDelay + 0.1f));
            }
        }
        /// <summary>
        /// Loads the clip into the source after curr. If the current source is empty or silent,
        /// there is nothing to overlap, so the new track starts without fadeInDelay.
        /// </summary>
        public void FadeIn (AudioClip clip, float duration)
        {
            var source = sources[curr];

            var nextIdx= (curr+1) % sources.Length;
            var nextSource= sources[nextIdx];
            nextSource.clip = clip;

            var delay = this.fadeInDelay;
            if(source.clip == null || !source.isPlaying) {
                delay = 0f;
            }
            StopFade(nextSource);
            fadeRoutines[nextSource] = StartCoroutine(BeginFadeIn(nextSource, duration, delay: delay));

            if(debug_useDisplay) {
                StartCoroutine(BeginDisplayFadeInVolume(nextSource, duration: duration + delay + 0.1f));
            }
        }
        public void FadeIn (AudioClip clip)
        {
            FadeIn(clip, duration: fadeInDuration);
        }

        /// <summary>
        /// curr is advanced only after FadeOut and FadeIn, because both read it as the outgoing
        /// source. With two sources and curr 0, source 0 fades out, source 1 fades in, and curr
        /// becomes 1.
        /// </summary>
        public void Play(MusicType t)
        {
            lastMusicType = t;
            if(t == MusicType.None) {
                Stop();
                return;
            }
            var musicClip = SelectMusic(t);
            if(musicClip == null) {
                this.dLog("Cannot find music");
            }

            FadeOut();
            FadeIn(musicClip);

            curr = (curr+1) % sources.Length;
        }

        IEnumerator BeginFadeIn(AudioSource source, float duration, float delay)
        {
            if(delay > 0f) {
                yield return new WaitForSeconds(delay);
            }

            // Playback starts after the delay, and volume is pinned to FullVolume at the end
            // because the last curve step may not land on it.
            source.Play();
            yield return BeginFadeByCurve(source, duration, fadeInCurve);
            source.volume = FullVolume;
            yield break;
        }

        /// <summary>
        /// VolumeBgm is a percentage: with musicFullVolume 0.5 and VolumeBgm 80, this gives 0.5 ×
        /// 0.8 = 0.4.
        /// </summary>
        public float FullVolume {
            get {
                
                var currentOption = OptionDatabase.Instance.Model;
                var currVolume = (currentOption.VolumeBgm*0.01f);
                var output = musicFullVolume * currVolume;
                
                return output;
            }
        }

        IEnumerator BeginFaceOut(AudioSource source, float duration, float delay)
        {
            if(delay > 0f) {
                yield return new WaitForSeconds(delay);
            }

            yield return BeginFadeByCurve(source, duration, fadeOutCurve);
            // Volume is forced to zero and the source is stopped, which leaves it free for a later
            // FadeIn.
            source.volume = 0f;
            source.Stop();
            yield break;
        }

        /// <summary>
        /// Maps elapsed time onto the curve's whole key range. With duration 2 and a last key at
        /// time 1, after 1 second the curve is sampled at 0.5. The result is scaled by the
        /// FullVolume read once at the start. Runs once per frame until elapsed passes duration.
        /// </summary>
        IEnumerator BeginFadeByCurve(AudioSource source, float duration, AnimationCurve curve)
        {
            var full = FullVolume;
            var elapsed = 0f;
            while(elapsed <= duration)
            {
                elapsed += Time.deltaTime;
                var ratio = elapsed / duration;
                var time = curve[curve.length-1].time * ratio;
                var val  = curve.Evaluate(time);
                source.volume = val * full;
                yield return null;
            }
        }

        [fSliderAttribute(0,1)]
        public float debug_fadeInVolume;

        [fSliderAttribute(0,1)]
        public float debug_fadeOutVolume;

        [SerializeField]
        bool debug_useDisplay = false;

        /// <summary>
        /// Copies the fading source's volume into a slider field each frame so the fade can be
        /// watched in the inspector.
        /// </summary>
        IEnumerator BeginDisplayFadeInVolume(AudioSource source, float duration)
        {
            var elapsed = 0f;
            while(elapsed <= duration)
            {
                elapsed += Time.deltaTime;
                debug_fadeInVolume = source.volume;
                yield return null;
            }
        }

        IEnumerator BeginDisplayFadeOutVolume(AudioSource source, float duration)
        {
            var elapsed = 0f;
            while(elapsed <= duration)
            {
                elapsed += Time.deltaTime;
                debug_fadeOutVolume = source.volume;
                yield return null;
            }
        }

        public void Stop()
        {
            foreach (var source in sources)
            {
                source.Stop();
            }
        }

        [ShowAttribute()]
        void CrossFade_Title() { Play(MusicType.Title); }

        // optionmodel
        OptionModel option;

        /// <summary>
        /// Uses the same scale as FullVolume and applies it to every source, whether mid-fade or
        /// silent.
        /// </summary>
        void OnVolumeChanged(int val)
        {
            var ratio = val * 0.01f;
            var target = ratio * this.musicFullVolume;
            foreach (var source in sources) {
                source.volume = target;
            }
        }
    }
}
