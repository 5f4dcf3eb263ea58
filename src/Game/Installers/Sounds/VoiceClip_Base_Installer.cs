/*
 * Base for per-troop voice installers: a subclass supplies its AudioType and a
 * TroopVoiceClipAssets. InstallBindings registers them with AudioClipRegistry under that type and
 * adds nothing to the container.
 */
using System;

using UnityEngine;

using Zenject;

using Assets.Game.Core;
using Assets.Game.Sounds;
using Assets.QuaneRio;
using System.Collections.Generic;

namespace Assets.Game.Installers.Sounds {
  [Serializable]
  public class TroopVoiceClipAssets {
    public AudioClip                startmove;
    public AudioClip []             attacks;
    public AudioClip                die;
  }

  internal abstract class VoiceClip_Base_Installer : BaseAudioClipInstaller {
    public abstract TroopVoiceClipAssets GetClips();
    public abstract TroopAudioType AudioType { get; }

    /// <summary>
    /// Skips null clips, so unassigned slots leave no gaps: (clipA, null) gives one element, and
    /// all null gives an empty array.
    /// </summary>
    public AudioClip[] CreateClipArray(params AudioClip [] clips) {
      List<AudioClip> result = new List<AudioClip>();
      foreach( var v in clips ) {
        if( v != null ) {
          result.Add( v );
        }
      }
      return result.ToArray();
    }
    public override void InstallBindings() {
      var clips = GetClips();
      AudioClipRegistry.Instance.RegisterVoiceClips( this.AudioType, clips );
    }

    /// <summary>
    /// The installer itself is the group, so its own AudioClip fields are what GetGroups exposes.
    /// </summary>
    public override object[] GetGroups() {
      return new object[] {
        this
      };
    }
  }
}
