/*
 * Saves the database through DatabaseManager when this object is destroyed, unless saveWhenDestroy
 * is cleared in the inspector.
 */
using Assets.QuaneRio.Storages;
using UnityEngine;

namespace Assets.Game.Util{
  class GameDatabaseSaver : MonoBehaviour {
    [SerializeField]
    bool saveWhenDestroy = true;
    void Start() {      
    }
    void OnDestroy() {      
      if (saveWhenDestroy) {
        DatabaseManager.Instance.Save();
      }
    }
  }
}
