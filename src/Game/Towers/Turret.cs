/*
 * Drives a tower turret: it pans toward a ground target, tilts toward a ballistic elevation and
 * fires all barrels at once. The Turret constructor builds the panning and tilt helpers only when
 * settings.rotatable is set. It reads projectile gravity and speed from the entity data table in
 * hundredths, or falls back to constants, and builds one Barrel per barrel setting with the
 * turret-wide fire duration and curve copied in. Tick aims only while Idle and only with a target.
 * Fire switches to the Fire state, disables the tower's Animator and starts every barrel's
 * coroutine on the tower. Panning and tilt each have a default mode that composes a step onto the
 * current rotation and an optimized mode that accumulates an angle and applies it to the rotation
 * captured at construction.
 */
using System;
using Assets.QuaneRio.MathLib;
using Calc = Assets.QuaneRio.MathLib.BallisticTrajectoryCalculator;

using UnityEngine;
using Vexe.Runtime.Types;


namespace Assets.Game.Towers
{
    [Serializable]
    public class Turret
    {
        public enum StateType
        {
            Idle,
            Fire,
        }

        readonly TurretSettings settings;
        readonly CommanderTower tower;
        readonly Animator animator;
        Barrel[] barrels;

        [SerializeField]
        StateType state;

        #region used when Turret rotatable

        /// <summary>
        /// Fallbacks used when no projectile data is found; otherwise the constructor replaces them
        /// with table values divided by 100.
        /// </summary>
        const float DefaultGravity = -10f;
        const float DefaultSpeed = 6f;

        TurretTilt tilt;
        TurretPanning panning;

        /// <summary>
        /// Set by SetTarget and cleared by UnsetTarget; Tick aims only while this is true.
        /// </summary>
        bool hasTarget;
        [SerializeField] Vector3 targetWorldPos = Vector3.zero;

        [SerializeField]
        Color targetGizmoColor = Color.red;
        [SerializeField]
        float targetGizmoRadius = 0.1f;

        #endregion


        public Turret(CommanderTower tower, TurretSettings settings)
        {
            this.tower = tower;
            this.settings = settings;
            this.animator = tower.GetComponent<Animator>();

            float gravity = DefaultGravity;
            float speed = DefaultSpeed;
            var entities = Game.Core.EntityTypeExtensions.TowerPlayerProjectileTypes;
            if (entities != null)
            {
                var type = entities[0];
                var projData = Game.Core.EntityDataTable.Instance.GetProjectile( type );
                if(projData != null)
                {
                    // Table values are stored in hundredths: an nSpeed of 600 gives a speed of 6,
                    // the same as DefaultSpeed.
                    gravity = projData.nGravity / 100.0f;
                    speed = projData.nSpeed / 100.0f;
                }
            }


            // Without rotatable, tilt and panning stay null and Tick returns early, so the turret
            // can only fire.
            if (settings.rotatable)
            {
                // initial target position
                Vector3 fireTrPos = settings.fireTr.position;
                Vector3 panningTrPos = settings.panningTr.position;

                Vector3 tempDirection = fireTrPos - panningTrPos;
                float initialRotatedValue = 2.5f;
                // The first target lies on the ground 2.5 times the horizontal pivot-to-muzzle
                // offset away from the panning pivot, straight ahead of the barrel. For example, a
                // pivot at (0,y,0) and a fire point at (1,y,0) give a target at (2.5,0,0).
                Vector3 target = new Vector3(panningTrPos.x + (tempDirection.x * initialRotatedValue), 0, panningTrPos.z + (tempDirection.z * initialRotatedValue));
                SetTarget( target );

                // Both helpers capture their transforms' local rotations here, so the pose at
                // construction becomes the zero point for optimized rotation.
                tilt = new TurretTilt(settings,gravity,speed);
                panning = new TurretPanning(new TurretPanningConfig
                {
                    turretType = settings.turretType,
                    panningTr = settings.panningTr,
                    fireTr = settings.fireTr,
                    panningSpeed = settings.panningSpeed,
                });
            }

            barrels = new Barrel[settings.barrelSettings.Length];
            for (int i = 0; i < settings.barrelSettings.Length; i += 1)
            {
                var barrelSetting = settings.barrelSettings[i];


                // from turret setting
                barrelSetting.fireDuration = settings.fireDuration;
                // The turret-wide fire duration and curve are written into each barrel setting
                // before its Barrel is built, so every barrel receives them whatever its own
                // setting held.
                barrelSetting.fireCurve = settings.fireCurve;

                barrels[i] = new Barrel(barrelSetting, this);
            }
        }

