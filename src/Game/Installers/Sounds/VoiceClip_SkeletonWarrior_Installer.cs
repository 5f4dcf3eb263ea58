/*
 * Provides the opponent skeleton warrior's voice clips in the shared TroopVoiceClipAssets shape,
 * with AudioType returning Opponent_SkeletonWarrior and the two attack clips merged into one
 * array.
 */
using Assets.Game.Core;
using UnityEngine;
using Assets.QuaneRio;

namespace Assets.Game.Installers.Sounds
{
    class VoiceClip_SkeletonWarrior_Installer : VoiceClip_Base_Installer
    {
        /// <summary>
        /// Unlike the other three clips, startmove carries no AssetName attribute, yet GetClips
        /// still copies whatever it holds.
        /// </summary>
        public AudioClip startmove;

        [AssetName("TC_Unit_Foe_SkeletonWarrior_Attack_A.wav")]
        public AudioClip attack_a;

        [AssetName("TC_Unit_Foe_SkeletonWarrior_Attack_B.wav")]
        public AudioClip attack_b;

        [AssetName("TC_Unit_Foe_SkeletonWarrior_Die.wav")]
        public AudioClip die;

        override public TroopVoiceClipAssets GetClips()
        {
            return new TroopVoiceClipAssets
            {
                startmove = this.startmove,
                attacks = CreateClipArray(new[] { attack_a, attack_b }),
                die = this.die,
            };
        }
    
        override public TroopAudioType AudioType { get { return TroopAudioType.Opponent_SkeletonWarrior; } }
    }
}
