/*
 * Base class for the heading scripts: subclasses turn toward the camera in Start, and in Tick mode
 * a coroutine started in OnEnable also calls LookCamera every frame until the component is
 * disabled.
 */
using System.Collections;
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;
using UnityEngine;
namespace Assets.Game.Util {
  public enum HeadingTriggerType {
    Tick,
    StartOnce
  }
  public abstract class AbstractHeading : BaseBehaviour {
    public HeadingTriggerType triggerType;
    private Coroutine lookCoroutine;

    protected abstract void Start();

    [Show]
    protected abstract void LookCamera();

    void OnEnable() {
      if (triggerType == HeadingTriggerType.Tick) {
        lookCoroutine = StartCoroutine(BeginLook());
      }
    }

    void OnDisable() {
      // The null check is needed because StartOnce mode never starts the coroutine.
      if (lookCoroutine != null) {
        StopCoroutine(lookCoroutine);
        lookCoroutine = null;
      }
    }
    IEnumerator BeginLook() {
      while (true) {
        LookCamera();
        yield return null;
      }
    }
  }
}
