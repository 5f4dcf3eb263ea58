/*
 * Runs a fixed pair of button rules, Daydream back-to-quit and home-to-menu, each in its own
 * per-frame coroutine while this component is enabled. OnDisable stops every coroutine and drops
 * the array.
 */
using UnityEngine;
using System.Collections;
using InControl;
using Zenject;
using Vexe.Runtime.Types;
using Assets.QuaneRio.Utils;

namespace Assets.QuaneRio.UI.Devices
{
	class DevicePredefinedButton : MonoBehaviour	
	{
		IButtonRule[] rules = new IButtonRule[]
		{
			new DaydreamCloseButtonRule(),
			new HomeButtonRule(),
		};

		Coroutine[] tickCoroutines;

		void OnEnable()
		{
			tickCoroutines = new Coroutine[rules.Length];
            for (int i = 0; i < rules.Length; i++)
            {
                tickCoroutines[i] = StartCoroutine(BeginRuleTick(rules[i]));
            }
		}

        void OnDisable()
        {
            foreach (var coroutine in tickCoroutines)
            {
                StopCoroutine(coroutine);
            }

            tickCoroutines = null;
        }

        IEnumerator BeginRuleTick(IButtonRule rule)
        {
            // Skips the frame in which the component was enabled, so the first Tick runs on the
            // next frame.
            yield return null; // wait for once

            while (true)
            {
                rule.Tick();
                yield return null;
            }
        }
	}
}
