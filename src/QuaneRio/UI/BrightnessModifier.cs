/*
 * On Awake this records the current color of each target Graphic, and each time Brightness is set
 * it rewrites their RGB as that recorded color times the new value, leaving alpha untouched.
 * Targets are the serialized array or, when that is empty, every child Graphic, including inactive
 * ones.
 */
using System.Collections.Generic;
using UnityEngine;
using Vexe.Runtime.Types;
using UnityEngine.UI;
using Zenject;

namespace Assets.QuaneRio.UI
{
	public class BrightnessModifier : BaseBehaviour
	{
		[SerializeField]
		UnityEngine.UI.Graphic[] _graphics;
		[SerializeField, fSlider(0, 1f)]
		float _brightness = 1f;

		Dictionary<UnityEngine.UI.Graphic, Color> colorTable = new Dictionary<UnityEngine.UI.Graphic, Color>();

		#region properties

		public float Brightness {
			get {
				return _brightness;
			}
			set {
				_brightness = value;
				UpdateBrighnessManually();
			}
		}

		UnityEngine.UI.Graphic[] Graphics {
			get {
				if (_graphics == null || _graphics.Length == 0) {
					_graphics = GetComponentsInChildren<UnityEngine.UI.Graphic>(true);
				}

				return _graphics;
			}
		}

		#endregion

		#region getters

		Color GetOriginalColor(UnityEngine.UI.Graphic g)
		{
			Color c;
			if (colorTable.TryGetValue(g, out c)) {
				return c;
			}

			// A Graphic with no recorded color, such as one added after Awake, is scaled from
			// white.
			return Color.white;
		}

		Color GetBrightnessColor(UnityEngine.UI.Graphic g, float brightness)
		{
			var color = GetOriginalColor(g);
			// Scaling always starts from the recorded color, so repeated sets do not compound: for
			// red 0.8, brightness 0.5 gives 0.4, and setting 1 afterwards restores 0.8.
			color.r *= brightness;
			color.g *= brightness;
			color.b *= brightness;
			return color;
		}

		#endregion

		#region unity events

		void Initialize()
		{
			foreach (var g in Graphics) {
				colorTable[g] = g.color;
			}
		}

		void Awake()
		{
			Initialize();
		}

		#endregion

		#region update

		[Show]
		void UpdateBrighnessManually()
		{
			foreach (var g in Graphics) {
				var color = GetBrightnessColor(g, Brightness);
				g.color = color;
			}
		}

		#endregion
	}
}
