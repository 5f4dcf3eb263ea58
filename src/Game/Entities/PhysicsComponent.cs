/*
 * Wraps an entity's Unity Rigidbody and collider together with a fixed-point 2D particle that
 * gathers forces. Forces arrive through AddForce or through registered generators, which go into a
 * permanent registry or, when given a lifetime, a decaying one. Each FixedTick updates both
 * registries with a constant step, converts the particle's accumulated force into a 3D vector,
 * applies it to the Rigidbody and clears the accumulator. The velocity, drag and mass accessors
 * return zero or do nothing when there is no Rigidbody. The spawn and despawn hooks clear both
 * registries and switch the layer between the saved one and Default.
 */
using Assets.QuaneRio;
using Assets.QuaneRio.FixedPoint;
using Assets.QuaneRio.MathLib;
using Assets.QuaneRio.Pools;
using Assets.QuaneRio.Sphere2D;
using Assets.QuaneRio.Utils;
using UnityEngine;
namespace Assets.Game.Entities
{
    public class PhysicsComponent : ISpawnable
    {
        Transform tr;

        public Collider unityCollider;
        public Rigidbody unityBody;
        S2Particle particle;
        ParticleForceRegistry forceRegistry = new ParticleForceRegistry();
        DecayBasedParticleForceRegister decayForceRegister = new DecayBasedParticleForceRegister();

        /// <summary>
        /// -1 means not computed yet; ColliderRadius computes the radius on first read and caches
        /// it.
        /// </summary>
        float _colliderRadius = -1f;
        static readonly int DefaultLayer = LayerMask.NameToLayer("Default");
        
        int savedLayer = -1;
        /// <summary>
        /// Captured only when a Rigidbody exists; ReleaseConstraints restores it.
        /// </summary>
        RigidbodyConstraints savedConstraints;
        
        /// <summary>
        /// Step passed to both force registries on every FixedTick.
        /// </summary>
        readonly Fixed32 duration = Fixed32.Create(0.016f);

        public PhysicsComponent(Transform tr)
        {
            this.tr = tr;

            this.particle = new S2Particle(tr);
            this.unityCollider = tr.GetComponent<Collider>();
            this.unityBody = tr.GetComponent<Rigidbody>();

            // The layer at construction is what Enable restores after Disable has set the Default
            // layer.
            this.savedLayer = tr.gameObject.layer;
            if (this.unityBody != null)
            {
                this.savedConstraints = this.unityBody.constraints;
            }
        }
        public S2Particle Particle
        {
            get
            {
                return particle;
            }
        }
        public Vector3 velocity
        {
            get
            {
                if (unityBody == null)
                {
                    return Vector3.zero;
                }
                return unityBody.velocity;
            }
            set
            {
                if (unityBody != null)
                {
                    unityBody.velocity = value;
                }
            }
        }
        public float ColliderRadius
        {
            get {
                if (_colliderRadius == -1f)
                {
                    _colliderRadius = CalcColliderRadius();
                }
                return _colliderRadius;
            }
        }
        /// <summary>
        /// Returns the sphere or capsule radius times the world scale: a sphere of radius 0.5 at
        /// scale 2 gives 1.0. With no collider it returns 0; any other collider type fails an
        /// assertion and also returns 0.
        /// </summary>
        float CalcColliderRadius()
        {
            var scale = SceneScale.WorldScale;

            if (unityCollider == null)
            {
                return 0f;
            }
            var sphereCollider = unityCollider as SphereCollider;
            if (sphereCollider != null)
            {
                return sphereCollider.radius * scale;
            }
            var capsuleCollider = unityCollider as CapsuleCollider;
            if (capsuleCollider != null)
            {
                return capsuleCollider.radius * scale;
            }

            Debug.Assert(false, "cannot determine radius");
            return 0;
        }


        /// <summary>
        /// Without a Rigidbody, the generators are not updated, but the accumulator is still
        /// cleared, so forces added through AddForce are discarded.
        /// </summary>
        public void FixedTick(float dt)
        {
            if(unityBody != null)
            {
                forceRegistry.UpdateForces(duration);
                decayForceRegister.UpdateForce(duration);

                Vector2Fixed32 forceAccum = particle.ForceAccum;
                Vector3 forceAccum1 = forceAccum.ToVector3XZ();

                unityBody.AddForce(forceAccum1); // Apply force , interestingly, AddForce() of unity is internally process by FixedTick.
            }
            particle.ClearAccumulator();
        }
        /// <summary>
        /// The force is converted to a fixed-point 2D vector and builds up in the particle until
        /// the next FixedTick applies it.
        /// </summary>
        public void AddForce(Vector3 f)
        {
            Vector2Fixed32 f1 = new Vector2Fixed32(f);

            particle.AddForce(f1);
        }
        public void RegisterForceGenerator(IParticleForceGenerator fg)
        {
            forceRegistry.Add(particle, fg);
        }
        public void RegisterForceGenerator(IParticleForceGenerator fg, Fixed32 lifetime)
        {
            decayForceRegister.Add(particle, fg, lifetime);
        }
        /// <summary>
        /// Compares squared lengths, then rescales along the same direction. For example, velocity
        /// (3,0,4) has length 5; with maxspeed 4, 25 &gt; 16, so it becomes (2.4,0,3.2).
        /// </summary>
        public void  TruncateSpeed(float maxspeed)
        {
            if (unityBody == null)
            {
                return;
            }
            var velocity = this.velocity;
            var vsqrm = velocity.sqrMagnitude;

            // NOTE: avoid sqrt
            if (vsqrm <= maxspeed * maxspeed)
            {
                return;
            }
            var normal = velocity.normalized;

            this.velocity = normal * maxspeed;
        }
        public float drag
        {
            get
            {
                if(unityBody == null)
                {
                    return 0;
                }
                return unityBody.drag;
            }
            set
            {
                if (unityBody != null)
                {
                    unityBody.drag = value;
                }
            }
        }
        public float mass
        {
            get
            {
                if (unityBody == null)
                {
                    return 0;
                }
                return unityBody.mass;
            }
            set
            {
                if (unityBody != null)
                {
                    unityBody.mass = value;
                }
            }
        }
        void ResetForceGeneratorRegistry()
        {
            forceRegistry.Clear();
            decayForceRegister.Clear();
        }
        public void Enable()
        {
            tr.gameObject.layer = this.savedLayer;
        }
        public void Disable()
        {
            tr.gameObject.layer = DefaultLayer;
        }
        public void ReleaseConstraints()
        {
            if (this.unityBody != null)
            {
                this.unityBody.constraints = this.savedConstraints;
            }
        }
        public void FixAllConstraints()
        {
            this.SetConstraints(RigidbodyConstraints.FreezeAll);
        }
        public void SetConstraints(RigidbodyConstraints flags)
        {
            if (unityBody != null)
            {
                unityBody.constraints = flags;
            }
        }
        /// <summary>
        /// Generators registered during a previous life are dropped before the layer is restored;
        /// the Rigidbody constraints are not touched here.
        /// </summary>
        public void OnSpawned()
        {
            ResetForceGeneratorRegistry();
            Enable();
        }
        public void OnDespawned()
        {
            ResetForceGeneratorRegistry();
            Disable();
        }
    }
}
