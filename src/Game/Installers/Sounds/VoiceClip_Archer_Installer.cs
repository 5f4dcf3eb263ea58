/*
 * Gives the opponent archer's voice clips to the base installer. startmove has no AssetName and
 * may stay unassigned, and die passes through as is. The two attack clips go through
 * CreateClipArray, so a missing one is dropped.
 */
using UnityEngine;

using Assets.Game.Core;
using Assets.QuaneRio;
namespace Assets.Game.Installers.Sounds {
  internal class VoiceClip_Archer_Installer : VoiceClip_Base_Installer {
    public AudioClip startmove;

    [AssetName( "TC_Unit_Foe_Archer_Attack_A.wav" )]
    public AudioClip attack_a;
    [AssetName( "TC_Unit_Foe_Archer_Attack_B.wav" )]
    public AudioClip attack_b;

    [AssetName( "TC_Unit_Foe_Archer_Die.wav" )]
    public AudioClip die;

    public override TroopAudioType AudioType => TroopAudioType.Opponent_Archer;

    public override TroopVoiceClipAssets GetClips() {
      return new TroopVoiceClipAssets {
        startmove = startmove,
        attacks = CreateClipArray( attack_a, attack_b ),
        die = die
      };
    }
  }
}
