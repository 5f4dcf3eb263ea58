using System;
using System.Collections;
using System.Collections.Generic;
using Assets.QuaneRio.Pools;
using Assets.Game.Entities;
using UnityEngine;
using Coroutine = UnityEngine.Coroutine;

namespace Assets.Game.AI
{
	/// <summary>
	/// Base state with no-op message and gizmo handlers so states override only what they need.
	/// </summary>
	public abstract class AbstractState<T> : IState<T>
	{
		public abstract String Name { get; }
		public abstract void Enter(StateMachine<T> fsm, T owner);
		public abstract void Execute(StateMachine<T> fsm, T owner, float dt);
		public abstract void Exit(StateMachine<T> fsm, T owner);

		public virtual bool OnMessage(T receiver, Telegram msg)
		{
			return false;
		}

		public virtual void OnDrawGizmos(StateMachine<T> fsm, T owner)
		{
			
		}
	}
	
	/// <summary>
	/// Generic finite state machine with a global state, a current and a previous state, and a
	/// reset state for pooled reuse.
	/// </summary>
	[Serializable]
	public class StateMachine<T> : IStateMachine, ISpawnable
	{
		/// <summary>
		/// Shared across all machines of the same T to cache short type names.
		/// </summary>
		static Dictionary<Type, string> nameTable = new Dictionary<Type, string>();

		private T owner;
		/// <summary>
		/// Coroutines are run on this MonoBehaviour, so stopping them affects every coroutine it
		/// owns.
		/// </summary>
		private MonoBehaviour runner;

		private IState<T> globalState;
		private IState<T> currState;
		private IState<T> prevState;
		private IState<T> initialState;

		private List<IState<T>> states = new List<IState<T>>();
		private Dictionary<string, IState<T>> table = new Dictionary<string, IState<T>>();

		public StateMachine(T owner, MonoBehaviour runner)
		{
			this.owner = owner;
			this.runner = runner;
		}

		//
		// Coroutine Methods
		//
		public string RunnerName
		{
			get { return runner.name; }
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return runner.StartCoroutine(routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			runner.StopCoroutine(routine);
		}

		public void StopAllCoroutines()
		{
			runner.StopAllCoroutines();
		}
		
		//
		// Names
		//
		private static string ExtractStateName(IState<T> state)
		{
			// Keeps the text after the last dot of the full type name, so a state type in a
			// namespace gives its bare class name.
			string name = state.GetType().ToString();
			var splits = name.Split('.');
			return splits[splits.Length - 1];
		}

		private static string GetStateName(IState<T> state)
		{
			if (state == null)
			{
				return "[NULL]";
			}

			Type type = state.GetType();
			string stateName;
			if (!nameTable.TryGetValue(type, out stateName))
			{
				stateName = ExtractStateName(state);
				nameTable[type] = stateName;
			}

			return stateName;
		}

		/// <summary>
		/// 현재 적용된 GlobalState
		/// </summary>
		public IState<T> GlobalState
		{
			get { return globalState; }
			set { globalState = value; }
		}

		/// <summary>
		/// 현재 적용된 GlobalState의 이름
		/// </summary>
		public string GlobalStateName
		{
			get { return GetStateName(GlobalState); }
		}

		/// <summary>
		/// 현재 적용된 State
		/// </summary>
		public IState<T> CurrentState
		{
			get { return currState; }
			set { currState = value; }
		}

		/// <summary>
		/// 현재 적용된 State의 이름
		/// </summary>
		public string CurrentStateName
		{
			get { return GetStateName(CurrentState); }
		}

		/// <summary>
		/// 이전에 CurrentState였던 값
		/// </summary>
		public IState<T> PreviousState
		{
			get { return prevState; }
			set { prevState = value; }
		}

		/// <summary>
		/// On spawned 시 돌아갈 state
		/// </summary>
		public IState<T> InitialState
		{
			get { return this.initialState; }
		}

		/// <summary>
		/// On spawned 시 돌아갈 state의 이름
		/// </summary>
		public string InitialStatename
		{
			get { return GetStateName(InitialState); }
		}
		
		
		public IState<T> FindState(string name)
		{
			IState<T> state;
			if (table.TryGetValue(name, out state))
			{
				return state;
			}

			return null;
		}

		/// <summary>
		/// A reused key replaces the lookup entry, but the old state stays in the list used by
		/// FindStateByType.
		/// </summary>
		public void RegisterState(IState<T> state, string key)
		{
			table[key] = state;
			states.Add(state);
		}

		public IState<T> FindStateByType(Type t)
		{
			// Linear scan returning the first state whose exact type matches; subclasses do not
			// match.
			for (int i = 0; i < states.Count; i++)
			{
				IState<T> state = states[i];
				Type type = state.GetType();
				if (type == t) return state;
			}
			return null;
		}
		
		
		/// <summary>
		/// GlobalState와 CurrState의 Execute를 진행한다.
		/// </summary>
		/// <param name="dt"></param>
		public void Update(float dt)
		{
			// The global state runs before the current state every update.
			if (globalState != null)
			{
				globalState.Execute(this, owner, dt);
			}

			if (currState != null)
			{
				currState.Execute(this, owner, dt);
			}
		}
		
		/// <summary>
		/// 처음 State로 초기화
		/// </summary>
		public void Restart()
		{
			// Fails the assertion when no initial state has been set.
			ChangeState(InitialState);	
		}

		public void SetInitialState(IState<T> state)
		{
			this.initialState = state;
		}

		/// <summary>
		/// CurrState를 NextState로 변경
		/// </summary>
		/// <param name="nextState"></param>
		public void ChangeState(IState<T> nextState)
		{
			Debug.Assert(nextState != null);

			// Previous is recorded before Exit, so reverting goes back to the state left most
			// recently.
			prevState = currState;

			if (currState != null)
			{
				currState.Exit(this, owner);
			}

			currState = nextState;
			currState.Enter(this, owner);
		}

		/// <summary>
		/// 정해진 state로 변경
		/// </summary>
		/// <param name="name"></param>
		public void ChangeState(string name)
		{
			var next = FindState(name);
			if (next == null)
			{
				// When the name is missing this asserts, then passes null on, which asserts again.
				Debug.Assert(false, "state not exist : " + name);
			}

			ChangeState(next);
		}

		/// <summary>
		/// CurrState와 GlobalState를 이용해 메세지 신호 반환
		/// </summary>
		/// <param name="telegram"></param>
		/// <returns></returns>
		public bool HandleMessage(Telegram telegram)
		{
			// DispatchMessage와 CurrState에서의 OnMessage 값이 같이 TRUE라면 GlobalState로 가지 않는다.
			if (CurrentState != null && CurrentState.OnMessage(owner, telegram))
			{
				// A message handled by the current state returns true and the global state never
				// sees it.
				return true;
			}

			if (GlobalState != null && GlobalState.OnMessage(owner, telegram))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// PrevState로 CurrentState 변경
		/// </summary>
		public void RevertToPreviousState()
		{
			// Calling this twice toggles between the last two states.
			ChangeState(prevState);
		}

		public void OnSpawned()
		{
			Restart();
		}

		public void OnDespawned()
		{
			// Exit runs and the current state is cleared, so OnSpawned only enters the initial
			// state.
			if (CurrentState != null)
			{
				CurrentState.Exit(this, owner);
				currState = null;
			}
			runner.StopAllCoroutines();
		}
	}
}
