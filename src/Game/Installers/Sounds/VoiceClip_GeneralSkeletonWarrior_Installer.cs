/*
 * Supplies the voice clips of the opponent general skeleton warrior. Four AudioClip fields, each
 * tagged with a wav asset name, are gathered by GetClips into one TroopVoiceClipAssets, and
 * AudioType names the troop audio type that set serves.
 */
using Assets.Game.Core;
using UnityEngine;
using Assets.QuaneRio;

namespace Assets.Game.Installers.Sounds
{
    class VoiceClip_GeneralSkeletonWarrior_Installer : VoiceClip_Base_Installer
    {
        [AssetName("IG_Unit_Initiate_GS.wav")]
        public AudioClip startmove;

        [AssetName("IG_Unit_Attack_GS_A.wav")]
        public AudioClip attack_a;

        [AssetName("IG_Unit_Attack_GS_B.wav")]
        public AudioClip attack_b;

        [AssetName("IG_Unit_Dead_GS.wav")]
        public AudioClip die;

        override public TroopVoiceClipAssets GetClips()
        {
            // Both attack variants share one array built by the base helper, with A before B.
            return new TroopVoiceClipAssets
            {
                startmove = this.startmove,
                attacks = CreateClipArray(new[] { attack_a, attack_b }),
                die = this.die,
            };
        }
    
        override public TroopAudioType AudioType { get { return TroopAudioType.Opponent_GeneralSkeletonWarrior; } }
    }
}
