/*
 * Applies the flag by activating or deactivating the whole GameObject.
 */
using UnityEngine;

namespace Assets.QuaneRio.Utils
{
    public class GameObjectEnableFlagSetter : AbstractEnableFlagSetter
    {
        protected override void SetFlag(bool flag)
        {
            gameObject.SetActive(flag);
        }
    }
}
