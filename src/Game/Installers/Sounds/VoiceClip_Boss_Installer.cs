/*
 * Supplies the opponent boss's voice clips under Opponent_Boss. startmove and die pass through as
 * assigned, while CreateClipArray gathers both attack clips and leaves out any that are
 * unassigned.
 */
using UnityEngine;

using Assets.Game.Core;
using Assets.QuaneRio;
namespace Assets.Game.Installers.Sounds {
  internal class VoiceClip_Boss_Installer : VoiceClip_Base_Installer {
    [AssetName( "TC_Unit_Foe_Boss_StartMove.wav" )]
    public AudioClip startmove;

    [AssetName( "TC_Unit_Foe_Boss_Attack_A.wav" )]
    public AudioClip attack_a;
    [AssetName( "TC_Unit_Foe_Boss_Attack_B.wav" )]
    public AudioClip attack_b;

    [AssetName( "TC_Unit_Foe_Boss_Die.wav" )]
    public AudioClip die;

    public override TroopVoiceClipAssets GetClips() {
      return new TroopVoiceClipAssets {
        startmove = startmove,
        attacks = CreateClipArray( attack_a, attack_b ),
        die = die
      };
    }

    public override TroopAudioType AudioType => TroopAudioType.Opponent_Boss;
  }
}
