/*
 * Supplies the opponent warrior's voice clips; GetClips returns start-move and death directly and
 * the A and B attacks as one array, and AudioType reports Opponent_Warrior.
 */
using Assets.Game.Core;
using UnityEngine;
using Assets.QuaneRio;

namespace Assets.Game.Installers.Sounds
{
    class VoiceClip_Warrior_Installer : VoiceClip_Base_Installer
    {
        /// <summary>
        /// startmove has no AssetName attribute, unlike the attack and death fields below it.
        /// </summary>
        public AudioClip startmove;

        [AssetName("TC_Unit_Foe_Warrior_Attack_A.wav")]
        public AudioClip attack_a;

        [AssetName("TC_Unit_Foe_Warrior_Attack_B.wav")]
        public AudioClip attack_b;

        [AssetName("TC_Unit_Foe_Warrior_Die.wav")]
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
    
        override public TroopAudioType AudioType { get { return TroopAudioType.Opponent_Warrior; } }
    }
}
