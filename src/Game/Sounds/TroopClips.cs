/*
 * Groups the five audio clips a troop uses: initial, attack, projectile hit, move and death.
 */
using UnityEngine;

namespace Assets.Game.Sounds
{
    public struct TroopClips
    {
        public AudioClip initial;
        public AudioClip attack;
        public AudioClip projectileHit;
        public AudioClip move;
        public AudioClip dead;
    }
}
