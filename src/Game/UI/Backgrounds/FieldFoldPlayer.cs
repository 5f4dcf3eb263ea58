/*
 * Plays the field's fold-open sequence and switches the desk lightmap material to match each
 * stage. Awake shows the foldable field, hides the static one and sets the desk to Blank. Start
 * waits for the scene replacement and a configurable delay, then starts the fold. Starting the
 * fold sets the desk to Half, and after the fold clip's length it sets Full and swaps in the
 * static field.
 */
using UnityEngine;
using System;
using Vexe.Runtime.Types;
using System.Collections;
using Assets.Game.UI.Scenes;

namespace Assets.Game.UI.Backgrounds
{
	[DefineCategory("field", Pattern = @"^field_")]
	class FieldFoldPlayer : BaseBehaviour
	{
		public enum FieldType
		{
			Fold,
			Static
		}

		public FoldableField field_fold;
		public GameObject field_static;
		public RoomBackground room_background;

		/// <summary>
		/// Seconds waited after the scene replacement before the fold starts.
		/// </summary>
		public float delayForOpenField = 1f;

		void Awake()
		{
			Debug.Assert(field_fold != null, "fold field not connected");
			Debug.Assert(field_static != null, "static field not connected");
			Debug.Assert(room_background != null, "room not connected");

			field_fold.gameObject.SetActive(true);
			field_static.gameObject.SetActive(false);

			room_background.SetDeskLightmap(RoomBackground.DeskLightmapType.Blank);
		}

		void Start()
		{
			StartCoroutine(BeginDelayedOpenField(delayForOpenField));
		}

		IEnumerator BeginDelayedOpenField(float delay)
		{
			// do it after scene has loaded. because material of room is changed by scene.
			yield return new WaitForSceneReplace();
			yield return new WaitForSeconds(delay);
			OpenField();
		}

		[Show]
		public void OpenField()
		{
			SetType(FieldType.Fold);
		}

		/// <summary>
		/// Runs once the fold animation has had time to finish; the desk goes to Full before the
		/// static field replaces the foldable one.
		/// </summary>
		IEnumerator BeginChangeType(FieldType t, float delay)
		{
			yield return new WaitForSeconds(delay);
			room_background.SetDeskLightmap(RoomBackground.DeskLightmapType.Full);
			SetType(t);
		}

		public void SetType(FieldType t)
		{
			switch (t)
			{
			case FieldType.Fold:
				SetAsFold();	
				break;
			case FieldType.Static:
				SetAsStatic();
				break;
			default:
				Debug.Assert(false, "do not reach");
				break;
			}
		}

		[Show]
		void SetAsFold()
		{		
			field_fold.gameObject.SetActive(true);
			// Resets the fold animation to its first frame so each run starts from the folded
			// pose.
			field_fold.PlayFoldFirstFrame();

			field_static.gameObject.SetActive(false);

			room_background.SetDeskLightmap(RoomBackground.DeskLightmapType.Half);

			// The wait is taken from the animator controller, which is expected to hold exactly
			// one clip; a 2.5-second fold clip schedules the static swap 2.5 seconds later.
			var animator = field_fold.GetComponent<Animator>();
			var ctrl = animator.runtimeAnimatorController;
			Debug.Assert(ctrl.animationClips.Length == 1);
			AnimationClip foldClip = ctrl.animationClips[0];
			float foldLength = foldClip.length;

			StartCoroutine(BeginChangeType(FieldType.Static, foldLength));
		}

		[Show]
		void SetAsStatic()
		{		
			field_fold.gameObject.SetActive(false);
			field_static.gameObject.SetActive(true);
		}
	}

}
