/*
 * Supplies voice clips under Opponent_FlailKnight. startmove has no AssetName and may stay empty,
 * and die passes through as assigned. CreateClipArray gathers the attack clips and drops any that
 * are unassigned.
 */
using UnityEngine;

using Assets.Game.Core;
using Assets.QuaneRio;
namespace Assets.Game.Installers.Sounds {
  internal class VoiceClip_FrailKnight_Installer : VoiceClip_Base_Installer {
    public AudioClip startmove;

    [AssetName( "TC_Unit_Foe_FlailKnight_Attack_A.wav" )]
    public AudioClip attack_a;
    [AssetName( "TC_Unit_Foe_FlailKnight_Attack_B.wav" )]
    public AudioClip attack_b;

    [AssetName( "TC_Unit_Foe_FlailKnight_Die.wav" )]
    public AudioClip die;

    public override TroopVoiceClipAssets GetClips() {
      return new TroopVoiceClipAssets {
        startmove = startmove,
        attacks = CreateClipArray( attack_a, attack_b ),
        die = die
      };
    }

    public override TroopAudioType AudioType => TroopAudioType.Opponent_FlailKnight;
  }
}
