/*
 * Gives ComponentPool<BaseEffect> its own type, so pools can be fetched as components with
 * GetComponent and GetComponentsInChildren.
 */
using Assets.QuaneRio.Pools;

namespace Assets.Game.Effects
{
    public class EffectPool : ComponentPool<BaseEffect>
    {

    }
}
