/*
 * Gives the player Vbot's voice set: GetClips returns the start-move and death clips and an attack
 * array built from attack_a and attack_b, and AudioType returns Player_Vbot.
 */
using Assets.Game.Core;
using UnityEngine;
using Assets.QuaneRio;

namespace Assets.Game.Installers.Sounds
{
    class VoiceClip_Vbot_Installer : VoiceClip_Base_Installer
    {
        [AssetName("TC_Unit_Player_Vbot_StartMove.wav")]
        public AudioClip startmove;

        /// <summary>
        /// Both attack fields have no AssetName attribute, while the start-move and death fields
        /// each have one.
        /// </summary>
        public AudioClip attack_a;

        public AudioClip attack_b;

        [AssetName("TC_Unit_Player_Vbot_Die.wav")]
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
    
        override public TroopAudioType AudioType { get { return TroopAudioType.Player_Vbot; } }
    }
}
