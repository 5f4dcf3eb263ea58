using UnityEngine;

namespace Assets.Game.Effects
{
    /// <summary>
    /// A pooled effect that instantiates one effect prefab under itself and plays its particles
    /// each time it is spawned.
    /// </summary>
    public class SimpleEffect : BaseEffect
    {
        public GameObject effectPrefab;

        public GameObject Effect { get; private set; }

        protected override void Awake()
        {
            base.Awake();

            if (effectPrefab == null)
            {
                return;
            }

            Effect = InstantiateEffect(effectPrefab);
        }

        public override void OnSpawned()
        {
            base.OnSpawned();
            PlayParticle();
        }

        public override void OnDespawned()
        {
            base.OnDespawned();
            StopParticle();
        }
    }
}
