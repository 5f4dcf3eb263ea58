/*
 * Builds, at injection time, one voice channel per troop audio type used in the current stage, for
 * subclasses to fill with clips. Construct collects the entity types tied to the player, the stage
 * and projectiles, keeps only the troop unit types, and reads each troop's audio type from the
 * data table. Every slot starts as the dummy channel. For each audio type in use, the VoiceChannel
 * bound in the container under that type's name is moved under this object, renamed, passed to
 * ConfigureChannel and stored at the enum's index.
 */
using Assets.QuaneRio;
using Assets.QuaneRio.Extensions;
using Assets.Game.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;
using Assets.Game.Main;
using Assets.Game.Stages;
using Assets.Game.Entities;

namespace Assets.Game.Sounds.Channels
{
    public abstract class BaseVoiceChannelGroup : BaseBehaviour, IPausable, IMutable
    {
        [SerializeField]
        private IBaseChannel[] channels;

        /// <summary>
        /// Indexes by the enum value, so it relies on Construct having filled the array; types no
        /// troop uses return the dummy channel.
        /// </summary>
        public IBaseChannel GetChannel(TroopAudioType t)
        {
            var I = (int)t;
            return this.channels[I];
        }

        /// <summary>
        /// Called once per troop using the type, right after the channel is parented, so the clips
        /// come from the subclass.
        /// </summary>
        protected abstract void ConfigureChannel(TroopAudioType t, IVoiceChannel chan);

        #region IMutable
        public bool Mute
        {
            set 
            {
                foreach (var chan in this.channels)
                {
                    chan.Mute = value;
                }
            }
        }
        #endregion
        #region IPausable
        public void Pause()
        {
            foreach (var chan in this.channels)
            {
                chan.Pause();
            }
        }

        public void UnPause()
        {
            foreach (var chan in this.channels)
            {
                chan.UnPause();
            }
        }
        #endregion

        [Inject]
        public void Construct(DiContainer container, GameWorldFacade game)
        {
            var stage = LaunchableStageRegistry.Current.Stage;
            var stageKey = LaunchableStageRegistry.Current.StageKey;
            var playerC = LaunchableStageRegistry.Current.PlayerConfig;
            var stageC = LaunchableStageRegistry.Current.Config;

            var typeList = new List<EntityType>();
            var builder = new EntityTypeListBuilder(typeList);
            builder.AddRelatedPlayer(playerC, stageKey);
            builder.AddRelatedStage(stage, stageC);
            builder.AddRelatedProjectiles();

            var dataEntries = new List<TroopDataEntry>();
            foreach (var type in typeList)
            {
                if (!EntityTypeExtensions.TroopUnitTypeSet.Contains(type))
                {
                    continue;
                }

                var dataEntry = EntityDataTable.Instance.GetTroop(type);
                dataEntries.Add(dataEntry);
            }

            // Sized to cover every TroopAudioType, so GetChannel finds a slot for any valid value.
            this.channels = new IVoiceChannel[EnumExtensions<TroopAudioType>.TotalCount];
            for (var i = 0; i < this.channels.Length; i++)
            {
                this.channels[i] = DummyVoiceChannel.Instance;
            }

            for (var i = 0; i < dataEntries.Count; i++)
            {
                var dataEntry = new TroopEntryWrapper(dataEntries[i]);
                var audioType = dataEntry.audio;
                // Troops with no audio get no channel and keep the dummy slot.
                if (audioType == TroopAudioType.None)
                {
                    continue;
                }

                // The enum name is the binding id, so each VoiceChannel must be registered in the
                // container under that exact name.
                var chanId = audioType.ToString();
                var chan = container.TryResolveId<VoiceChannel>(chanId);
                Debug.Assert(chan != null, "cannot find VoiceChannel from zenject");

                var go = chan.gameObject;
                go.SetParent(this.transform);
                go.transform.localPosition = Vector3.zero;
                // Strips " (Instance)" and appends the audio type, so an object named "X
                // (Instance)" with type T becomes "X_T".
                go.name = string.Format("{0}_{1}", go.name.Replace(" (Instance)", string.Empty), audioType);

                this.ConfigureChannel(audioType, chan);

                // When two troops share an audio type, the later troop's channel and configuration
                // take the slot.
                channels[(int)audioType] = chan;
            }
        }
    }
}
