using System;
using UnityEngine;
using Zenject;

namespace Assets.Game.Effects
{
    /// <summary>
    /// Sets the playback speed of a troop's animators from the shared settings (bound by
    /// DefaultSettingsInstaller), so every troop's animation can be slowed or sped up in one place.
    /// </summary>
    public class ManualTroopAnimatorModifier : MonoBehaviour
    {
        [Serializable]
        public class Settings
        {
            public float animatorSpeed = 1f;
        }

        Settings settings;

        [Inject]
        public void Construct(Settings settings)
        {
            this.settings = settings;
        }

        void Start()
        {
            foreach (var animator in GetComponentsInChildren<Animator>(true))
            {
                animator.speed = settings.animatorSpeed;
            }
        }
    }
}
