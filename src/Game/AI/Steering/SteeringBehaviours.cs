/*
 * Holds one actor's active steering behaviours, with at most one behaviour per BehaviourType, and
 * turns them into a driving force. The On methods add a behaviour and return false if that type is
 * already active, except ObstacleAvoidanceOn, which updates the existing instance. The Off methods
 * remove one. Calculate takes the obstacle list for the actor's team from
 * SteeringBehaviourManager.Instance and passes it to ChaseArc and ObstacleAvoidance. It then sums
 * every behaviour's force, passing TargetPosition to single-target behaviours, and returns the sum
 * run through a 10-sample smoother. FixedTick adds that result as a force on the actor's physics
 * component. Initialize must supply the hooks before any member that reads hooks.Actor or
 * hooks.transform runs.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using Assets.Game.Entities;
using Assets.Game.Core;

using Assets.QuaneRio.MathLib;

namespace Assets.Game.AI.Steering
{
    [Serializable]
    public class SteeringBehaviours : ISteeringBehaviourActor
    {
        public SteeringBehavioursHooks hooks;

        public void Initialize(SteeringBehavioursHooks hooks)
        {
            this.hooks = hooks;
        }

        public void OnSpawn()
        {
            // Clears the smoother samples so forces from a previous life do not leak into the
            // first outputs after a respawn. The behaviour list is kept.
            smoother.Clear();
        }

        public void Clear()
        {
            // Removes all behaviours but leaves the smoother samples and TargetPosition untouched.
            behaviours.Clear();
        }

        const int SmoothSampleSize = 10;
        /// <summary>
        /// Calculate returns smoother.Update of the summed force rather than the raw sum.
        /// </summary>
        Vector3Smoother smoother = new Vector3Smoother(SmoothSampleSize);

        /// <summary>
        /// Read only by behaviours in the SingleTarget category, in both Calculate and gizmo
        /// drawing.
        /// </summary>
        public Vector3 TargetPosition;

        // behaviours
        List<ISteeringBehaviour> behaviours = new List<ISteeringBehaviour>(8);

        /// <summary>
        /// A linear scan is enough because the list holds at most one behaviour per type.
        /// </summary>
        public bool IsActivated(BehaviourType type)
        {
            for (int i = 0; i < behaviours.Count; ++i)
            {
                var b = behaviours[i];
                if (b.Type == type)
                {
                    return true;
                }
            }

            return false;
        }

        // linear search
        ISteeringBehaviour this[BehaviourType type]
        {
            // Returns the first behaviour of the given type, or null. AddBehaviour relies on null
            // to mean the type is absent.
            get
            {
                for (int i = 0; i < behaviours.Count; ++i)
                {
                    var b = behaviours[i];
                    if (b.Type == type)
                    {
                        return b;
                    }
                }

                return null;
            }
        }

        #region Simple API
        /// <summary>
        /// Returns false without replacing the behaviour when Seek is already active.
        /// </summary>
        public bool SeekOn()
        {
            if (IsActivated(BehaviourType.Seek))
            {
                return false;
            }
            
            return AddBehaviour(new Seek());
        }

        public bool SeekOff()
        {
            return RemoveBehaviour(BehaviourType.Seek);
        }
        
        /// <summary>
        /// If Flee is already active, it keeps its old PanicDistance and Deceleration, and the new
        /// values are ignored.
        /// </summary>
        public bool FleeOn(float panicDistance, float deceleration)
        {
            if (IsActivated(BehaviourType.Flee))
            {
                return false;
            }

            var newBehaviour = new Flee()
            {
                PanicDistance = panicDistance,
                Deceleration = deceleration
            };

            return AddBehaviour(newBehaviour);
        }

        public bool FleeOff()
        {
            return RemoveBehaviour(BehaviourType.Flee);
        }

        /// <summary>
        /// As with Flee, an active Arrive keeps its previous Deceleration.
        /// </summary>
        public bool ArriveOn(float deceleration)
        {
            if (IsActivated(BehaviourType.Arrive))
            {
                return false;
            }

            var newBehaviour = new Arrive
            {
                Deceleration = deceleration
            };
            return AddBehaviour(newBehaviour);
        }

        public bool ArriveOff()
        {
            return RemoveBehaviour(BehaviourType.Arrive);
        }

        public bool ChaseArcOn(bool ccw, float scale)
        {
            if (IsActivated(BehaviourType.ChaseArc))
            {
                return false;
            }

            // ccw true casts 1 to ClockDirection and false casts 0, so this relies on the enum's
            // underlying values.
            var dir = (ClockDirection)(ccw ? 1 : 0);
            // Reads hooks.transform, so Initialize must already have run.
            var newBehaviour = new ChaseArc(hooks.transform, dir, scale);

            return AddBehaviour(newBehaviour);
        }

        public bool ChaseArcOff()
        {
            return RemoveBehaviour(BehaviourType.ChaseArc);
        }

        public bool MoveTargetOn(float scale)
        {
            if (IsActivated(BehaviourType.MoveTarget))
            {
                return false;
            }

            var newBehaviour = new MoveTarget(scale);
            return AddBehaviour(newBehaviour);
        }
        public bool MoveTargetOff()
        {
            return RemoveBehaviour(BehaviourType.MoveTarget);
        }

        public bool ObstacleAvoidanceOn(float sideForce)
        {
            // Unlike the other On methods, an active ObstacleAvoidance has its side force updated
            // in place, and the call returns true.
            if (IsActivated(BehaviourType.ObstacleAvoidance))
            {
                var oa = this[BehaviourType.ObstacleAvoidance] as ObstacleAvoidance;
                oa.sideForceMultiplier = sideForce;
                return true;
            }
            
            var newBehaviour = new ObstacleAvoidance(hooks.transform) 
            {
                sideForceMultiplier = sideForce
            };

            return AddBehaviour(newBehaviour);
        }

        public bool ObstacleAvoidanceOff()
        {
            return RemoveBehaviour(BehaviourType.ObstacleAvoidance);
        }
        #endregion

        /// <summary>
        /// Removes only the first match, which is the only one given AddBehaviour's duplicate
        /// check. Returns false when the type is not active.
        /// </summary>
        public bool RemoveBehaviour(BehaviourType type)
        {
            for (int i = 0; i < behaviours.Count; ++i)
            {
                if (behaviours[i].Type == type)
                {
                    behaviours.RemoveAt(i);
                    return true;
                }
            }

            return false;
        }

        public bool AddBehaviour(ISteeringBehaviour b)
        {
            // The On methods check IsActivated before calling this. Direct callers must ensure the
            // type is not already present.
            Debug.Assert(this[b.Type] == null, "중복으로 add 시도한다는건 쓸데없는 Behaviour를 생성한다는거다");
            behaviours.Add(b);
            return true;
        }

        [SerializeField]
        float maxForce = 128f;

        [SerializeField]
        float maxTurnRate = 128f;

        public float MaxForce
        {
            get { return maxForce; }
            set { maxForce = value; }
        }

        public float MaxTurnRate
        {
            get { return maxTurnRate; }
            set { maxTurnRate = value; }
        }

        /// <summary>
        /// Magnitude of the physics velocity, in that component's units per second.
        /// </summary>
        public float Speed
        {
            get { return CurrentVelocity3D.magnitude; }
        }

        public float MaxSpeed
        {
            get { return hooks.Actor.MaxSpeed; }
        }

        public Vector3 CurrentPosition3D
        {
            get { return hooks.Actor.Transform.position; }
        }

        public Vector3 CurrentVelocity3D
        {
            get { return hooks.Actor.PhysicsComponent.velocity; }
        }

        public Vector2 CurrentPosition2D
        {
            get { return VectorUtil.ConvertVec3ToVec2(CurrentPosition3D); }
        }

        public Vector2 CurrentVelocity2D
        {
            get { return VectorUtil.ConvertVec3ToVec2(CurrentVelocity3D); }
        }

        #region local space vectors
        public Vector3 Heading3D
        {
            // A zero velocity normalizes to zero, so Heading3D and Side3D are both zero while the
            // actor is stationary.
            get { return CurrentVelocity3D.normalized; }
        }

        public Vector3 Side3D
        {
            // Cross(heading, up). For example, a heading of (0,0,1) gives (-1,0,0).
            get { return Vector3.Cross(Heading3D, Vector3.up); }
        }

        public Vector2 Heading2D
        {
            get { return CurrentVelocity2D.normalized; }
        }

        public Vector2 Side2D
        {
            get 
            {
                var heading = Heading2D;
                // Rotates the 2D heading by swapping components. For example, a heading of (0,1)
                // gives (1,0).
                return new Vector2(heading.y, -heading.x); 
            }
        }
        #endregion

        public float BoundingRadius
        {
            get
            {
                return hooks.Actor.PhysicsComponent.ColliderRadius;
            }
        }

        public Vector3 Calculate()
        {
            var sum = Vector3.zero;

            // setup environment
            List<Obstacle> obstacles = null;

            // A team other than Alpha or Bravo hits the assert and leaves obstacles null, and
            // ChaseArc and ObstacleAvoidance then receive null.
            switch (hooks.Actor.Team)
            {
                case Team.Alpha:
                    obstacles = SteeringBehaviourManager.Instance.ObstaclesForAlpha;
                    break;

                case Team.Bravo:
                    obstacles = SteeringBehaviourManager.Instance.ObstaclesForBravo;
                    break;

                default:
                    Debug.Assert(false, "do not reach");
                    break;
            }

            // A first pass gives the obstacle-aware behaviours the current team list on every
            // call, because the manager refills that list each tick.
            for (int i = 0; i < behaviours.Count ; i++)
            {
                ISteeringBehaviour b = behaviours[i];

                if (b.Type == BehaviourType.ChaseArc)
                {
                    var arc = b as ChaseArc;
                    arc.SetObstacles(obstacles);
                }

                if (b.Type == BehaviourType.ObstacleAvoidance)
                {
                    var oa = b as ObstacleAvoidance;
                    oa.SetObstacles(obstacles);
                }
            }

            for (int i = 0; i < behaviours.Count ; i++)
            {
                ISteeringBehaviour b = behaviours[i];

                var force = Vector3.zero;

                // A behaviour whose category is neither SingleTarget nor NoTarget contributes a
                // zero force.
                switch (b.Category)
                {
                    case BehaviourCatetory.SingleTarget:
                        force = b.Calculate(this, TargetPosition);
                        break;

                    case BehaviourCatetory.NoTarget:
                        force = b.Calculate(this);
                        break;
                }

                sum += force;
            }

            return smoother.Update(sum);
        }

		public void FixedTick(float dt)
		{
			// Each fixed step computes a smoothed force and adds it to the physics component.
			var driving = Calculate();
			this.hooks.Actor.PhysicsComponent.AddForce(driving);
		}

        public void OnGizmoDraw(Entity entity, Transform transform, PhysicsComponent phycomp)
        {
            // Gizmo drawing can run before the actor is fully set up. Heading3D reads the physics
            // velocity, so drawing stops here if either part is missing.
            if (hooks.Actor.Transform == null)
            {
                return;
            }

            if (hooks.Actor.PhysicsComponent == null)
            {
                return;
            }

            var heading = Heading3D;
            var dir = heading;
            var dir2 = phycomp.velocity;
            var pos = transform.position;

            // Draws the gray line as velocity scaled by 2 and the black line as the unit heading
            // scaled by 1.2.
            Debug.DrawLine(pos, pos + dir2 * 2f, Color.gray);
            Debug.DrawLine(pos, pos + dir * 1.2f, Color.black);

            foreach (var behaviour in behaviours)
            {
                switch (behaviour.Category)
                {
                    case BehaviourCatetory.SingleTarget:
                        behaviour.OnGizmoDraw(transform, this, TargetPosition);
                        break;

                    case BehaviourCatetory.NoTarget:
                        behaviour.OnGizmoDraw(transform, this);
                        break;
                }
            }
        }
    }
}
