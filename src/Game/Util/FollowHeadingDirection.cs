/*
 * Keeps a panel within a cone in front of the main camera on a circle around it. Start records the
 * panel's height and its 2D distance from the camera. OnEnable starts a coroutine that waits until
 * both transforms are known and then calls Tick every frame. When the panel drifts more than
 * halfAllowedAngleDegree from the camera's forward direction, Tick moves it onto that edge of the
 * cone, clamps the angle, and places it at the recorded distance and height.
 */
using System.Collections;
using Assets.QuaneRio.FixedPoint;
using Assets.QuaneRio.MathLib;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Game.Util {
  class FollowHeadingDirection : MonoBehaviour {
    [SerializeField]
    Transform tr;
    Transform camTr;
    Vector3 initialPos;
    float distance2D;
    public int halfAllowedAngleDegree = 10;
    public int halfMaximumAngleDegree = 80;
    Coroutine tickCoroutine;
    void Start() {
      if (tr == null) { 
        tr = GetComponent<Transform>(); 
      }
      camTr = Camera.main.transform;

      initialPos = tr.position;
      // The radius the panel keeps from the camera, measured in the 2D plane produced by
      // VectorUtil from the start positions.
      distance2D = (
        VectorUtil.ConvertVec3ToVec2(camTr.position) -
        VectorUtil.ConvertVec3ToVec2(initialPos)
        ).magnitude;
    }
    Vector2 GetCameraForward2D() {
      var camForward2D = VectorUtil.ConvertVec3ToVec2(camTr.forward);
      // A camera looking straight up or down projects to a zero vector, which cannot be
      // normalized, so Vector2.up is used instead.
      if (camForward2D == Vector2.zero) {
        return Vector2.up;
      } else {
        camForward2D.Normalize();
        return camForward2D;
      }
    }
    Vector2 GetPanelDirection2D() {
      var panelPos2D = VectorUtil.ConvertVec3ToVec2(tr.position);
      var camPos2D = VectorUtil.ConvertVec3ToVec2(camTr.position);
      var direction = panelPos2D - camPos2D;
      direction.Normalize();
      return direction;
    }
    Angle GetCameraForwardAngle() {
      var forward2D = GetCameraForward2D();
      var angle = Angle.Atan2(Fixed32.Create(forward2D.y), Fixed32.Create(forward2D.x));
      return angle;
    }
    Angle GetPanelAngle() {
      var direction = GetPanelDirection2D();
      var angle = Angle.Atan2(Fixed32.Create(direction.y), Fixed32.Create(direction.x));
      return angle;
    }
    void OnEnable() {
      tickCoroutine = StartCoroutine(BeginUpdate());
    }
    void OnDisable() {
      StopCoroutine(tickCoroutine);
    }
    IEnumerator BeginUpdate() {      
      // OnEnable runs before Start, so the camera transform can still be null at first; ticking
      // waits until it is set.
      while(!CheckTickCoroutineCondition()) {
        yield return null;
      }
      while (true) {
        Tick();
        yield return null;
      }
    }
    bool CheckTickCoroutineCondition() {
      if (tr == null) { return false; }
      if (camTr == null) { return false; }
      return true;
    }
    void Tick() {
      var currDirection = GetPanelDirection2D();
      var forward = GetCameraForward2D();
      var angleBetween = Mathf.Abs(Vector2.Angle(forward, currDirection));

      // With the default of 10, a panel up to 10 degrees off the camera's forward direction is
      // left where it is.
      if (angleBetween <= halfAllowedAngleDegree) { return; }

      Angle angleSign = Angle.Angle0;
      // Converts the allowed half angle to an Angle offset: with the default of 10 this is 90
      // degrees / 90 * 10, i.e. 10 degrees, and the sign of the cross product's y decides whether
      // it is subtracted or added.
      Angle toAdd = Angle.Angle90 / 90 * halfAllowedAngleDegree;
      var forward3D = VectorUtil.ConvertVec2ToVec3(forward);      
      var direction3D = VectorUtil.ConvertVec2ToVec3(currDirection);
      var direction = Vector3.Cross(forward3D, direction3D).y >= 0 ? true : false;
      if (direction) {
        angleSign -= toAdd;
      } else {
        angleSign += toAdd;
      }      
      var angle = GetCameraForwardAngle() + angleSign;
      angle = TruncateAngle(angle);
      SetPanelPosition(angle);
    }
    void SetPanelPosition(Angle angle) {
      Vector3 camWorldPos = camTr.position;
      // The panel is placed around the camera's x and z at distance2D along the angle, and keeps
      // the height it had at Start.
      var worldPos = new Vector3(camWorldPos.x, initialPos.y, camWorldPos.z);
      var cos = Angle.Cos(angle);
      var sin = Angle.Sin(angle);
      worldPos.x += (float)cos * distance2D;
      worldPos.z += (float)sin * distance2D;
      tr.position = worldPos;
    }
    /// <summary>
    /// Keeps the angle within 90 ± halfMaximumAngleDegree (10 to 170 degrees with the default of
    /// 80); outside that range, it returns whichever bound Vector2.Angle finds closer.
    /// </summary>
    Angle TruncateAngle(Angle angle) {
      var baseDirection = Vector3.forward;
      float maxRotRad = (90 + halfMaximumAngleDegree) * Mathf.Deg2Rad;
      float minRotRad = (90 - halfMaximumAngleDegree) * Mathf.Deg2Rad;
      var maxDirection = new Vector3(Mathf.Cos(maxRotRad), 0, Mathf.Sin(maxRotRad));
      var minDirection = new Vector3(Mathf.Cos(minRotRad), 0, Mathf.Sin(minRotRad));
      var angleDirection = new Vector3((float)Angle.Cos(angle), 0, (float)Angle.Sin(angle));
      
      if (angleDirection.IsBetween(maxDirection, minDirection)) {
        return angle;
      } else {
        var plusAngle = Angle.Angle90 + Angle.Angle90 / 90 * halfMaximumAngleDegree;
        var minimusAngle = Angle.Angle90 - Angle.Angle90 / 90 * halfMaximumAngleDegree;
        var plusH = Mathf.Abs(Vector2.Angle(angleDirection, maxDirection));
        var minimusH = Mathf.Abs(Vector2.Angle(angleDirection, minDirection));
        return plusH < minimusH ? plusAngle : minimusAngle;
      }          
    }
  }
}
