/*
 * Defines colour-effect settings for actor blinks and hovers, and binds one instance of each
 * concrete settings class from fields set in the inspector. Every setting supplies a colour, a
 * Duration, and GetValue(t), which maps progress to an intensity. Blink settings sample an
 * AnimationCurve stretched to the time of its last key. Hover settings return a constant intensity
 * over one frame at 60 frames per second. The empty subclasses let each effect be injected by its
 * own type while sharing the behaviour above.
 */
using System;
using UnityEngine;
using Zenject;

namespace Assets.Game.Installers.Combat
{
  /// <summary>
  /// Base for effect settings. Callers read colour, Duration and GetValue(t) without knowing
  /// whether the effect is driven by a curve or is constant.
  /// </summary>
  public abstract class AbstractColorSettings
  {
    public Color color = Color.red;

    public abstract float GetValue(float t);


    public abstract float Duration { get; }
    
  }

  [Serializable]
  public class ActorBlinkSettings : AbstractColorSettings
  {
    public override float Duration 
    {
      get { return duration; }
    }

    public float duration = 0.1f;
    
    public AnimationCurve curve;

    /// <summary>
    /// t is treated as progress from 0 to 1 and scaled to the curve's own time span. For example,
    /// with the last key at 2.0 and t = 0.25, the curve is evaluated at 0.5.
    /// </summary>
    public override float GetValue(float t)
    {
      // The curve must hold at least one key, because the time of its last key is read.
      float last = curve[curve.length -1].time;
      float ratio = last * t;

      float value = curve.Evaluate(ratio);
      
      return value;
    }
  }
  
  // 안흔들림
  [Serializable]
  public class ActorHoverSettings : AbstractColorSettings
  {
    public override float Duration
    {
      get
      {
        return DeltaTime;
      }
    }
    
    /// <summary>
    /// One frame at 60 frames per second, about 0.0167 seconds. Duration returns this fixed value
    /// regardless of any field.
    /// </summary>
    const float DeltaTime = 1.0f / 60;
    
    public float intensity = 1.0f;
    
    /// <summary>
    /// The t argument is ignored, so the inspector's intensity applies for the whole duration.
    /// </summary>
    public override float GetValue(float t)
    {
      return intensity;
    }
  }


  [Serializable]
  public class RageBlinkSettings : ActorBlinkSettings
  { }

  [Serializable]
  public class HealBlinkSettings : ActorBlinkSettings
  { }

  [Serializable]
  public class PlayerTowerHitBlinkSettings : ActorBlinkSettings
  { }

  [Serializable]
  public class OpponentTowerHitBlinkSettings : ActorBlinkSettings
  { }

  [Serializable]
  public class PickHoverSettings : ActorHoverSettings
  { }

  [Serializable]
  public class LightningHoverSettings : ActorHoverSettings
  { }

  [Serializable]
  public class FireballHoverSettings : ActorHoverSettings
  { }
  
  [Serializable]
  public class RageHoverSettings : ActorHoverSettings
  { }

  [Serializable]
  public class HealHoverSettings : ActorHoverSettings
  { }

  internal class CombatEffectInstaller : MonoInstaller
  {
    public RageBlinkSettings rageBlinkSettings;
    public HealBlinkSettings healBlinkSettings;
    public PickHoverSettings pickHoverSettings;
    public LightningHoverSettings lightningHoverSettings;
    public FireballHoverSettings fireballHoverSettings;
    public RageHoverSettings rageHoverSettings;
    public HealHoverSettings healHoverSettings;
    public PlayerTowerHitBlinkSettings playerTowerHitBlinkSettings;
    public OpponentTowerHitBlinkSettings opponentTowerHitBlinkSettings;


    /// <summary>
    /// Each type resolves to the exact object set in the inspector. Every consumer of a type
    /// therefore shares one object, and a change to its fields at runtime is seen by all of them.
    /// </summary>
    public override void InstallBindings()
    {
      Container.Bind<RageBlinkSettings>().FromInstance(rageBlinkSettings);
      Container.Bind<HealBlinkSettings>().FromInstance(healBlinkSettings);

      Container.Bind<PickHoverSettings>().FromInstance(pickHoverSettings);
      Container.Bind<LightningHoverSettings>().FromInstance(lightningHoverSettings);
      Container.Bind<FireballHoverSettings>().FromInstance(fireballHoverSettings);

      Container.Bind<RageHoverSettings>().FromInstance(rageHoverSettings);
      Container.Bind<HealHoverSettings>().FromInstance(healHoverSettings);

      Container.Bind<PlayerTowerHitBlinkSettings>().FromInstance(playerTowerHitBlinkSettings);
      Container.Bind<OpponentTowerHitBlinkSettings>().FromInstance(opponentTowerHitBlinkSettings);
    }
  }
}
