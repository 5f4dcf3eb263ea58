// Stand-in for the Zenject dependency-injection library (Zenject): the fluent binders returned by
// DiContainer.Bind<T>() — To<C>, WithId, FromInstance, FromComponentInNewPrefab(Resource), FromResolveGetter,
// AsSingle, AsTransient, WhenInjectedInto<T> — each filling in the binding it was made for.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class ConditionCopyNonLazyBinder
    {
        internal readonly BindInfo Info;

        internal ConditionCopyNonLazyBinder(BindInfo info)
        {
            Info = info;
        }

        /// <summary>The binding is only used when the object being injected is a T (or derives from it).</summary>
        public ConditionCopyNonLazyBinder WhenInjectedInto<T>()
        {
            Info.Condition = c => c.ObjectType != null && typeof(T).IsAssignableFrom(c.ObjectType);
            return this;
        }

        /// <summary>The instance is created when the container starts (SceneContext.Run), not on first resolve.</summary>
        public void NonLazy()
        {
            Info.NonLazy = true;
        }
    }

    public class ScopeArgConditionCopyNonLazyBinder : ConditionCopyNonLazyBinder
    {
        internal ScopeArgConditionCopyNonLazyBinder(BindInfo info) : base(info)
        {
        }

        /// <summary>One instance, shared by every AsSingle contract bound to the same concrete type / prefab / resource.</summary>
        public ConditionCopyNonLazyBinder AsSingle()
        {
            Info.Scope = ScopeKind.Single;
            return this;
        }

        /// <summary>A new instance on every resolve (the default).</summary>
        public ConditionCopyNonLazyBinder AsTransient()
        {
            Info.Scope = ScopeKind.Transient;
            return this;
        }
    }

    public class FromBinder : ScopeArgConditionCopyNonLazyBinder
    {
        internal FromBinder(BindInfo info) : base(info)
        {
        }

        /// <summary>Clones the prefab (a GameObject or a component on one), injects it and returns its component of the bound type.</summary>
        public ScopeArgConditionCopyNonLazyBinder FromComponentInNewPrefab(Object prefab)
        {
            Info.Kind = ProviderKind.Prefab;
            Info.Prefab = prefab;
            return this;
        }

        /// <summary>As FromComponentInNewPrefab, with the prefab loaded by Resources.Load (at resolve time).</summary>
        public ScopeArgConditionCopyNonLazyBinder FromComponentInNewPrefabResource(string resourcePath)
        {
            Info.Kind = ProviderKind.PrefabResource;
            Info.ResourcePath = resourcePath;
            return this;
        }
    }

    public class FromBinderGeneric<TContract> : FromBinder
    {
        internal FromBinderGeneric(BindInfo info) : base(info)
        {
        }

        /// <summary>Resolves to the given object (not injected by the container).</summary>
        public ScopeArgConditionCopyNonLazyBinder FromInstance(TContract instance)
        {
            Info.Kind = ProviderKind.Instance;
            Info.Instance = instance;
            if (instance != null) Info.Concrete = instance.GetType();
            return this;
        }

        /// <summary>Resolves a TObj from the container and returns what the getter makes of it.</summary>
        public ScopeArgConditionCopyNonLazyBinder FromResolveGetter<TObj>(Func<TObj, TContract> method)
        {
            Info.Kind = ProviderKind.ResolveGetter;
            Info.Getter = container => method(container.Resolve<TObj>());
            return this;
        }
    }

    public class ConcreteBinderGeneric<TContract> : FromBinderGeneric<TContract>
    {
        internal ConcreteBinderGeneric(BindInfo info) : base(info)
        {
        }

        public FromBinderGeneric<TConcrete> To<TConcrete>() where TConcrete : TContract
        {
            Info.Concrete = typeof(TConcrete);
            return new FromBinderGeneric<TConcrete>(Info);
        }
    }

    public class ConcreteIdBinderGeneric<TContract> : ConcreteBinderGeneric<TContract>
    {
        internal ConcreteIdBinderGeneric(BindInfo info) : base(info)
        {
        }

        public ConcreteBinderGeneric<TContract> WithId(object identifier)
        {
            Info.Id = identifier;
            return this;
        }
    }
}
