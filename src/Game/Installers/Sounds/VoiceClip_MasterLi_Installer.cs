/*
 * Collects the voice clips for the player troop MasterLi: start-move, two attack variants and
 * death, each field carrying a wav asset name. GetClips returns them as a TroopVoiceClipAssets,
 * folding the attacks into one array, and AudioType reports Player_MasterLi.
 */
using Assets.Game.Core;
using UnityEngine;
using Assets.QuaneRio;

namespace Assets.Game.Installers.Sounds
{
    class VoiceClip_MasterLi_Installer : VoiceClip_Base_Installer
    {
        [AssetName("TC_Unit_Player_MasterLi_StartMove.wav")]
        public AudioClip startmove;

        [AssetName("TC_Unit_Player_MasterLi_Attack_A.wav")]
        public AudioClip attack_a;

        [AssetName("TC_Unit_Player_MasterLi_Attack_B.wav")]
        public AudioClip attack_b;

        [AssetName("TC_Unit_Player_MasterLi_Die.wav")]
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
    
        override public TroopAudioType AudioType { get { return TroopAudioType.Player_MasterLi; } }
    }
}
