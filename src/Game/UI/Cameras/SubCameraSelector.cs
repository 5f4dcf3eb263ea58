using UnityEngine;

namespace Assets.Game.UI.Cameras
{
	/// <summary>
	/// The sub camera choosing debug script. <br/>
	/// 서브 카메라 중에서 어떤 것을 메인카메라로 대표해서 선택할 것인지 디버그에서 쉽게 보여주는 스크립트입니다. <br/>
	/// 실제 개임 내부에서는 의미가 없습니다. <br/>
	/// </summary>
	class SubCameraSelector : MonoBehaviour
	{
		[SerializeField]
		private GameObject subCameraPrefab;
		void Start()
		{
			var cam = GameCamera.Instance;
			if (cam != null)
			{
				// Copies the prefab asset's transform, not a spawned copy, onto the game camera.
				cam.SynchronizeWith(subCameraPrefab.transform);
			}
		}
	}
}
