/*
 * Exposes the injected UI effect pool as a static Instance, set once on injection and cleared when
 * the object is destroyed.
 */
namespace Assets.Game.Effects
{

  using Zenject;

  using Object = UnityEngine.Object;
  using Debug = UnityEngine.Debug;

  public class UIEffectPool : BaseEffectPool
  {
    public static UIEffectPool Instance { get; private set; }

    [Inject]
    public void Construct(EffectPoolGroup poolgroup)
    {
      Debug.Assert(Instance == null);
      Instance = this;
    }

    private void OnDestroy()
    {
      Debug.Assert(Instance == this);
      Instance = null;
    }
  }
}
