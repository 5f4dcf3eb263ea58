/*
 * Supplies the player Rascal's voice set. The four clip fields carry wav asset names; GetClips
 * passes the start-move and death clips as single entries and hands attack A and B, in that order,
 * to the base CreateClipArray helper, while AudioType returns Player_Rascal.
 */
using Assets.Game.Core;
using UnityEngine;
using Assets.QuaneRio;

namespace Assets.Game.Installers.Sounds
{
    class VoiceClip_Rascal_Installer : VoiceClip_Base_Installer
    {
        [AssetName("TC_Unit_Player_Rascal_StartMove.wav")]
        public AudioClip startmove;

        [AssetName("TC_Unit_Player_Rascal_Attack_A.wav")]
        public AudioClip attack_a;

        [AssetName("TC_Unit_Player_Rascal_Attack_B.wav")]
        public AudioClip attack_b;

        [AssetName("TC_Unit_Player_Rascal_Die.wav")]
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
    
        override public TroopAudioType AudioType { get { return TroopAudioType.Player_Rascal; } }
    }
}
