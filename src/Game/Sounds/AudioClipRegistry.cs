/*
 * Holds the process-wide set of audio clip containers that the sound code reads from. A single
 * static instance starts with fresh containers built by Reset. The Connect overloads later swap
 * each container for a supplied one, and RegisterVoiceClips fills a table of voice clips indexed
 * by troop audio type. Readers go through the properties and GetVoiceClips, and GetVoiceClips
 * never hands back a null voice entry.
 */
using Assets.QuaneRio;
using Assets.Game.Core;
using Assets.Game.Installers.Sounds;
using UnityEngine;

namespace Assets.Game.Sounds
{
    internal class AudioClipRegistry
    {
        /// <summary>
        /// Created at type load, and Reset runs in its constructor, so every container is non-null
        /// before any Connect call.
        /// </summary>
        public static AudioClipRegistry Instance = new AudioClipRegistry();

        private MusicAssets musics;
        private SoundEffectAssets sfxs;
        private SpellClipAssets spells;
        private UIClipAssets ui;
        private GlobalUIClipAssets globalUi;
        private TroopClipAssets troops;
        private TowerClipAssets towers;
        private CharacterClipAssets chara;
        /// <summary>
        /// Shared by every unregistered voice slot, so lookups for troop audio types with no clips
        /// still yield an object.
        /// </summary>
        private static readonly TroopVoiceClipAssets EmptyTroopVoiceClips = new TroopVoiceClipAssets();
        /// <summary>
        /// Sized to the number of TroopAudioType values and indexed by the cast enum value, so any
        /// type passed in must lie in that range.
        /// </summary>
        private TroopVoiceClipAssets[] voices = new TroopVoiceClipAssets[EnumExtensions<TroopAudioType>.TotalCount];


        public AudioClipRegistry()
        {
            this.Reset();
        }

        /// <summary>
        /// Replaces each container with a new instance and points every voice slot back at the
        /// shared empty clips. The voices array itself is reused, not reallocated.
        /// </summary>
        public void Reset()
        {
            this.musics = new MusicAssets();
            this.sfxs = new SoundEffectAssets();
            this.spells = new SpellClipAssets();
            this.ui = new UIClipAssets();
            this.globalUi = new GlobalUIClipAssets();
            this.troops = new TroopClipAssets(new TroopClipAssets_Attack(), new TroopClipAssets_Dead(), new TroopClipAssets_Move(), new TroopClipAssets_ProjectileHit());
            this.towers = new TowerClipAssets();
            this.chara = new CharacterClipAssets();

            for (var i = 0; i < voices.Length; i++)
            {
                voices[i] = EmptyTroopVoiceClips;
            }
        }

        public void RegisterVoiceClips(TroopAudioType t, TroopVoiceClipAssets clips)
        {
            // A later call for the same type overwrites the earlier clips.
            this.voices[(int)t] = clips;
        }

        public TroopVoiceClipAssets GetVoiceClips(TroopAudioType t)
        {
            var assets = this.voices[(int)t];
            // A slot set to null through RegisterVoiceClips falls back to the shared empty clips
            // here.
            if (assets != null)
            {
                return assets;
            }

            return EmptyTroopVoiceClips;
        }

        public MusicAssets Musics { get { return this.musics; } }
        public SoundEffectAssets Sfxs { get { return this.sfxs; } }
        public SpellClipAssets Spells { get { return this.spells; } }
        public UIClipAssets UI { get { return this.ui; } }
        public TroopClipAssets Troops { get { return this.troops; } }
        public TowerClipAssets Towers { get { return this.towers; } }
        public CharacterClipAssets Characters { get { return this.chara; } }
        public GlobalUIClipAssets GlobalUI { get { return this.globalUi; } }

        /// <summary>
        /// Each Connect overload replaces one container outright; the previous one is dropped
        /// rather than merged.
        /// </summary>
        public void Connect(MusicAssets musicAssets)
        {
            this.musics = musicAssets;
        }

        public void Connect(SoundEffectAssets ses)
        {
            this.sfxs = ses;
        }

        public void Connect(SpellClipAssets assets)
        {
            this.spells = assets;
        }

        public void Connect(UIClipAssets uiClipAssets)
        {
            this.ui = uiClipAssets;
        }

        public void Connect(TroopClipAssets troopAssets)
        {
            this.troops = troopAssets;
        }

        public void Connect(TowerClipAssets towerAssets)
        {
            this.towers = towerAssets;
        }

        public void Connect(CharacterClipAssets character)
        {
            this.chara = character;
        }

        public void Connect(GlobalUIClipAssets assets)
        {
            this.globalUi = assets;
        }
    }
}
