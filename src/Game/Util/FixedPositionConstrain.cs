/*
 * On every LateUpdate, pins the transform to a fixed world position with unit local scale and
 * identity local rotation, after other Update calls have run.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Game.Util {
  class FixedPositionConstrain : MonoBehaviour {
    public Vector3 fixedWorldPosition;

    Transform tr;
    void Awake() {
      tr = GetComponent<Transform>();
    }
    void LateUpdate() {
      tr.position = fixedWorldPosition;
      tr.localScale = Vector3.one;
      tr.localRotation = Quaternion.identity;
    }
  }
}
