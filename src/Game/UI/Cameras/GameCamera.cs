/*
 * Registers one game camera as a static instance and resolves the camera transforms that other
 * code reads. Initialize, called from Awake or by Zenject as IInitializable, runs only once: it
 * sets Instance and finds the child Camera. OnDestroy clears Instance. MainTransform falls back to
 * Camera.main when no instance is registered.
 */
using Zenject;
using UnityEngine;
using UnityEngine.EventSystems;
using Vexe.Runtime.Extensions;
using Assets.QuaneRio.Utils;

namespace Assets.Game.UI.Cameras
{
	/// <summary>
	/// The game's main camera
	/// </summary>
	public class GameCamera : MonoBehaviour, IInitializable
	{
		public static GameCamera Instance { get; private set; }

		public static Transform MainTransform
		{
			get
			{
				if (GameCamera.Instance != null)
				{
					return Instance.transform;
				}
				else
				{
					var cam = Camera.main;
					return cam.transform;
				}
			}
		}

		/// <summary>
		/// Only in the editor is the registered camera's own transform returned. In a build, and
		/// whenever there is no instance, Camera.main's transform is used.
		/// </summary>
		public static Transform RotationTransform
		{
			get
			{
				if (Instance == null)
				{
					return Camera.main.transform;
				}
				else if (Application.isEditor) // for development
				{
					return Instance.transform;
				}
				else
				{
					return Camera.main.transform;
				}
			}
		}

		/// <summary>
		/// The cam.
		/// </summary>
		public Camera cam;

		private bool initialized;

		void Awake()
		{
			Initialize();
		}

		void OnDestroy()
		{
			Instance = null;
		}

		/// <summary>
		/// Position is copied in world space, but rotation and scale are copied as local values.
		/// </summary>
		public void SynchronizeWith(Transform tr)
		{
			base.transform.position = tr.position;
			base.transform.localRotation = tr.localRotation;
			base.transform.localScale = tr.localScale;
		}

		#region IInitializable implementation

		public void Initialize()
		{
			// Awake and Zenject can both call Initialize; the flag keeps the second call from
			// tripping the assert.
			if (initialized)
			{
				return;
			}
			initialized = true;
			Debug.Assert(GameCamera.Instance == null, "already game camera exists");
			GameCamera.Instance = this;
			cam = GetComponentInChildren<Camera>();
		}

		#endregion
	}
}
