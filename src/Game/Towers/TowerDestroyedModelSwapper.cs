/*
 * Switches a tower from its intact model to its destroyed model. Awake hides the destroyed model
 * and caches its Animator. Swap then hides the intact model, shows the destroyed one and restarts
 * its Destroyed animation from the start of layer 0.
 */
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.Towers
{
    class TowerDestroyedModelSwapper : BaseBehaviour
    {
        [SerializeField]
        GameObject model_normal;

        [SerializeField]
        GameObject model_destroyed;

        Animator anim_destroyed;

        void Awake()
        {
            Debug.Assert(model_normal != null, "cannot find normal model");
            Debug.Assert(model_destroyed != null, "cannot find destroyed model");

            model_destroyed.gameObject.SetActive(false);
            anim_destroyed = model_destroyed.GetComponent<Animator>();
        }

        void Start()
        {
        }

        [Show]
        public void Swap()
        {
            model_normal.gameObject.SetActive(false);

            model_destroyed.gameObject.SetActive(true);
            anim_destroyed.Play("Destroyed", 0, 0f);
        }
    }
}
