/*
 * Holds the player HammerKart's four voice clips, each field tagged with its wav asset name, and
 * hands them out through GetClips as one TroopVoiceClipAssets whose attacks array holds the A and
 * B variants in that order.
 */
using Assets.Game.Core;
using UnityEngine;
using Assets.QuaneRio;

namespace Assets.Game.Installers.Sounds
{
    class VoiceClip_HammerKart_Installer : VoiceClip_Base_Installer
    {
        [AssetName("TC_Unit_Player_HammerKart_StartMove.wav")]
        public AudioClip startmove;

        [AssetName("TC_Unit_Player_HammerKart_Attack_A.wav")]
        public AudioClip attack_a;

        [AssetName("TC_Unit_Player_HammerKart_Attack_B.wav")]
        public AudioClip attack_b;

        [AssetName("TC_Unit_Player_HammerKart_Die.wav")]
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

        /// <summary>
        /// This value ties the returned clip set to the player HammerKart troop.
        /// </summary>
        override public TroopAudioType AudioType { get { return TroopAudioType.Player_HammerKart; } }
    }
}
