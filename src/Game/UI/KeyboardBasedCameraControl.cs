/*
 * Provides a keyboard-driven fly camera that is switched on only when no VR device is present or
 * VR is off. Zenject calls Tick each frame, and ApplyInput turns the object with the arrow keys
 * and moves it along its own axes with W, A, S, D, Q and E. Initialize may run from Awake and
 * again from Zenject, so a flag makes the second call do nothing.
 */
namespace Assets.Game.UI {
    using UnityEngine;
    using UnityEngine.VR;
    using Zenject;

    public class KeyboardBasedCameraControl : MonoBehaviour, IInitializable, ITickable {
        public static KeyboardBasedCameraControl Instance { get; private set; }
        public float pitchRange = 60.0f;
        [Header("Camera turn speed")] public float turnSpeed = 45.0f;
        public float maxTurnSpeed = 135.0f;
        public float moveForwardSpeed = 5.0f;
        public float moveUpSpeed = 5.0f;
        public float moveRightSpeed = 5.0f;

        float lastDeltaTime = (1f / 60);

        float currentYaw;
        float currentPitch;
        Transform tr;
        private bool initialized = false;

        void Awake()
        {
            Instance = this;
            Debug.Assert(turnSpeed < maxTurnSpeed, "일반속도가 최대 속도보다 빠를리가?");
            tr = GetComponent<Transform>();
            Initialize();
        }

        void OnDestroy()
        {
            Instance = null;
        }

        public void Tick()
        {
            // Tick is called by Zenject rather than by Unity's update, so the enabled flag set in
            // Initialize has to be checked here.
            if (!this.enabled) { return; }
            ApplyInput();
        }

        void ApplyInput()
        {
            float ix = 0;
            float iy = 0;

            bool shift = Input.GetKey(KeyCode.LeftShift);

            // When both keys of a pair are held, the later check wins, so right beats left and
            // down beats up.
            if (Input.GetKey(KeyCode.LeftArrow)) {
                ix = -1.0f;
            }
            if (Input.GetKey(KeyCode.RightArrow)) {
                ix = 1.0f;
            }
            if (Input.GetKey(KeyCode.UpArrow)) {
                iy = -1.0f;
            }
            if (Input.GetKey(KeyCode.DownArrow)) {
                iy = 1.0f;
            }

            // Left Shift switches to maxTurnSpeed. At 45 degrees per second and a 1/60 s frame,
            // each held frame turns 0.75 degrees.
            float turn = turnSpeed;
            if (shift) {
                turn = maxTurnSpeed;
            }

            var dt = Time.deltaTime;
            // A zero delta, such as while time is paused, reuses the last nonzero delta so the
            // camera still moves.
            if (dt == 0) { dt = lastDeltaTime; }



            currentYaw = currentYaw + ix * dt * turn;
            currentPitch = currentPitch + iy * dt * turn;

            // Pitch is kept within plus or minus pitchRange, while yaw is unbounded.
            if (currentPitch < -pitchRange) {
                currentPitch = -pitchRange;
            }
            if (currentPitch > pitchRange) {
                currentPitch = pitchRange;
            }
            Vector3 currentOrientation = new Vector3(currentPitch,
                                  currentYaw, 0.0f);
            Quaternion cameraOrientation = Quaternion.Euler(currentOrientation);
            // The rotation is rebuilt from the stored angles each frame with zero roll, so any
            // rotation applied from outside is overwritten.
            this.tr.rotation = cameraOrientation;

            float dx = 0;
            float dy = 0;
            float dz = 0;

            if (Input.GetKey(KeyCode.W)) {
                dx = 1;
            }
            if (Input.GetKey(KeyCode.S)) {
                dx = -1;
            }
            if (Input.GetKey(KeyCode.D)) {
                dy = 1;
            }
            if (Input.GetKey(KeyCode.A)) {
                dy = -1;
            }
            if (Input.GetKey(KeyCode.E)) {
                dz = 1;
            }
            if (Input.GetKey(KeyCode.Q)) {
                dz = -1;
            }

            dx = dx * moveForwardSpeed * dt;
            dy = dy * moveRightSpeed * dt;
            dz = dz * moveUpSpeed * dt;

            Vector3 movement = Vector3.zero;
            // Movement uses the axes after the new rotation, so forward follows the heading set
            // above.
            movement += transform.forward * dx;
            movement += transform.right * dy;
            movement += transform.up * dz;

            this.tr.localPosition += movement;


            if (dt > 0)
                lastDeltaTime = dt;
        }

        public void Initialize()
        {
            if (initialized) { return; }

            var hasDevice = VRDevice.isPresent;
            var isVr = VRSettings.enabled;
            var hasControl = false;
            
            if (!hasDevice || !isVr) {
                hasControl = true;
            }
            this.enabled = hasControl;
            initialized = true;
        }

    }
}
