/*
 * Sets its GameObject active or inactive on Awake from the serialized flag.
 */
using UnityEngine;

namespace Assets.Game.Misc
{
    public class ActiveFlagSetter : MonoBehaviour
    {
        public bool flag;

        void Awake()
        {
            gameObject.SetActive(this.flag);
        }
    }
}
