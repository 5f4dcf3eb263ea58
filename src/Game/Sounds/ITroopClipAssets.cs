/*
 * Declares a lookup from a troop audio type to its audio clip.
 */
using Assets.Game.Core;
using UnityEngine;

namespace Assets.Game.Sounds
{
    interface ITroopClipAssets
    {
        AudioClip GetClip(TroopAudioType t);
    }
}
