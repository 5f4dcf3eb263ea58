/*
 * Plays tower death and firing sounds through the SFX service at high priority. It chooses the
 * player or opponent clip set from the actor's team, and a missing clip plays nothing.
 */
using Assets.Game.Core;
using Assets.Game.Sounds;
using UnityEngine;

namespace Assets.Game.Towers {
    public class TowerHelper {
        public static void PlayDestroySfx(Actor owner) {
            var clips = GetClips(owner);
            var clip  = clips.dead;

            if( clip != null ) {
                SFXServiceLocator.GetService().Play_SfxHighPriority(clip, owner.GetAnyHitPosition());
            }
        }

        public static void PlayFireSfx(Actor owner) {
            var clips = GetClips(owner);
            var clip = clips.shoot;

            if( clip != null ) {
                SFXServiceLocator.GetService().Play_CombatSfxHighPriority(clip, owner.GetAnyFirePosition());
            }
        }

        /// <summary>
        /// Team Alpha gets the player clips and Team Bravo gets the opponent clips. Any other team
        /// fails the debug assert and returns default(TowerClips).
        /// </summary>
        static TowerClips GetClips(Actor owner) {
            var reg = AudioClipRegistry.Instance.Towers;
            switch( owner.Team ) {
            case Team.Alpha: return reg.ForPlayer();
            case Team.Bravo: return reg.ForOpponent();
            }

            Debug.Assert(false, "do not reach");

            return default(TowerClips);
        }
    }
}
