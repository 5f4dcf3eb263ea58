/*
 * Holds the player Wimbledon troop's four voice clips, whose asset names use the MsWimbledon form,
 * and returns them from GetClips as a TroopVoiceClipAssets with attack A and B in one array;
 * AudioType returns Player_Wimbledon, the key that links this set to its troop.
 */
using Assets.Game.Core;
using UnityEngine;
using Assets.QuaneRio;

namespace Assets.Game.Installers.Sounds
{
    class VoiceClip_Wimbledon_Installer : VoiceClip_Base_Installer
    {
        [AssetName("TC_Unit_Player_MsWimbledon_StartMove.wav")]
        public AudioClip startmove;

        [AssetName("TC_Unit_Player_MsWimbledon_Attack_A.wav")]
        public AudioClip attack_a;

        [AssetName("TC_Unit_Player_MsWimbledon_Attack_B.wav")]
        public AudioClip attack_b;

        [AssetName("TC_Unit_Player_MsWimbledon_Die.wav")]
        public AudioClip die;

        override public TroopVoiceClipAssets GetClips()
        {
            return new TroopVoiceClipAssets
            {
                startmove = this.startmove,
                attacks = CreateClipArray(new[] {attack_a, attack_b}),
                die = this.die,
            };
        }

        override public TroopAudioType AudioType { get { return TroopAudioType.Player_Wimbledon; } }
    }

}
