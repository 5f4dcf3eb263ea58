using UnityEngine;
using Assets.QuaneRio;
using System.Collections.Generic;
using System.Collections;
using Assets.Game.UI.Scenes;
using Assets.Game.Sounds;

namespace Assets.Game.UI.Backgrounds
{
	/// <summary>
	/// MenuScene's background animation controller.
	/// 정적인 배경에 생동감을 주기 위해서, 배경에 필요한 기능성과 애니메이션을 제어합니다. <br/>
	/// MenuScene 이 시작될 때, 게임의 첫 컷씬을 연출합니다. 배경이 어두웠다가, 전구가 켜지고, 컴퓨터, TV, 책상에 은은하게 조명이 들어옵니다. <br/>
	/// 발광을 제어하기 위해서, 배경은 다이나믹 라이트 대신 발광을 사용합니다. 이는 Unity 5.1 기준으로 블룸(Bloom) 효과가 설치되지 않았기에 1 이상의 Intensity 가 필요합니다. <br/>
	/// </summary>
	class MenuSceneBackground : MonoBehaviour
	{
		/// <summary>
		/// When false, Start removes the animator and sets every element straight to its finished
		/// intensity.
		/// </summary>
		public static bool UseIntroAnim = true;

		public static MenuSceneBackground Instance { get; private set; }

		public GameObject bg_bulb;
		public GameObject bg_desk;
		public GameObject bg_ground;
		public GameObject bg_tv;
		public GameObject bg_computer;

		public Animator Animator
		{
			get { return this.animator; }
		}

		private Animator animator;
		private Dictionary<MenuSceneBackgroundElementType, IntensityModifier> intensityTable;

		[Header("41. 오프닝 - 라이트 켜짐")]
		[AssetName("41_LightOn.wav")]
		public AudioClip lightOnClip;

		private void ConnectComponents()
		{
			if (this.animator == null)
			{
				this.animator = GetComponent<Animator>();
			}
		}

		void Awake()
		{
			// Only one instance may exist at a time; OnDestroy clears the slot.
			Debug.Assert(Instance == null);
			Instance = this;

			ConnectComponents();

			var comparer = ObralinUtils.EnumComparer<MenuSceneBackgroundElementType>.Instance;
			intensityTable = new Dictionary<MenuSceneBackgroundElementType, IntensityModifier>(comparer);
			// Every element type must be added here, because lookups index the table directly and
			// throw for a missing key.
			intensityTable.Add(MenuSceneBackgroundElementType.Blub,
			                   IntensityModifier.FromGameObject(bg_bulb));
			intensityTable.Add(MenuSceneBackgroundElementType.Desk,
			                   IntensityModifier.FromGameObject(bg_desk));
			intensityTable.Add(MenuSceneBackgroundElementType.Ground,
			                   IntensityModifier.FromGameObject(bg_ground));
			intensityTable.Add(MenuSceneBackgroundElementType.Tv,
			                   IntensityModifier.FromGameObject(bg_tv));
			intensityTable.Add(MenuSceneBackgroundElementType.Computer,
			                   IntensityModifier.FromGameObject(bg_computer));
		}

		void Start()
		{
			// do not play animation
			if (!UseIntroAnim)
			{
				DestroyAnimator();
				SetAsIntroFinish();
			}

			// The coroutine runs even after the animator is removed, and finds and enables any
			// animator in the children once the scene replace is done.
			StartCoroutine(BeginWaitUntilLoadMenu());
		}

		IEnumerator BeginWaitUntilLoadMenu()
		{
			yield return new WaitForSceneReplace();
			// Includes inactive children, so an animator on a hidden child is found and enabled
			// too.
			animator = GetComponentInChildren<Animator>(true);
			if (animator != null)
			{
				animator.enabled = true;
			}
		}

		void OnDestroy()
		{
			Debug.Assert(Instance == this);
			Instance = null;
		}

		public float GetDefaultIntensity(MenuSceneBackgroundElementType elem)
		{
			return intensityTable[elem].DefaultIntensity;
		}

		/// <summary>
		/// Sets the A element's intensity.
		/// </summary>
		/// <param name="elem"> A.</param>
		/// <param name="val">Value.</param>
		public void SetIntensity(MenuSceneBackgroundElementType elem, float val)
		{
			intensityTable[elem].Set(val);
		}

		/// <summary>
		/// Sets the intensity ratio.
		/// </summary>
		/// <param name="elem">Element.</param>
		/// <param name="ratio">Ratio.</param>
		public void SetIntensityRatio(MenuSceneBackgroundElementType elem, float ratio)
		{
			intensityTable[elem].SetRatio(ratio);
		}

		private void SetAsIntroFinish()
		{
			// Resets every element to its default intensity, which is the state after the intro.
			foreach (var kv in intensityTable)
			{
				kv.Value.Reset();
			}
		}

		private void PlayLightOnClip()
		{
			var obj = bg_bulb;
			SFXServiceLocator.GetService().PlayUI(lightOnClip, obj.transform.position);
		}

		/// <summary>
		/// Skip next run.
		/// </summary>
		public void Skip()
		{
			// Connects components first, because this may run before Awake has cached the
			// animator.
			ConnectComponents();
			DestroyAnimator();
			SetAsIntroFinish();
		}

		private void DestroyAnimator()
		{
			if (animator != null)
			{
				animator.enabled = false;
				// Disabled before destroying, so it does not update again before the destroy takes
				// effect at the end of the frame.
				Destroy(animator);
				animator = null;
			}
		}
	}
}
