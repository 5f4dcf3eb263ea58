/*
 * Null-object ITower. The shared Instance ignores every call, and GetBuildEffect returns null, so
 * callers still have to handle a missing build effect.
 */
using Assets.Game.Effects;
using Assets.Game.Entities;

namespace Assets.Game.Towers {
    public class DummyTower : ITower{
        public static readonly ITower Instance = new DummyTower();

        public BuildEffect GetBuildEffect() {
            return null;
        }

        public void Clear() {}

        public void PlayDestroyEffect() { }

        public void SetMainTarget(Entity ent) { }

        public void SetEnable_ColorEffect(ActorColorType type, bool b) { }

        public void OnDamaged() { }
    }
}
