using System;
using System.Collections.Generic;
using Assets.Game.UI.Scenes;
using UnityEngine;
using Zenject;

namespace Assets.Game.UI.Cameras
{
	/// <summary>
	/// Sub camera, 서브 카메라. 씬의 연출을 위해서 Main 카메라 대신 움직이는 카메라입니다. <br/>
	/// 컷씬을 연출시킬 때, 메인 카메라가 있으면 Active 가 꺼지도록 세팅되어 있습니다.
	/// </summary>
	public class SubCamera : MonoBehaviour
	{
		/// <summary>
		/// Static registry of every live sub camera; Awake adds to it and OnDestroy removes from
		/// it.
		/// </summary>
		private static List<SubCamera> cams = new List<SubCamera>();
		public static bool Exists
		{
			get { return cams.Count > 0; }
		}

		/// <summary>
		/// 동일한 서브 카메라가 여러개 생성될 수 있기 떄문에, 그 중 우선순위를 부여합니다.
		/// </summary>
		[SerializeField]
		private int priority;

		public static SubCamera GetFirst()
		{
			if (cams.Count == 0)
			{
				return null;
			}
			if (cams.Count == 1)
			{
				return cams[0];
			}

			// The lowest priority value wins; on a tie, the first one registered is kept.
			int min = int.MaxValue;
			SubCamera found = null;
			foreach (var cam in cams)
			{
				if (cam.priority < min)
				{
					min = cam.priority;
					found = cam;
				}
			}
			return found;
		}

		void Awake()
		{
			Debug.Assert(!cams.Contains(this));
			cams.Add(this);

			// Disabled right away when a main camera exists, but it stays registered in the list.
			if (Camera.main != null)
			{
				this.gameObject.SetActive(false);
			}
		}

		void OnDestroy()
		{
			Debug.Assert(cams.Contains(this));
			cams.Remove(this);
		}
	}
}
