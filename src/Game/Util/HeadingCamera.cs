/*
 * Points the object toward GameCamera.Instance, falling back to Camera.main, while keeping its
 * forward axis on the +z side.
 */
using Assets.Game.UI.Cameras;
using UnityEngine;

namespace Assets.Game.Util {
  public class HeadingCamera : AbstractHeading {
    [SerializeField]
    private Transform camTr;
    protected override void Start() {
      camTr = FindCameraTransform();
      LookCamera();      
    }
    private Transform FindCameraTransform() {
      var gamecam = GameCamera.Instance;
      Transform t = null;
      if (gamecam != null) {
        t = gamecam.transform;
      } else {
        t = Camera.main.transform;
      }
      return t;
    }
    protected override void LookCamera() {
      if (camTr == null) {
        camTr = FindCameraTransform();
      }

      var camPos = camTr.position;
      var currPos = this.transform.position;
      var dir = camPos - currPos;
      var point = Vector3.zero;
      // If the camera is behind on z, the object looks at the point mirrored through itself, so
      // its forward becomes -dir, which has a positive z component.
      if (Vector3.Dot(dir, Vector3.forward) >= 0) {
        point = camPos;
      } else {
        point = currPos - dir;
      }      
      this.transform.LookAt(point);
    }
  }
}
