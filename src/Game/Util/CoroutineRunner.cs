/*
 * Publishes the component as a static Instance on Awake and clears it again when destroyed.
 */
using UnityEngine;

namespace Assets.Game.Util {
  class CoroutineRunner : MonoBehaviour {
    public static CoroutineRunner Instance { 
      get; private set; 
    }    
    void Awake() {
      Instance = this;
    }
    void OnDestroy() {
      Instance = null;
    }
  }
}
