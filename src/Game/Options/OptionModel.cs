/*
 * Holds the player's language choice and the music and effect volumes as an XML-serialized
 * persistent model, and marks itself dirty when a setter changes a value. Volume setters clamp to
 * 0..100 and raise a change event carrying the effective level. The effective level reads 0 while
 * that channel is switched off but keeps the stored level. The Raw properties are what the XML
 * serializer reads and writes, and they skip clamping, dirty tracking and events. ActiveLanguage
 * resolves which language to use, and OverWrite copies another model through the public setters so
 * listeners are notified.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Assets.QuaneRio.M17N;
using Assets.QuaneRio.Service;
using Assets.QuaneRio.Storages;
using UnityEngine;

namespace Assets.Game.Options
{
    [Serializable]
    [XmlRoot("option-model")]
    public class OptionModel : IPersistentModel
    {
        #region type

        /// <summary>
        /// Listeners receive the effective music level, 0..100, which is 0 while music is switched
        /// off.
        /// </summary>
        public delegate void VolumeMusicChanged(int val);

        public delegate void VolumeSoundEffectChanged(int val);

        #endregion

        #region event

        public event VolumeMusicChanged OnVolumeMusicChanged;

        public event VolumeSoundEffectChanged OnVolumeSoundEffectChanged;

        /// <summary>
        /// Raises the effect-volume event only when at least one handler is attached, and does
        /// nothing otherwise.
        /// </summary>
        void InvokeVolumeSoundEffectChanged(int val)
        {
            if (OnVolumeSoundEffectChanged != null)
            {
                OnVolumeSoundEffectChanged(val);
            }
        }

        void InvokeVolumeMusicChanged(int val)
        {
            if (OnVolumeMusicChanged != null)
            {
                OnVolumeMusicChanged(val);
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// The setters below set this whenever an assigned value differs from the stored one, and
        /// nothing in this class sets it back to false. It is left out of the XML.
        /// </summary>
        [XmlIgnore]
        public bool Dirty
        {
            get { return _dirty; }
            set { _dirty = value; }
        }

        bool _dirty;

        /// <summary>
        /// Decides whether ActiveLanguage returns CustomLanguage instead of following the system
        /// language.
        /// </summary>
        [XmlElement("custom-language-assigned")]
        public bool CustomLanguageAssigned
        {
            get { return _customLanguageAssigned; }

            set
            {
                if (_customLanguageAssigned != value)
                {
                    Dirty = true;
                }

                _customLanguageAssigned = value;
            }
        }

        [SerializeField]
        bool _customLanguageAssigned;

        LanguageType _customLanguage;

        [XmlElement("custom-language")]
        public LanguageType CustomLanguage
        {
            get { return _customLanguage; }

            set
            {
                if (_customLanguage != value)
                {
                    Dirty = true;
                }

                _customLanguage = value;
            }
        }


        /// <summary>
        /// Created on the first access to SupportedLanguageSet and shared by every instance.
        /// </summary>
        static HashSet<LanguageType> _supportedLanguageSet = null;

        public static HashSet<LanguageType> SupportedLanguageSet
        {
            get
            {
                if (_supportedLanguageSet == null)
                {
                    _supportedLanguageSet = new HashSet<LanguageType>()
                                            {
                                                LanguageType.English,
                                                LanguageType.Korean
                                            };
                }

                return _supportedLanguageSet;
            }
        }


        /// <summary>
        /// Resolved on each read: the custom language if one is assigned, else the system language
        /// when it converts to a member of SupportedLanguageSet, else English. For example, with no
        /// custom language and a Korean system language it returns Korean, and with a language
        /// outside the set it returns English. Each read writes a log line.
        /// </summary>
        public LanguageType ActiveLanguage
        {
            get
            {
                var default_lang = LanguageType.English;

                if (CustomLanguageAssigned)
                {
                    Debug.LogFormat("custom langauge assigned, language={0}", CustomLanguage);
                    return CustomLanguage;
                }

                var native_lang = SystemLanguageLocator.GetService().Language;
                var converted = LanguageTypeExtensions.Convert(native_lang);
                var supported = SupportedLanguageSet.Contains(converted);
                
                // use system language if supported.
                if (supported)
                {
                    Debug.LogFormat("use system langauge, {0}", converted);
                    return converted;
                }

                Debug.LogFormat("cannot use system langauge, use default language = {0}", default_lang);
                return default_lang;
            }
        }


        /// <summary>
        /// Stored music level as serialized. Assigning it skips clamping, Dirty and the event, so a
        /// loaded file can hold a value outside 0..100.
        /// </summary>
        [XmlElement("volume-bgm")]
        public int RawVolumeBgm
        {
            get{ return _volumeBgm; }
            set { _volumeBgm = value;}
        }

        public const int MaxVolume = 100;

        public const int MinVolume = 0;

        [SerializeField]
        int _volumeBgm = MaxVolume;


        /// <summary>
        /// Reads 0 while ActiveVolumeBgm is false without touching the stored level, so switching
        /// music back on restores that level. Writes clamp into 0..100, so 150 stores 100 and -5
        /// stores 0, and then raise the music event with the effective level.
        /// </summary>
        [XmlIgnore]
        public int VolumeBgm
        {
            get
            {
                if (ActiveVolumeBgm)
                {
                    return _volumeBgm;
                }
                return MinVolume;
            }

            set
            {
                if (_volumeBgm != value)
                {
                    Dirty = true;
                }

                var clamped = UnityEngine.Mathf.Clamp(value, MinVolume, MaxVolume);
                _volumeBgm = clamped;

                InvokeVolumeMusicChanged(VolumeBgm);
            }
        }


        [XmlElement("volume-effect")]
        public int RawVolumeEffect
        {
            get { return _volumeEffect; }
            set { _volumeEffect = value; }
        }

        /// <summary>
        /// Effect volume starts at 70, while music starts at MaxVolume.
        /// </summary>
        [SerializeField]
        int _volumeEffect = 70;

        [XmlIgnore]
        public int VolumeEffect
        {
            get
            {
                if (ActiveVolumeEffect)
                {
                    return _volumeEffect;
                }

                return MinVolume;
            }

            set
            {
                if (_volumeEffect != value)
                {
                    Dirty = true;
                }

                var clamped = UnityEngine.Mathf.Clamp(value, MinVolume, MaxVolume);
                _volumeEffect = clamped;

                InvokeVolumeSoundEffectChanged(VolumeEffect);
            }
        }


        /// <summary>
        /// Toggling raises the music event even though the stored level is unchanged, so listeners
        /// see the switch to or from 0.
        /// </summary>
        [XmlElement("active-volume-bgm")]
        public bool ActiveVolumeBgm
        {
            get { return _activeVolumeBgm; }

            set
            {
                if (_activeVolumeBgm != value)
                {
                    Dirty = true;
                }

                _activeVolumeBgm = value;
                InvokeVolumeMusicChanged(VolumeBgm);
            }
        }

        [SerializeField]
        bool _activeVolumeBgm = true;


        [XmlElement("active-volume-effect")]
        public bool ActiveVolumeEffect
        {
            get { return _activeVolumeEffect; }

            set
            {
                if (_activeVolumeEffect != value)
                {
                    Dirty = true;
                }

                _activeVolumeEffect = value;
                InvokeVolumeSoundEffectChanged(VolumeEffect);
            }
        }

        bool _activeVolumeEffect = true;

        /// <summary>
        /// Maps the effective level to 0..1, so 70 gives 0.7 and a switched-off channel gives 0.
        /// </summary>
        [XmlIgnore]
        public float VolumeEffectFactor
        {
            get { return VolumeEffect * 0.01f; }
        }

        [XmlIgnore]
        public float VolumeBgmFactor
        {
            get { return VolumeBgm * 0.01f; }
        }

        #endregion


        #region IPersistentModel

        /// <summary>
        /// Resets to the constructor defaults (music 100, effects 70, both channels on, no custom
        /// language) through OverWrite, so values that change mark Dirty and raise events.
        /// </summary>
        public void FillDefaultValue()
        {
            OverWrite(new OptionModel());
        }

        public void OnLoad()
        {
        }

        /// <summary>
        /// Returns false and changes nothing when the argument is not an OptionModel. Each
        /// assignment goes through a setter, so one call can raise each volume event twice, once
        /// for the level and once for the on/off flag.
        /// </summary>
        public bool OverWrite(IPersistentModel o)
        {
            var arg = o as OptionModel;

            if (arg == null)
            {
                return false;
            }

            CustomLanguageAssigned = arg.CustomLanguageAssigned;
            CustomLanguage = arg.CustomLanguage;
            // Copies the stored levels, so the level kept behind a mute is preserved.
            VolumeEffect = arg.RawVolumeEffect;
            VolumeBgm = arg.RawVolumeBgm;
            ActiveVolumeBgm = arg.ActiveVolumeBgm;
            ActiveVolumeEffect = arg.ActiveVolumeEffect;
            return true;
        }

        #endregion
    }
}
