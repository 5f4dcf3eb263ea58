/*
 * Builds actor state machines from a table of initializers keyed by text. The constructor
 * registers one initializer per supported ActorStateMachineType. Create looks an initializer up by
 * the key's ToString text and makes an empty ActorStateMachine for the owner and holder. The
 * initializer then registers named states, sets the global state and picks the initial state.
 * Transitions are wired only by passing state names into state constructors, so each name handed
 * to a state must match the name some state is registered under. Every Create call constructs
 * fresh state objects, so two machines never share states, though they do share the initializer
 * instances.
 */
namespace Assets.Game.AI.Actors
{
	using Assets.Game.Core;
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class ActorStateMachineFactory
	{
		/// <summary>
		/// Keyed by the key's ToString text rather than by the enum value itself.
		/// RegisterInitializer and Create agree only when their keys print the same text; for an
		/// enum that is the member name, e.g. "TroopPlayer".
		/// </summary>
		private Dictionary<string, IFSMInitializer> table = new Dictionary<string, IFSMInitializer>();

		/// <summary>
		/// Fills an already constructed machine. Because the parameter is ref, an implementation
		/// could replace the instance, and Create returns whatever fsm holds afterward.
		/// </summary>
		public interface IFSMInitializer
		{
			void Initialize(Assets.Game.Core.Actor owner, ref ActorStateMachine fsm);
		}

		/// <summary>
		/// Names shared across initializers: the troop initializers register the hit-meteor,
		/// knockback and troop idle states under these, and State_TroopDeploy is given
		/// StateName_Idle as the state to move on to.
		/// </summary>
		public const string StateName_HitMeteor = "hitmeteor";
		public const string StateName_Knockback = "knockback";
		public const string StateName_Idle = "idle";

		/// <summary>
		/// A type not registered here makes Create throw. TroopPlayer and TroopOpponent get
		/// separate instances of the same TroopInitializer, so they build machines with identical
		/// states and names.
		/// </summary>
		public ActorStateMachineFactory()
		{
			// character
			this.RegisterInitializer(ActorStateMachineType.Idle, new IdleInitializer());
			// The two tower types differ only in their attack state class; the wait, destroy and
			// win states are the same.
			this.RegisterInitializer(ActorStateMachineType.TowerEnemyCamp, new TowerInitializer<State_TowerAttack_EnemyCamp, State_TowerWaitUntilFindTarget, State_TowerDestroy, State_TowerWin>());
			this.RegisterInitializer(ActorStateMachineType.TowerCommander, new TowerInitializer<State_TowerAttack_Commander, State_TowerWaitUntilFindTarget, State_TowerDestroy, State_TowerWin>());
			this.RegisterInitializer(ActorStateMachineType.TroopPlayer, new TroopInitializer());
			this.RegisterInitializer(ActorStateMachineType.TroopOpponent, new TroopInitializer());
			// TroopFixedInitializer, TroopBlasterInitializer and TroopTortoiseInitializer have
			// identical bodies, so these three types produce the same state graph. Making them
			// differ means editing each class on its own.
			this.RegisterInitializer(ActorStateMachineType.TroopOpponentFixed, new TroopFixedInitializer());
			this.RegisterInitializer(ActorStateMachineType.TroopBlaster, new TroopBlasterInitializer());
			this.RegisterInitializer(ActorStateMachineType.TroopTortoise, new TroopTortoiseInitializer());

			// projectile
			this.RegisterInitializer(ActorStateMachineType.ProjectileLaunch, new ProjectileLaunchInitializer());
			this.RegisterInitializer(ActorStateMachineType.ProjectileMelee, new ProjectileMeleeInitializer());
		}

		/// <summary>
		/// KeyType is unconstrained, so any value whose ToString matches a registered key works.
		/// The dictionary indexer throws KeyNotFoundException for an unregistered key, e.g.
		/// ActorStateMachineType.None, which ResetStateMachine filters out before calling here.
		/// </summary>
		public ActorStateMachine Create<KeyType>(KeyType type, Actor owner, ActorStateMachineHolder holder)
		{
			ActorStateMachine fsm = new ActorStateMachine(owner, holder);
			IFSMInitializer init = this.table[type.ToString()];
			// The owner is passed separately from the machine, though none of the initializers
			// here read it.
			init.Initialize(owner, ref fsm);
			return fsm;
		}

		/// <summary>
		/// Assigning through the indexer overwrites an existing entry, so registering the same key
		/// twice keeps the later initializer.
		/// </summary>
		public void RegisterInitializer<KeyType>(KeyType key, IFSMInitializer initializer)
		{
			this.table[key.ToString()] = initializer;
		}

		/// <summary>
		/// One plain State_Idle, registered as "idle" and used as the starting state; no global
		/// state is set.
		/// </summary>
		private class IdleInitializer : IFSMInitializer
		{
			public void Initialize(Actor actor, ref ActorStateMachine fsm)
			{
				State_Idle idle = new State_Idle();

				fsm.RegisterState(idle, StateName_Idle);
				fsm.SetInitialState(idle);
			}
		}

		/// <summary>
		/// All four type parameters are created with new(). The attack and wait classes also
		/// receive, through their Initialize methods, the name of the state they point to.
		/// </summary>
		private class TowerInitializer<AttackState, WaitState, DestoryState, WinState> : IFSMInitializer
			where AttackState : IState<Actor>, ITowerAttackState, new()
			where WaitState : IState<Actor>, ITowerWaitState, new()
			where DestoryState : IState<Actor>, new()
			where WinState : IState<Actor>, new()

		{
			private const String Global = "global";
			private const String Wait = "wait";
			private const String Attack = "attack";
			private const String Die = "die";
			private const String Win = "win";
			private const String Idle = "finish";

			public void Initialize(Actor actor, ref ActorStateMachine fsm)
			{
				DestoryState destroy = new DestoryState();
				WinState win = new WinState();

				AttackState attackState = new AttackState();
				// Attack and wait point at each other: the attack state is given "wait" and the
				// wait state is given "attack".
				attackState.Initialize(Wait);

				WaitState waitState = new WaitState();
				waitState.Initialize(Attack);

				// The global state is given the names "die", "win" and "finish". The constant
				// named Idle holds "finish", so that third name refers to the plain State_Idle
				// registered below.
				State_TowerGlobal global = new State_TowerGlobal(Die, Win, Idle);

				State_Idle idle = new State_Idle();

				fsm.RegisterState(attackState, Attack);
				fsm.RegisterState(waitState, Wait);
				fsm.RegisterState(global, Global);
				fsm.RegisterState(idle, Idle);
				fsm.RegisterState(destroy, Die);
				fsm.RegisterState(win, Win);

				// The global state is both registered under "global" and assigned to GlobalState.
				// The tower starts in the wait state, not in attack.
				fsm.GlobalState = global;
				fsm.SetInitialState(waitState);
			}
		}

		/// <summary>
		/// Troop machine without movement states. Deploy is given "idle", which is the
		/// State_TroopIdle. Attack idle and attack are given each other's names. The plain
		/// State_Idle is kept under "blankidle".
		/// </summary>
		private class TroopBlasterInitializer : IFSMInitializer
		{
			public const String AttackIdle = "attackidle";
			public const String Attack = "attack";
			public const String Global = "global";
			public const String Finish = "finish";
			public const String Die = "die";
			public const String Deploy = "deploy";
			public const String BlankIdle = "blankidle";
			public const float TurnSpeed = 270f;

			public void Initialize(Actor actor, ref ActorStateMachine fsm)
			{
				State_TroopGlobal global = new State_TroopGlobal(Die, Finish, Finish);
				// Unlike TroopInitializer, the first two names passed to State_TroopIdle are both
				// "attackidle" rather than the "enemynear" and "enemyfar" movement states. No
				// movement state is registered here.
				State_TroopIdle troopIdle = new State_TroopIdle(AttackIdle, AttackIdle, Attack);
				State_Idle idle = new State_Idle();
				State_TroopFinish troopFinish = new State_TroopFinish();
				State_TroopAttackIdle troopAttackIdle = new State_TroopAttackIdle(Attack);
				State_TroopAttack troopAttack = new State_TroopAttack(AttackIdle, (float)TurnSpeed);
				State_TroopDie troopDie = new State_TroopDie();
				State_HitMeteor hitMeteor = new State_HitMeteor();
				State_Knockback knockback = new State_Knockback();
				State_TroopPick troopPick = new State_TroopPick(Deploy);
				State_TroopDeploy troopDeploy = new State_TroopDeploy(StateName_Idle);


				fsm.RegisterState(idle, BlankIdle);
				fsm.RegisterState(troopDeploy, Deploy);
				fsm.RegisterState(troopAttack, Attack);
				fsm.RegisterState(troopIdle, StateName_Idle);
				fsm.RegisterState(troopAttackIdle, AttackIdle);
				fsm.RegisterState(global, Global);
				fsm.RegisterState(troopFinish, Finish);
				fsm.RegisterState(troopDie, Die);
				fsm.RegisterState(hitMeteor, StateName_HitMeteor);
				fsm.RegisterState(knockback, StateName_Knockback);

				fsm.GlobalState = global;
				// The initial state is fetched by name instead of using troopDeploy directly, and
				// the assertion confirms that something is registered under "deploy".
				var deploy = fsm.FindState(Deploy);
				Debug.Assert(deploy != null, "Cannot find state");
				fsm.SetInitialState(deploy);
			}
		}

		/// <summary>
		/// Same states, names and initial state as TroopBlasterInitializer.
		/// </summary>
		private class TroopTortoiseInitializer : IFSMInitializer
		{
			public const String AttackIdle = "attackidle";
			public const String Attack = "attack";
			public const String Global = "global";
			public const String Finish = "finish";
			public const String Die = "die";
			public const String Deploy = "deploy";
			public const String BlankIdle = "blankidle";
			public const float TurnSpeed = 270f;

			public void Initialize(Actor actor, ref ActorStateMachine fsm)
			{
				State_TroopGlobal global = new State_TroopGlobal(Die, Finish, Finish);
				State_TroopIdle troopIdle = new State_TroopIdle(AttackIdle, AttackIdle, Attack);
				State_Idle idle = new State_Idle();
				State_TroopFinish troopFinish = new State_TroopFinish();
				State_TroopAttackIdle troopAttackIdle = new State_TroopAttackIdle(Attack);
				State_TroopAttack troopAttack = new State_TroopAttack(AttackIdle, (float)TurnSpeed);
				State_TroopDie troopDie = new State_TroopDie();
				State_HitMeteor hitMeteor = new State_HitMeteor();
				State_Knockback knockback = new State_Knockback();
				State_TroopPick troopPick = new State_TroopPick(Deploy);
				State_TroopDeploy troopDeploy = new State_TroopDeploy(StateName_Idle);


				fsm.RegisterState(idle, BlankIdle);
				fsm.RegisterState(troopDeploy, Deploy);
				fsm.RegisterState(troopAttack, Attack);
				fsm.RegisterState(troopIdle, StateName_Idle);
				fsm.RegisterState(troopAttackIdle, AttackIdle);
				fsm.RegisterState(global, Global);
				fsm.RegisterState(troopFinish, Finish);
				fsm.RegisterState(troopDie, Die);
				fsm.RegisterState(hitMeteor, StateName_HitMeteor);
				fsm.RegisterState(knockback, StateName_Knockback);

				fsm.GlobalState = global;
				var deploy = fsm.FindState(Deploy);
				Debug.Assert(deploy != null, "Cannot find state");
				fsm.SetInitialState(deploy);
			}
		}

		/// <summary>
		/// Same states, names and initial state as TroopBlasterInitializer.
		/// </summary>
		private class TroopFixedInitializer : IFSMInitializer
		{
			public const String AttackIdle = "attackidle";
			public const String Attack = "attack";
			public const String Global = "global";
			public const String Finish = "finish";
			public const String Die = "die";
			public const String Deploy = "deploy";
			public const String BlankIdle = "blankidle";
			public const float TurnSpeed = 270f;

			public void Initialize(Actor actor, ref ActorStateMachine fsm)
			{
				State_TroopGlobal global = new State_TroopGlobal(Die, Finish, Finish);
				State_TroopIdle troopIdle = new State_TroopIdle(AttackIdle, AttackIdle, Attack);
				State_Idle idle = new State_Idle();
				State_TroopFinish troopFinish = new State_TroopFinish();
				State_TroopAttackIdle troopAttackIdle = new State_TroopAttackIdle(Attack);
				State_TroopAttack troopAttack = new State_TroopAttack(AttackIdle, (float)TurnSpeed);
				State_TroopDie troopDie = new State_TroopDie();
				State_HitMeteor hitMeteor = new State_HitMeteor();
				State_Knockback knockback = new State_Knockback();
				State_TroopPick troopPick = new State_TroopPick(Deploy);
				State_TroopDeploy troopDeploy = new State_TroopDeploy(StateName_Idle);


				fsm.RegisterState(idle, BlankIdle);
				fsm.RegisterState(troopDeploy, Deploy);
				fsm.RegisterState(troopAttack, Attack);
				fsm.RegisterState(troopIdle, StateName_Idle);
				fsm.RegisterState(troopAttackIdle, AttackIdle);
				fsm.RegisterState(global, Global);
				fsm.RegisterState(troopFinish, Finish);
				fsm.RegisterState(troopDie, Die);
				fsm.RegisterState(hitMeteor, StateName_HitMeteor);
				fsm.RegisterState(knockback, StateName_Knockback);

				fsm.GlobalState = global;
				var deploy = fsm.FindState(Deploy);
				Debug.Assert(deploy != null, "Cannot find state");
				fsm.SetInitialState(deploy);
			}
		}

		/// <summary>
		/// Full troop machine with movement. "enemynear" maps to State_MoveToTarget and "enemyfar"
		/// to State_MoveThroughArc; each movement state is given the attack name and the other
		/// movement name. Attack is given "enemynear".
		/// </summary>
		private class TroopInitializer : IFSMInitializer
		{
			public const String EnemyNear = "enemynear";
			public const String EnemyFar = "enemyfar";
			public const String Attack = "attack";
			public const String Global = "global";
			public const String Finish = "finish";
			public const String Die = "die";
			public const String Deploy = "deploy";
			public const String Pick = "pick";
			public const float TurnSpeed = 270f;

			public void Initialize(Actor actor, ref ActorStateMachine fsm)
			{
				State_TroopGlobal global = new State_TroopGlobal(Die, Finish, Finish);
				State_MoveToTarget moveToTarget = new State_MoveToTarget(Attack, EnemyFar, TurnSpeed);
				State_MoveThroughArc moveThroughArc = new State_MoveThroughArc(EnemyNear, Attack, TurnSpeed);
				State_TroopIdle troopIdle = new State_TroopIdle(EnemyNear, EnemyFar, Attack);
				State_TroopFinish troopFinish = new State_TroopFinish();
				State_TroopAttack troopAttack = new State_TroopAttack(EnemyNear, TurnSpeed);
				State_TroopDie troopDie = new State_TroopDie();
				State_HitMeteor hitMeteor = new State_HitMeteor();
				State_Knockback knockback = new State_Knockback();
				State_TroopPick troopPick = new State_TroopPick(Deploy);
				State_TroopDeploy troopDeploy = new State_TroopDeploy(StateName_Idle);

				fsm.RegisterState(troopDeploy, Deploy);
				// The names cross the class names: a state told to go to EnemyNear ends in
				// State_MoveToTarget, and one told to go to EnemyFar ends in State_MoveThroughArc.
				fsm.RegisterState(moveToTarget, EnemyNear);
				fsm.RegisterState(moveThroughArc, EnemyFar);
				fsm.RegisterState(troopAttack, Attack);
				fsm.RegisterState(troopIdle, StateName_Idle);
				fsm.RegisterState(global, Global);
				fsm.RegisterState(troopFinish, Finish);
				fsm.RegisterState(troopDie, Die);
				fsm.RegisterState(hitMeteor, StateName_HitMeteor);
				fsm.RegisterState(knockback, StateName_Knockback);
				// Of the troop initializers, only this one registers the pick state, under "pick".
				// It is given "deploy" as its next state.
				fsm.RegisterState(troopPick, Pick);

				fsm.GlobalState = global;
				var deploy = fsm.FindState(Deploy);
				Debug.Assert(deploy != null, "Cannot find state");
				fsm.SetInitialState(deploy);
			}
		}

		/// <summary>
		/// Launched projectile chain: prepare is given "move", move is given "arrive" and "die",
		/// and arrive is given "die". The machine starts in prepare.
		/// </summary>
		private class ProjectileLaunchInitializer : IFSMInitializer
		{
			private const String Prepare = "prepare";
			private const String Move = "move";
			private const String Arrive = "arrive";
			private const String Die = "die";

			public void Initialize(Actor actor, ref ActorStateMachine fsm)
			{
				State_Prepare prepare = new State_Prepare(Move);
				State_ProjectileMove move = new State_ProjectileMove(Arrive, Die);
				State_ProjectileArrive arrive = new State_ProjectileArrive(Die);
				State_ProjectileGlobal global = new State_ProjectileGlobal();
				State_ProjectileDie die = new State_ProjectileDie();

				// The projectile global state is assigned to GlobalState but, unlike in the troop
				// and tower machines, is not registered under a name.
				fsm.GlobalState = global;
				fsm.RegisterState(prepare, Prepare);
				fsm.RegisterState(move, Move);
				fsm.RegisterState(arrive, Arrive);
				fsm.RegisterState(die, Die);

				fsm.SetInitialState(prepare);
			}

		}

		/// <summary>
		/// Melee projectiles skip prepare and move. They start directly at arrive, which is given
		/// "die".
		/// </summary>
		private class ProjectileMeleeInitializer : IFSMInitializer
		{
			private const String Arrive = "arrive";
			private const String Die = "die";

			public void Initialize(Actor actor, ref ActorStateMachine fsm)
			{
				State_ProjectileArrive arrive = new State_ProjectileArrive(Die);
				State_ProjectileGlobal global = new State_ProjectileGlobal();
				State_ProjectileDie die = new State_ProjectileDie();

				fsm.GlobalState = global;
				fsm.RegisterState(arrive, Arrive);
				fsm.RegisterState(die, Die);

				fsm.SetInitialState(arrive);
			}
		}

	}

}
