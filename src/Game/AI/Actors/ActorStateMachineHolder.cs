/*
 * Owns an actor's state machine on the same GameObject. ResetStateMachine asks one static factory,
 * shared by every holder, to build a machine for the given type, then caches typed references to
 * the troop states it contains. Pool spawn and despawn callbacks are forwarded to that machine, so
 * ResetStateMachine must have built one before they arrive.
 */
namespace Assets.Game.AI.Actors
{
	using Assets.QuaneRio.Pools;
	using Assets.Game.Core;
	using UnityEngine;

	public class ActorStateMachineHolder : MonoBehaviour, ISpawnable
	{
		private static readonly ActorStateMachineFactory factory = new ActorStateMachineFactory();
		private Actor owner;

		/// <summary>
		/// Looked up lazily on first use and cached; the assertion fires when the GameObject has no
		/// Actor.
		/// </summary>
		private Actor Owner
		{
			get
			{
				if(this.owner == null)
				{
					this.owner = GetComponent<Actor>();
				}
				Debug.Assert(this.owner != null, "cannot find actor");
				return this.owner;
			}
		}

		private ActorStateMachine fsm;

		[SerializeField]
		private ActorStateMachineType type;

		public void ResetStateMachine(ActorStateMachineType type)
		{
			// None keeps the current machine and the serialized type unchanged.
			if(type == ActorStateMachineType.None)
			{
				return;
			}
			this.type = type;
			if (this.fsm != null)
			{
				// The old machine's coroutines are stopped before the reference to it is replaced.
				this.fsm.StopAllCoroutines();
			}
			this.fsm = factory.Create(type, this.Owner, this);

			// update reference state
			this.troopStates.troopAttack = this.fsm.FindStateByType(typeof(State_TroopAttack)) as State_TroopAttack;
			// Every cached field is refreshed on each reset. The as cast leaves a field null
			// whenever the lookup returns nothing, or something of another type, for the new
			// machine.
			this.troopStates.troopDeploy = this.fsm.FindStateByType(typeof(State_TroopDeploy)) as State_TroopDeploy;
			this.troopStates.troopDie = this.fsm.FindStateByType(typeof(State_TroopDie)) as State_TroopDie;
			this.troopStates.troopGlobal = this.fsm.FindStateByType(typeof(State_TroopGlobal)) as State_TroopGlobal;
			this.troopStates.troopPick = this.fsm.FindStateByType(typeof(State_TroopPick)) as State_TroopPick;
			this.troopStates.moveThroughArc = this.fsm.FindStateByType(typeof(State_MoveThroughArc)) as State_MoveThroughArc;
			this.troopStates.moveToTarget = this.fsm.FindStateByType(typeof(State_MoveToTarget)) as State_MoveToTarget;
			this.troopStates.troopFinish = this.fsm.FindStateByType(typeof(State_TroopFinish)) as State_TroopFinish;
			this.troopStates.idle = this.fsm.FindStateByType(typeof(State_Idle)) as State_Idle;
		}

		[System.Serializable]
		public struct TroopStates
		{
			public State_TroopAttack troopAttack;
			public State_TroopDeploy troopDeploy;
			public State_TroopDie troopDie;
			public State_TroopGlobal troopGlobal;
			public State_TroopPick troopPick;
			public State_MoveThroughArc moveThroughArc;
			public State_MoveToTarget moveToTarget;
			public State_TroopFinish troopFinish;
			public State_Idle idle;
		}
		/// <summary>
		/// Written only by ResetStateMachine; readers must expect nulls for states the current
		/// machine type lacks.
		/// </summary>
		public TroopStates troopStates;

		public ActorStateMachine StateMachine
		{
			get
			{
				return this.fsm;
			}
		}

		public ActorStateMachineType Type
		{
			get { return this.type; }
		}

		/// <summary>
		/// Throws NullReferenceException if no machine has been built yet.
		/// </summary>
		public void OnSpawned()
		{
			this.StateMachine.OnSpawned();
		}

		public void OnDespawned()
		{
			this.StateMachine.OnDespawned();
		}

		/// <summary>
		/// These inspector read-outs show "[NULL_FSM]" until the first ResetStateMachine call with
		/// a type other than None.
		/// </summary>
		[ReadonlyExposeProperty]
		public string CurrentStateName { get { if (fsm == null) return "[NULL_FSM]"; return this.fsm.CurrentStateName; } }
		[ReadonlyExposeProperty]
		public string GlobalStateName { get { if (fsm == null) return "[NULL_FSM]"; return this.fsm.GlobalStateName; } }
	}
}
