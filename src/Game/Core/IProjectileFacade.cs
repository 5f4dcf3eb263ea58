using Assets.Game.Entities;
using UnityEngine;

namespace Assets.Game.Core
{
    /// <summary>
    /// The presentation side of a projectile: its model, shadow and trail, and its fire, hit and
    /// arrive effects.
    /// </summary>
    public interface IProjectileFacade
    {
        /// <summary>
        /// Set when fired; remembers the launcher's id and position.
        /// </summary>
        Entity Launcher { set; }
        int LauncherId { get; }
        Vector3 LauncherInitialPosition { get; }
        Vector3 InitialPosition { get; set; }

        bool IsHitEffectPlayingRemain { get; }
        float LifetimeAfterArrive { get; }

        Transform ModelTransform { get; }
        Transform ShadowTransform { get; }
        Transform TrailTransform { get; }

        void Clear();
        void PlayFireEffect();
        void PlayHitEffect(Actor target);
        void PlayArriveSfx();
        void StopTrail();
    }
}
