/*
 * A do-nothing IProjectileFacade: its effect, trail and sound methods are empty, its getters
 * return -1, null, zero or false, and the Launcher setter discards its value. Only InitialPosition
 * keeps what is written to it.
 */
using Assets.Game.Entities;
using UnityEngine;

namespace Assets.Game.Core
{
    public class DummyProjectileFacade : IProjectileFacade
    {
        /// <summary>
        /// This one shared instance is returned for every use, so all callers read and write the
        /// same stored initial position.
        /// </summary>
        public static IProjectileFacade Instance = new DummyProjectileFacade();

        private Vector3 _initialPosition;

        public bool IsHitEffectPlayingRemain { get { return false; } }
        public int LauncherId { get { return -1; } }
        public Transform ModelTransform { get { return null; } }
        public Transform ShadowTransform { get { return null; } }
        public Transform TrailTransform { get { return null; } }
        public float LifetimeAfterArrive { get { return 0f; } }
        public Entity Launcher { set { } }

        public Vector3 InitialPosition
        {
            get { return _initialPosition; }
            set { _initialPosition = value; }
        }
        public Vector3 LauncherInitialPosition { get { return Vector3.zero; } }

        public void PlayFireEffect() { }
        public void PlayHitEffect(Actor target) { }
        public void Clear() { }
        public void StopTrail() { }
        public void PlayArriveSfx() { }
    }
}
