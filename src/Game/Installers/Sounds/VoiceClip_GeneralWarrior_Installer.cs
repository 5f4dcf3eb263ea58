/*
 * Provides the opponent general warrior's voice set: GetClips copies the start-move and death
 * clips directly and merges the two attack clips into one array, and AudioType marks the set as
 * Opponent_GeneralWarrior so it can be told apart from other troops' sets.
 */
using Assets.Game.Core;
using UnityEngine;
using Assets.QuaneRio;

namespace Assets.Game.Installers.Sounds
{
    class VoiceClip_GeneralWarrior_Installer : VoiceClip_Base_Installer
    {
        [AssetName("IG_Unit_Initiate_GW.wav")]
        public AudioClip startmove;

        [AssetName("IG_Unit_Attack_GW_A.wav")]
        public AudioClip attack_a;

        [AssetName("IG_Unit_Attack_GW_B.wav")]
        public AudioClip attack_b;

        [AssetName("IG_Unit_Dead_GW.wav")]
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
    
        override public TroopAudioType AudioType { get { return TroopAudioType.Opponent_GeneralWarrior; } }
    }
}
