using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
	/// <summary>
	/// A BindingCondition decides from the InjectContext whether a binding applies.
	/// </summary>
	public delegate bool BindingCondition(InjectContext c);

	/// <summary>
	/// out TValue is covariant, so an IFactory&lt;Derived&gt; converts to IFactory&lt;Base&gt;.
	/// </summary>
	public interface IFactory<out TValue> : IFactory
	{
		TValue Create();
	}

	/// <summary>
	/// The parameters are contravariant (in) and the result is covariant (out).
	/// </summary>
	public interface IFactory<in TParam1, out TValue> : IFactory
	{
		TValue Create(TParam1 param);
	}

	public interface IFactory<in TParam1, in TParam2, out TValue> : IFactory
	{
		TValue Create(TParam1 param1, TParam2 param2);
	}

	public interface IMemoryPool<TValue> : IMemoryPool
	{
		TValue Spawn();
		void Despawn(TValue item);
	}

	/// <summary>
	/// TValue stays invariant because Despawn takes it as input.
	/// </summary>
	public interface IMemoryPool<in TParam1, TValue> : IMemoryPool
	{
		TValue Spawn(TParam1 param);
		void Despawn(TValue item);
	}

	public interface IPrefabInstantiator
	{
		Type ArgumentTarget
		{
			get;
		}

		// All extra args passed into FromPrefab
		List<TypeValuePair> ExtraArguments
		{
			get;
		}
		
		GameObjectCreationParameters GameObjectCreationParameters
		{
			get;
		}
		
		/// <summary>
		/// Instantiate returns an enumerator, so the GameObject is produced as iteration proceeds.
		/// </summary>
		IEnumerator<GameObject> Instantiate(List<TypeValuePair> args);

		Object GetPrefab();
	}

	// We need this non-generic type for a few reasons
	// 1) Easier and more efficient to dispose of all of them
	// 2) This exposes properties that we can test without knowing
	//    the generic type params
	public interface IFactory
	{
		IEnumerable<Type> ProvidedTypes
		{
			get;
		}
	}

	public interface IMemoryPool
	{
		int NumPeak
		{
			get;
		}

		int NumInactive
		{
			get;
		}

		int NumTotal
		{
			get;
		}

		/// <summary>
		/// MarkDespawned takes object, so a pool can be used without knowing TValue.
		/// </summary>
		void MarkDespawned(object item);
	}

	public interface ILazy
	{
		void Validate();
	}
}
