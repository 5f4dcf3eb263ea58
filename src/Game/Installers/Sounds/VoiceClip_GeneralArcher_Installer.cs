/*
 * Supplies voice clips under Opponent_GeneralArcher, with startmove and die passing through as
 * assigned. Both attack clips go through CreateClipArray, so the attacks array holds between zero
 * and two clips.
 */
using UnityEngine;

using Assets.Game.Core;
using Assets.QuaneRio;
namespace Assets.Game.Installers.Sounds {
  internal class VoiceClip_GeneralArcher_Installer : VoiceClip_Base_Installer {

    [AssetName( "IG_Unit_Initiate_GA.wav" )]
    public AudioClip startmove;

    [AssetName( "IG_Unit_Attack_GA_A.wav" )]
    public AudioClip attack_a;
    [AssetName( "IG_Unit_Attack_GA_B.wav" )]
    public AudioClip attack_b;

    [AssetName( "IG_Unit_Dead_GA.wav" )]
    public AudioClip die;

    public override TroopVoiceClipAssets GetClips() {
      return new TroopVoiceClipAssets {
        startmove = startmove,
        attacks = CreateClipArray( attack_a, attack_b ),
        die = die
      };
    }

    public override TroopAudioType AudioType => TroopAudioType.Opponent_GeneralArcher;
  }
}
