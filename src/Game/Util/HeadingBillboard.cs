/*
 * Turns the object around the vertical axis so that its forward points away from the main camera,
 * either snapping at once or turning gradually. The camera is taken from the inspector or from
 * Camera.main. It is looked up again if missing. Start turns the object once, and the base class
 * repeats this each frame in Tick mode.
 */
using Assets.Game.UI.Cameras;
using Debug = UnityEngine.Debug;
using UnityEngine;
using Vexe.Runtime.Extensions;

namespace Assets.Game.Util {
  //
  // 한 방향을 계속해서 바라보고 있는 HeadingBillboard 스크립트.
  //

  class HeadingBillboard : AbstractHeading {
    [SerializeField]
    private Transform camTr;
    private Quaternion targetRot;

    [SerializeField]
    private bool rotatable;
    [SerializeField]
    private float rotationSpeed = 1.0f;

    private Transform FindCamTransform() {
      return Camera.main.transform;
    }
    void Awake() {
      if (camTr == null) {
        camTr = FindCamTransform();        
      }
      Debug.Assert(camTr != null, "cannot find main camera");
    }
    protected override void Start() {
      LookCamera();
    }

    public float RoatitonSpeed {
      get {
        return rotationSpeed;
      }
      set {
        rotationSpeed = value;
      }
    }
    public bool Rotatable {
      get {
        return rotatable;
      }
      set {
        rotatable = value;
      }
    }
    protected override void LookCamera() {
      if (camTr == null) {
        camTr = FindCamTransform();
      }
      var camPos = camTr.position;
      var currPos = transform.position;
      var direction = camPos - currPos;
      // Zeroing y limits the rotation to yaw; when the camera is directly above or below, the
      // flattened direction is zero and the rotation is left unchanged.
      direction.y = 0;
      //-- Check Zero
      if (direction == Vector3.zero) {
        return;
      }
      targetRot = Quaternion.LookRotation(-direction);
      if (rotatable) {
        if (targetRot != transform.rotation) {
          // Each frame covers a rotationSpeed * deltaTime fraction of the remaining gap, so at
          // speed 1 and 60 fps about one sixtieth of it per frame.
          transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, rotationSpeed * Time.deltaTime);
        }
      } else {
        transform.rotation = targetRot;
      }
    }
  }
}
