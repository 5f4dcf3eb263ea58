/*
 * Declares tower operations: clearing, setting a main target entity, exposing its build effect,
 * playing destroy and color effects, and responding when it takes damage.
 */
using Assets.Game.Arena;
using Assets.Game.Entities;
using Assets.Game.Core;
using Assets.Game.Effects;
using UnityEngine;

namespace Assets.Game.Towers
{
    public interface ITower
    {
        void Clear();
        void SetMainTarget(Entity ent);
        BuildEffect GetBuildEffect();
        void PlayDestroyEffect();
        void SetEnable_ColorEffect(ActorColorType type, bool b);
        void OnDamaged();
    }
}
