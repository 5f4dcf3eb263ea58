/*
 * A serializable holder for the title, combat and boss music tracks. Each carries its asset name
 * plus attributes naming Vorbis compression and a streaming load type.
 */
using Assets.QuaneRio;
using System;
using System.Linq;
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.Sounds
{
    [Serializable]
    public class MusicAssets
    {
        [Header("1. 타이틀 & 로비")]
        [AudioClipCompressionFormat(AudioCompressionFormat.Vorbis)]
        [StreamingLoadType]
        [AssetName("casual-adventure")]
        public AudioClip title;

        [Header("3. 전투")]
        [AudioClipCompressionFormat(AudioCompressionFormat.Vorbis)]
        [StreamingLoadType]
        [AssetName("a-jungle-chaser")]
        public AudioClip combat;

        [Header("4. 보스")]
        [AudioClipCompressionFormat(AudioCompressionFormat.Vorbis)]
        [StreamingLoadType]
        [AssetName("escape-from-the-future")]
        public AudioClip boss;
    }
}
