/*
 * Keeps a Button's Animator from staying in its highlighted state once the pointer has left it.
 * Every 0.1 s while enabled, it checks layer 0. If the highlighted state is current and a UI
 * raycast does not hit this exact GameObject, it cross-fades to the normal state. Button
 * navigation is turned off in Awake.
 */
using UnityEngine;
using System.Collections;
using Assets.QuaneRio.Utils;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.QuaneRio.UI
{
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(Button))]
    class SetAnimNormalAfterClickComplete : Vexe.Runtime.Types.BaseBehaviour
    {
        public string highlightedStateName = "Highlighted";
        public string normalTriggerName = "Normal";
        public string normalStateName = "Normal";
        public float crossFadeDuration = 0.05f;

        Animator anim;
        UIRaycast raycast;
        Button button;
        Coroutine coroutine;

        void Awake()
        {
            anim = GetComponent<Animator>();
            button = GetComponent<Button>();

            var nav = button.navigation;
            // With navigation off, keyboard or gamepad selection does not move to this button.
            nav.mode = Navigation.Mode.None;
            button.navigation = nav;
        }

        void Start()
        {
            raycast = new UIRaycast();
        }

        void OnEnable()
        {
            coroutine = StartCoroutine(BeginCheck());
        }

        void OnDisable()
        {
            // Stops the loop started in OnEnable, so re-enabling starts a fresh one.
            StopCoroutine(coroutine);
        }

        IEnumerator BeginCheck()
        {
            while (true)
            {
                // Waits in 0.1 s steps until the Animator reference exists before starting the
                // checks.
                if (anim != null) break;
                yield return new WaitForSeconds(0.1f);
            }

            while (true)
            {
                CheckAnimState();
                yield return new WaitForSeconds(0.1f);
            }
        }

        void CheckAnimState()
        {
            // Returns early when the Animator has no controller, so no raycast is done in that case.
            if (anim.runtimeAnimatorController == null) return;
            if (!anim.GetCurrentAnimatorStateInfo(0).IsName(highlightedStateName))
                return;

            bool contains = false;
            raycast.RefreshLookData();
            List<RaycastResult> results = raycast.Raycast();
            for (int i = 0; i < results.Count; i++)
            {
                // Only a hit on this object itself counts; a hit on a child does not keep the
                // highlight.
                if (results[i].gameObject == gameObject)
                {
                    contains = true;
                    break;
                }
            }

            if (!contains) SetAsNormal();
        }

        void SetAsNormal()
        {
            anim.CrossFade(normalStateName, crossFadeDuration);
        }
    }
}
