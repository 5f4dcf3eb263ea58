/*
 * Starts a scene's background music once scene replacement has finished. Start launches a
 * coroutine that waits on WaitForSceneReplace. It then plays the track from its settings or, when
 * useStageConfig is set, the current stage's configured track.
 */
using Assets.QuaneRio;
using Assets.Game.Stages;
using Assets.Game.UI.Scenes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Sounds
{
    [Serializable]
    public class MusicConfigSettings
    {
        public MusicType musicType;
    }

    class MusicConfigure : MonoBehaviour
    {
        [SerializeField]
        private MusicConfigSettings settings;
        public bool useStageConfig = false;

        void Start()
        {
            this.StartCoroutine(BeginStart());
        }

        IEnumerator BeginStart()
        {
            yield return new WaitForSceneReplace();

            var music = this.settings.musicType;
            // A None setting is played as is and the coroutine ends here, so useStageConfig is not
            // consulted.
            if (music == MusicType.None)
            {
                MusicManager.Instance.Play(music);
                yield break;
            }
            

            if (this.useStageConfig)
            {
                var stage = LaunchableStageRegistry.Current;
                music = stage.Config.music;
            }

            MusicManager.Instance.Play(music);
        }

    }

    class MusicTypeExtensions : EnumExtensions<MusicType>
    {
    }
}
