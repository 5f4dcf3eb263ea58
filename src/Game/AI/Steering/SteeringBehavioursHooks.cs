/*
 * Unity component that ties a SteeringBehaviours instance to the Actor on the same GameObject.
 * Awake caches the Actor, creates a SteeringBehaviours if none was serialized, and initializes it
 * with this hook. Scene-view gizmo drawing is forwarded to it.
 */
using LitJson;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

using Assets.Game.Core;
using Assets.Game.Entities;


namespace Assets.Game.AI.Steering
{
    [RequireComponent(typeof(Actor))]
    public class SteeringBehavioursHooks : MonoBehaviour
    {
        public SteeringBehaviours Steering;

        public Actor Actor
        {
            get { return actor; }
        }

        Actor actor;

        void Awake()
        {
            actor = GetComponent<Actor>();

            // Steering may already be filled from serialized data. In that case its inspector
            // values are kept and it is only initialized.
            if (Steering == null)
            {
                Steering = new SteeringBehaviours();
            }

            Steering.Initialize(this);
        }

        void OnDrawGizmos()
        {
            if (Steering == null)
            {
                return;
            }

            Steering.OnGizmoDraw(actor, actor.Transform, actor.PhysicsComponent);
        }
    }
}
