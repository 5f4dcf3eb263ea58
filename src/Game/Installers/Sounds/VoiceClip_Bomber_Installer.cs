/*
 * Gives the player bomber's voice clips to the base installer under Player_Bomber, and every field
 * carries an AssetName. startmove and die pass through unchanged. The two attack clips go through
 * CreateClipArray, so an unassigned one is dropped.
 */
using UnityEngine;

using Assets.Game.Core;
using Assets.QuaneRio;
namespace Assets.Game.Installers.Sounds {
  internal class VoiceClip_Bomber_Installer : VoiceClip_Base_Installer {
    [AssetName( "TC_Unit_Player_Bomber_StartMove.wav" )]
    public AudioClip startmove;

    [AssetName( "TC_Unit_Player_Bomber_Attack_A.wav" )]
    public AudioClip attack_a;
    [AssetName( "TC_Unit_Player_Bomber_Attack_B.wav" )]
    public AudioClip attack_b;

    [AssetName( "TC_Unit_Player_Bomber_Die.wav" )]
    public AudioClip die;

    public override TroopVoiceClipAssets GetClips() {
      return new TroopVoiceClipAssets {
        startmove = startmove,
        attacks = CreateClipArray( attack_a, attack_b ),
        die = die
      };
    }

    public override TroopAudioType AudioType => TroopAudioType.Player_Bomber;
  }
}
