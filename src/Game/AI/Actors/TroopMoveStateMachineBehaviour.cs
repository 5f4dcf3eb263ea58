/*
 * Plays a looping movement sound for a troop while an animator state that uses this behaviour is
 * active. Entering the state raises a counter and, if the troop's audio type loops while moving
 * and has a move clip, spawns one loop sound parented to the actor. Leaving the state lowers the
 * counter, and once it is no longer positive the sound is stopped and dropped. The actor and clip
 * are looked up on first use and cached in fields for the life of the behaviour instance.
 */
using UnityEngine;
using Assets.Game.Core;

namespace Assets.Game.AI.Actors
{
	using Game.Entities;
	using Game.Sounds;

	public class TroopMoveStateMachineBehaviour : StateMachineBehaviour
	{
		Actor _actor			= null;
		AudioClip _moveClip		= null;

		// SFX
		int playcount			= 0;
		SpawnableSoundEffect sfx= null;
		
		/*
		For Actor
		*/
		// Actor를 찾음
		Actor FindActor(Animator anim)
		{
			Actor actor = null;
			if(actor == null)
			{
				actor = anim.GetComponent<Actor>();
			}
			
			if(actor == null)
			{
				// Falls back to an Actor on a parent when the animator's own object has none.
				actor = anim.GetComponentInParent<Actor>();
			}
			return actor;
		}

		// Actor 반환
		Actor GetActor(Animator anim)
		{
			if(_actor == null)
			{
				_actor = FindActor(anim);
			}
			
			return _actor;
		}
		
		// Actor TroopAudioType에 따른 클립 반환
		AudioClip GetMoveClip(Actor actor)
		{
			// The clip is cached only once a lookup returns non-null, so a null clip is looked up
			// again on each state entry.
			if(_moveClip == null)
			{
				var type = actor.TroopEntryWrapper.audio;
				_moveClip = AudioClipRegistry.Instance.Troops.Clips(type).move;
			}
			
			return _moveClip;
		}
		
		
		
		
		private void PlayMoveSfx(Animator animator)
		{
			Actor actor = GetActor(animator);
			AudioClip clip = GetMoveClip(actor);
			if(clip == null) return;
			if(!actor.TroopEntryWrapper.audio.IsMovingLoop()) return;
			
			// Only one loop sound exists at a time, so entering again while it plays does not
			// stack a second copy.
			if (sfx == null)
			{
				Vector3 position = actor.transform.position;
				
				// 생성
				var soundEffect = SFXServiceLocator.GetService().Play_CombatLoopSfx(clip, position);
				sfx = soundEffect as SpawnableSoundEffect;
				if (sfx != null) 
				{
					// Parenting at local zero keeps the sound on the actor as it moves.
					sfx.transform.SetParent(actor.transform);
					sfx.transform.localPosition = Vector3.zero;
				}
			}
		}
		
		private void StopMoveSfx(Animator animator)
		{
			// With nested or overlapping entries the counter stays above zero, so the sound keeps
			// playing until the last exit.
			if (playcount > 0) return;
			
			if (sfx != null)
			{
				sfx.Stop();
				sfx = null;
			}
		}
		
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			++playcount;
			PlayMoveSfx(animator);
		}
		
		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			--playcount;
			StopMoveSfx(animator);
		}
		
		// OnStateMove is called right after Animator.OnAnimatorMove()
		public override void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}
}