        public TurretSettings Settings { get { return settings; } }

        /// <summary>
        /// Fire leaves the state in Fire, so aiming and further Fire calls resume only after this
        /// is called with Idle.
        /// </summary>
        public void SetState(StateType s)
        {
            this.state = s;
        }

        public StateType CurrentState { get { return state; } }

        /// <summary>
        /// The target is flattened to the ground plane, so panning and tilt always aim at y = 0,
        /// whatever height is passed in.
        /// </summary>
        public void SetTarget( Vector3 target )
        {
            targetWorldPos = target;
            targetWorldPos.y = 0;
            hasTarget = true;
        }

        public void UnsetTarget()
        {
            targetWorldPos = Vector3.zero;
            hasTarget = false;
        }

        /// <summary>
        /// Runs once per frame. Panning and tilt each move by at most their speed times dt in
        /// degrees, and nothing turns while firing or without a target.
        /// </summary>
        public void Tick( float dt )
        {
            if (settings == null) { return; }
            if (!settings.rotatable) { return; }

            if (state == StateType.Idle)
            {
                if (hasTarget)
                {
                    if (settings.usePanning)
                    {
                        panning.Tick(dt, targetWorldPos);
                    }

                    if (settings.useTilt)
                    {
                        tilt.Tick(dt, targetWorldPos);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the current target as a sphere in the configured color, then restores the previous
        /// Gizmos color.
        /// </summary>
        public void OnDrawGizmos()
        {
            if (settings == null) { return; }

            if (settings.rotatable)
            {
                var vold = Gizmos.color;
                Gizmos.color = targetGizmoColor;
                Gizmos.DrawSphere( targetWorldPos, targetGizmoRadius );
                Gizmos.color = vold;
            }
        }

        /// <summary>
        /// Refuses with false unless Idle. Each barrel's BeginFire runs as its own coroutine on the
        /// tower, so the barrels fire in parallel; the tower's Animator is switched off first.
        /// </summary>
        public bool Fire()
        {
            if(state != StateType.Idle) { return false; }

            this.state = StateType.Fire;

            animator.enabled = false;
            foreach (var barrel in barrels)
            {
                this.tower.StartCoroutine( barrel.BeginFire() );
            }
            // Returns true when firing starts, so callers can use the result to detect a
            // successful shot.
            return true;
        }
    }

    /// <summary>
    /// The subset of TurretSettings handed to TurretPanning. useOptimizion defaults to true and the
    /// Turret constructor does not change it, so turrets pan in optimized mode.
    /// </summary>
    public class TurretPanningConfig
    {
        public TurretType turretType;
        public Transform panningTr;
        public Transform fireTr;
        public float panningSpeed;
        public bool useOptimizion = true;
    }

    /// <summary>
    /// Turns PanningTr about a type-specific axis so that the horizontal direction from the panning
    /// pivot to the fire point lines up with the direction to the target, at no more than
    /// panningSpeed degrees per second.
    /// </summary>
    class TurretPanning
    {
        /// <summary>
        /// panningValue sums every optimized step in degrees. The optimized rotation is rebuilt
        /// each time as initialPanningRot followed by that total, not compounded onto the previous
        /// frame.
        /// </summary>
        Quaternion initialPanningRot;
        float panningValue;

        TurretPanningConfig config;

        public TurretPanning( TurretPanningConfig config )
        {
            this.config = config;
            this.initialPanningRot = PanningTr.localRotation;
        }

        Transform PanningTr { get { return config.panningTr; } }
        Transform FireTr { get { return config.fireTr; } }
        float Speed { get { return config.panningSpeed; } }

        /// <summary>
        /// Both points are flattened to y = 0, so the result is the horizontal direction in which
        /// the barrel currently points.
        /// </summary>
        Vector3 GetCurrentForward()
        {
            Vector3 panningTrPos = PanningTr.position;
            panningTrPos.y = 0;

            Vector3 fireTrPos = FireTr.position;
            fireTrPos.y = 0;

            Vector3 currentForward = fireTrPos - panningTrPos;

            return currentForward;
        }

        Vector3 GetExpectedDirection( Vector3 targetWorldPos )
        {
            Vector3 panningTrPos = PanningTr.position;
            panningTrPos.y = 0;

            Vector3 expectedDirection = targetWorldPos - panningTrPos;
            expectedDirection.y = 0;

            return expectedDirection;
        }

        public void Tick( float dt, Vector3 targetWorldPos )
        {
            //Calculate angle between turret direction and expected direction
            Vector3 currentForward = GetCurrentForward();
            Vector3 expectedDirection = GetExpectedDirection(targetWorldPos);
            float angleBetween = Vector3.Angle( currentForward, expectedDirection );

            if( angleBetween == 0)
            {
                return;
            }

            // Vector3.Angle is unsigned, from 0 to 180 degrees, so the turn direction comes from
            // the cross product. In Unity's left-handed frame a positive y means the target lies
            // to the right of the current forward, which a positive angle about Vector3.up turns
            // toward.
            Vector3 dir = Vector3.Cross( currentForward, expectedDirection );
            int sign = dir.y > 0 ? 1 : -1;
            // This is the largest turn allowed this frame in degrees; for example, panningSpeed
            // 100 and dt 0.02 allow 2 degrees.
            float panning = (dt * Speed);

            if (config.useOptimizion)
            {
                ApplyPanning_Optimize( currentForward, expectedDirection, angleBetween, panning, sign );
            }
            else
            {
                ApplyPanning_Default( currentForward, expectedDirection, angleBetween, panning, sign );
            }
        }


        /// <summary>
        /// When the remaining angle is smaller than one step, it snaps the rest of the way by
        /// composing FromToRotation onto the local rotation. Otherwise it steps by the full amount.
        /// </summary>
        private void ApplyPanning_Default( Vector3 forward, Vector3 expectedDirection, float angleBetween, float panning, int sign )
        {
            if (angleBetween < panning)
            {
                Vector3 axis = GetPanningAxis(config.turretType);
                Debug.Assert( axis == Vector3.up, "회전축이 up이 아닌 상태에서는 FromToRotaton을 이용한 회전에서 문제가 생길수 있다" );
                Quaternion rotation = Quaternion.FromToRotation( forward, expectedDirection );
                Quaternion baseRotation = PanningTr.localRotation;
                PanningTr.localRotation = baseRotation * rotation;
            }
            else
            {
                Panning( panning * sign );
            }
        }

        /// <summary>
        /// Ignores misalignments under 0.05 degrees and turns by exactly the remaining angle when
        /// that is smaller than the step; otherwise it takes the full step. For example, 1.2
        /// degrees left with a 2-degree step turns 1.2 degrees and ends aligned.
        /// </summary>
        private void ApplyPanning_Optimize( Vector3 forward, Vector3 expectedDirection, float angleBetween, float panning, int sign )
        {
            if (angleBetween < 0.05f)
            {
                // skip process
            }
            else if (angleBetween < panning)
            {
                Panning( angleBetween * sign );
            }
            else
            {
                Panning( panning * sign );
            }
        }

        public void Panning( float val )
        {
            Vector3 axis = GetPanningAxis(config.turretType);
            PanningAxis( val, axis );
        }

        /// <summary>
        /// The same useOptimizion flag chooses between composing onto the current local rotation
        /// and rebuilding from the initial rotation with the accumulated panningValue.
        /// </summary>
        void PanningAxis( float val, Vector3 axis )
        {
            if (config.useOptimizion)
            {
                Panning_Optimize( val, axis );
            }
            else
            {
                Panning_Default( val, axis );
            }
        }

        void Panning_Default( float val, Vector3 axis )
        {
            Quaternion angleRotation = Quaternion.AngleAxis( val, axis );
            Quaternion baseRot = PanningTr.localRotation;
            Quaternion newRot = baseRot * angleRotation;
            PanningTr.localRotation = newRot;
        }

        void Panning_Optimize( float val, Vector3 axis )
        {
            panningValue += val;
            Quaternion angleRotation = Quaternion.AngleAxis( panningValue, axis );
            PanningTr.localRotation = initialPanningRot * angleRotation;
        }

        /// <summary>
        /// CommanderTowerSub pans about its local forward axis and every other listed type about
        /// local up. An unlisted type asserts and falls back to forward.
        /// </summary>
        Vector3 GetPanningAxis( TurretType t )
        {
            switch (t)
            {
                case TurretType.CommanderTowerMain:
                    return Vector3.up;
                case TurretType.CommanderTowerSub:
                    return Vector3.forward;
                case TurretType.EnemyCamp01:
                    return Vector3.up;
                case TurretType.EnemyCamp02:
                    return Vector3.up;
                default:
                    Debug.Assert( false, "do not reach" );
                    return Vector3.forward;
            }
        }
    }

    /// <summary>
    /// Inspector configuration shared by Turret, TurretTilt and TurretPanning. panningSpeed and
    /// tiltSpeed are degrees per second, and rotatable, usePanning and useTilt switch aiming off as
    /// a whole or per axis.
    /// </summary>
    [Serializable]
    public class TurretSettings
    {
        public TurretType turretType;
        public Transform panningTr;
        public Transform tiltTr;
        public Transform fireTr;
        public BarrelSetting[] barrelSettings;
        [HideInInspector]
        public Animator animator;
        public AnimationCurve fireCurve = null;

        public bool rotatable = true;
        public bool usePanning = true;
        public bool useTilt = true;

        public float fireDuration = 1f;

        public float panningSpeed = 100f;
        public float tiltSpeed = 100f;
    }


    /// <summary>
    /// Tilts tiltTr so that the turret's elevation follows the angle of a ballistic shot at the
    /// target, clamped to ±20 degrees and limited to tiltSpeed degrees per second.
    /// </summary>
    class TurretTilt
    {
        Quaternion initialTiltRot;

        bool useOptimization;
        float tiltValue;

        TurretType turretType;
        Transform tiltTr;
        Transform fireTr;
        float tiltSpeed;
        float gravity;
        float speed;

        /// <summary>
        /// Re-initialized on every Tick with the gravity, the tilt pivot's current position, the
        /// target and the projectile speed.
        /// </summary>
        private Calc trajectoryCalc = new Calc();

        public TurretTilt( TurretSettings settings, float gravity, float speed )
        {
            this.turretType = settings.turretType;
            this.tiltTr = settings.tiltTr;
            this.fireTr = settings.fireTr;
            this.tiltSpeed = settings.tiltSpeed;
            this.gravity = gravity;
            this.speed = speed;

            initialTiltRot = tiltTr.localRotation;
        }

        /// <summary>
        /// Within one step, the snap sets the local rotation to the bare rotation of targetAngle
        /// about TiltAxis, without initialTiltRot. Otherwise it takes a full signed step.
        /// </summary>
        private void ApplyTilt_Default( float targetAngle, float angleBetween, float tilt, int sign )
        {
            if (Mathf.Abs(angleBetween) < tilt)
            {
                Quaternion angleRotation = Quaternion.AngleAxis( targetAngle, TiltAxis );
                tiltTr.localRotation = angleRotation;
            }
            else
            {
                Tilt( tilt * sign );
            }
        }

        /// <summary>
        /// Differences under 0.05 degrees in magnitude are skipped. When the difference is smaller
        /// than one step, the value passed to Tilt is angleBetween times sign; otherwise it is tilt
        /// times sign.
        /// </summary>
        private void ApplyTilt_Optimize( float targetAngle, float angleBetween, float tilt, int sign )
        {
            if (Mathf.Abs(angleBetween) < 0.05f)
            {
                // skip process
            }
            else if (Mathf.Abs(angleBetween) < tilt)
            {
                Tilt( angleBetween * sign );
            }
            else
            {
                Tilt( tilt * sign );
            }
        }


        /// <summary>
        /// The aim vector runs from the tilt pivot to the position Predict returns, and its
        /// elevation above the ground plane becomes the desired tilt. For example, a point 1 unit
        /// ahead and 0.36 units up gives about 20 degrees.
        /// </summary>
        public void Tick( float dt, Vector3 targetWorldPos )
        {
            Vector3 spawnPos = tiltTr.position;
            trajectoryCalc.Initialize( gravity, spawnPos, targetWorldPos, speed );
            Vector3 predictedPos = trajectoryCalc.Predict( targetWorldPos, dt );
            Vector3 forward = predictedPos - spawnPos;

            //Calculate angle between Y
            float targetAngle = GetFloorAngle(forward);
            // Elevation is held to ±20 degrees, so a computed 35 becomes 20.
            targetAngle = Mathf.Clamp( targetAngle, -20, 20 );

            //Calculate angle between turret direction and expected direction
            float currentAngle = GetCurrentTiltAngle();
            float angleBetween = targetAngle - currentAngle;
            if(angleBetween == 0)
            {
                return;
            }

            // sign is +1 when the target angle is above the current angle and -1 otherwise. tilt
            // is this frame's largest step in degrees; for example, tiltSpeed 100 at dt 0.02 gives
            // 2.
            int sign = targetAngle > currentAngle ? 1 : -1;
            float tilt = dt * tiltSpeed;

            if(useOptimization)
            {
                ApplyTilt_Optimize( targetAngle, angleBetween, tilt, sign );
            }
            else
            {
                ApplyTilt_Default( targetAngle, angleBetween, tilt, sign );
            }
        }

        /// <summary>
        /// 주어진 벡터와 XZ 평면 사이의 각도를 구한다.
        /// <para>벡터가 평면 아래를 향하면 음수가 된다.</para>
        /// </summary>
        private float GetFloorAngle( Vector3 v )
        {
            // For example, v = (1, -1, 0) flattens to (1, 0, 0); the unsigned angle of 45 becomes
            // -45 because v points downward.
            Vector3 floor = v;
            floor.y = 0;

            float angle = Vector3.Angle( floor, v );
            if(v.y < 0)
            {
                angle = -Mathf.Abs( angle );
            }

            return angle;
        }

        /// <summary>
        /// Only CommanderTowerMain and CommanderTowerSub tilt, and for any other type the step is
        /// dropped. Sub always composes onto the current rotation, while Main follows the
        /// optimization flag.
        /// </summary>
        void Tilt( float val )
        {
            switch (turretType)
            {
                case TurretType.CommanderTowerMain:
                    TiltMain( val );
                    break;
                case TurretType.CommanderTowerSub:
                    TiltSub( val );
                    break;
            }
        }

        void TiltMain( float val )
        {
            if (useOptimization)
            {
                Tilt_Optimize( val );
            }
            else
            {
                Tilt_Default( val );
            }
        }

        Vector3 TiltAxis
        {
            get
            {
                switch (turretType)
                {
                    case TurretType.CommanderTowerMain:
                        return Vector3.back;
                    case TurretType.CommanderTowerSub:
                        return Vector3.right;
                    default:
                        Debug.Assert( false, "do not reach" );
                        return Vector3.forward;
                }
            }
        }

        void TiltSub( float val )
        {
            Quaternion angleRotation = Quaternion.AngleAxis( val, TiltAxis );
            Quaternion baseRotation = tiltTr.localRotation;
            tiltTr.localRotation = baseRotation * angleRotation;
        }

        void Tilt_Default( float val )
        {
            Quaternion angleRotation = Quaternion.AngleAxis( val, TiltAxis );
            Quaternion baseRotation = tiltTr.localRotation;
            tiltTr.localRotation = baseRotation * angleRotation;
        }

        /// <summary>
        /// Accumulates the signed steps in tiltValue and rebuilds from the captured rotation, so
        /// the result is initialTiltRot turned by the total of all steps.
        /// </summary>
        void Tilt_Optimize( float val )
        {
            tiltValue += val;
            Quaternion angleRotation = Quaternion.AngleAxis( tiltValue, TiltAxis );
            tiltTr.localRotation = initialTiltRot * angleRotation;
        }

        /// <summary>
        /// Reads the current elevation from local Euler angles: Main negates z because it tilts
        /// about Vector3.back, and Sub uses x. Euler angles come back in the range 0 to 360, so
        /// values outside ±90 are shifted by 360. For example, Sub with x = 350 gives -10, and Main
        /// with z = 350 gives -350 + 360 = 10.
        /// </summary>
        float GetCurrentTiltAngle()
        {
            float angle = 0;
            if (turretType == TurretType.CommanderTowerMain)
            {
                angle = this.tiltTr.localRotation.eulerAngles.z;
                angle = -angle;
            }
            else
            {
                angle = this.tiltTr.localRotation.eulerAngles.x;
            }

            if (-90 <= angle && angle <= 90)
            {
                return angle;
            }
            else if( angle < 180 )
            {
                angle += 360;
            }
            else if( angle > 180 )
            {
                angle -= 360;
            }

            return angle;
        }
    }
}
