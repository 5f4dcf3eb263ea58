// Stand-in for the Zenject dependency-injection library (Zenject): DiContainer, a small working
// container. Bindings are recorded by the fluent binders and finalized (IBindingFinalizer) on the first
// resolve; instances are created lazily; AsSingle shares one instance per concrete type (FromNew), per
// prefab or resource path (FromComponentInNewPrefab*); constructor, [Inject] method, field and property
// injection; FromResolveGetter; WhenInjectedInto conditions; a parent container that resolving falls back to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    internal enum ProviderKind { New, Instance, Prefab, PrefabResource, ResolveGetter }
    internal enum ScopeKind { Unset, Single, Transient }

    /// <summary>One Bind statement; it enters the container's lookup when finalized.</summary>
    internal sealed class BindInfo : IBindingFinalizer
    {
        public readonly DiContainer Owner;
        public readonly Type Contract;
        public Type Concrete;
        public object Id;
        public ProviderKind Kind = ProviderKind.New;
        public object Instance;
        public Object Prefab;
        public string ResourcePath;
        public Func<DiContainer, object> Getter;
        public ScopeKind Scope = ScopeKind.Unset;
        public BindingCondition Condition;
        public bool NonLazy;

        public BindInfo(DiContainer owner, Type contract)
        {
            Owner = owner;
            Contract = contract;
            Concrete = contract;
        }

        /// <summary>
        /// Always false in this stub, unlike Zenject, whose binders can mark a binding to be copied
        /// into every sub-container.
        /// </summary>
        public bool CopyIntoAllSubContainers { get { return false; } }

        public void FinalizeBinding(DiContainer container)
        {
            if (Kind == ProviderKind.Instance && Instance != null && !Contract.IsInstanceOfType(Instance))
                throw new ZenjectException("Bind<" + Contract.Name + ">().FromInstance: the instance (" +
                    Instance.GetType().FullName + ") is not a " + Contract.FullName);
            container.AddBinding(this);
        }

        public override string ToString()
        {
            var s = "Bind<" + Contract.Name + ">()";
            if (Concrete != Contract) s += ".To<" + Concrete.Name + ">()";
            if (Id != null) s += ".WithId(" + Id + ")";
            return s;
        }
    }

    public class DiContainer
    {
        readonly DiContainer parent;
        readonly List<IBindingFinalizer> pending = new List<IBindingFinalizer>();
        readonly Dictionary<Type, List<BindInfo>> bindings = new Dictionary<Type, List<BindInfo>>();
        readonly List<KeyValuePair<Type, int>> executionOrders = new List<KeyValuePair<Type, int>>();
        readonly Dictionary<Type, object> newSingles = new Dictionary<Type, object>();
        readonly Dictionary<object, GameObject> prefabSingles = new Dictionary<object, GameObject>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<string, GameObject> resourceSingles = new Dictionary<string, GameObject>();
        readonly HashSet<object> underConstruction = new HashSet<object>(ReferenceEqualityComparer.Instance);

        public DiContainer() : this(null)
        {
        }

        public DiContainer(DiContainer parentContainer)
        {
            parent = parentContainer;
            Bind<DiContainer>().FromInstance(this);
        }

        #region Binding

        public ConcreteIdBinderGeneric<TContract> Bind<TContract>()
        {
            var info = new BindInfo(this, typeof(TContract));
            pending.Add(info);
            return new ConcreteIdBinderGeneric<TContract>(info);
        }

        public ScopeArgConditionCopyNonLazyBinder BindInstance<TContract>(TContract instance)
        {
            var info = new BindInfo(this, typeof(TContract));
            info.Kind = ProviderKind.Instance;
            info.Instance = instance;
            info.Concrete = instance == null ? typeof(TContract) : instance.GetType();
            pending.Add(info);
            return new ScopeArgConditionCopyNonLazyBinder(info);
        }

        /// <summary>Orders Initialize / Tick / FixedTick / LateTick calls: lower runs first, default 0.</summary>
        public void BindExecutionOrder<T>(int order)
        {
            BindExecutionOrder(typeof(T), order);
        }

        public void BindExecutionOrder(Type type, int order)
        {
            executionOrders.Add(new KeyValuePair<Type, int>(type, order));
        }

        internal int GetExecutionOrder(Type type)
        {
            for (var c = this; c != null; c = c.parent)
            {
                for (int i = c.executionOrders.Count - 1; i >= 0; i--)
                    if (c.executionOrders[i].Key == type) return c.executionOrders[i].Value;
            }
            for (var c = this; c != null; c = c.parent)
            {
                for (int i = c.executionOrders.Count - 1; i >= 0; i--)
                    if (c.executionOrders[i].Key.IsAssignableFrom(type)) return c.executionOrders[i].Value;
            }
            return 0;
        }

        /// <summary>The instances sorted by BindExecutionOrder (lower first, stable otherwise).</summary>
        internal List<T> SortByExecutionOrder<T>(IEnumerable<T> items)
        {
            return items.Select((x, i) => new { x, i })
                .OrderBy(p => p.x == null ? 0 : GetExecutionOrder(p.x.GetType())).ThenBy(p => p.i)
                .Select(p => p.x).ToList();
        }

        internal void AddBinding(BindInfo info)
        {
            List<BindInfo> list;
            if (!bindings.TryGetValue(info.Contract, out list))
                bindings[info.Contract] = list = new List<BindInfo>();
            list.Add(info);
        }

        void FlushBindings()
        {
            while (pending.Count > 0)
            {
                var batch = pending.ToArray();
                pending.Clear();
                foreach (var f in batch) f.FinalizeBinding(this);
            }
        }

        List<BindInfo> LocalMatches(InjectContext ctx)
        {
            FlushBindings();
            var result = new List<BindInfo>();
            List<BindInfo> list;
            if (!bindings.TryGetValue(ctx.MemberType, out list)) return result;
            foreach (var b in list)
            {
                if (!Equals(b.Id, ctx.Identifier)) continue;
                if (b.Condition != null && !b.Condition(ctx)) continue;
                result.Add(b);
            }
            return result;
        }

        #endregion

        #region Resolving

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        public object Resolve(Type contract)
        {
            return Resolve(new InjectContext(this, contract));
        }

        /// <summary>Null when nothing is bound for the contract.</summary>
        public T TryResolve<T>() where T : class
        {
            return (T)TryResolve(typeof(T));
        }

        public object TryResolve(Type contract)
        {
            return Resolve(new InjectContext(this, contract) { Optional = true });
        }

        public T TryResolveId<T>(object id) where T : class
        {
            return (T)Resolve(new InjectContext(this, typeof(T), id) { Optional = true });
        }

        public List<T> ResolveAll<T>()
        {
            return ResolveAllInternal(new InjectContext(this, typeof(T)), false).Cast<T>().ToList();
        }

        /// <summary>Every instance bound for the contract here (and, unless localOnly, in the parents).</summary>
        internal List<object> ResolveAllInternal(InjectContext ctx, bool localOnly)
        {
            var result = new List<object>();
            foreach (var b in LocalMatches(ctx))
                result.Add(b.Owner.GetInstance(b, ctx));
            if (!localOnly && parent != null)
                result.AddRange(parent.ResolveAllInternal(ctx, false));
            return result;
        }

        /// <summary>Creates the instances of this container's NonLazy bindings.</summary>
        internal void ResolveNonLazy()
        {
            FlushBindings();
            foreach (var b in bindings.Values.SelectMany(l => l).Where(b => b.NonLazy).ToList())
                GetInstance(b, new InjectContext(this, b.Contract, b.Id));
        }

        public object Resolve(InjectContext ctx)
        {
            for (var c = this; c != null; c = c.parent)
            {
                var matches = c.LocalMatches(ctx);
                if (matches.Count > 1)
                    throw new ZenjectException("Found multiple matches when only one was expected for " + ctx +
                        ": " + string.Join(", ", matches.Select(m => m.ToString()).ToArray()));
                if (matches.Count == 1)
                    return matches[0].Owner.GetInstance(matches[0], ctx);
            }
            // An unbound List<T> receives every binding of T.
            var t = ctx.MemberType;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                var inner = new InjectContext(this, t.GetGenericArguments()[0], ctx.Identifier)
                    { ObjectType = ctx.ObjectType, ObjectInstance = ctx.ObjectInstance, ParentContext = ctx };
                foreach (var x in ResolveAllInternal(inner, false)) list.Add(x);
                return list;
            }
            if (ctx.Optional) return null;
            throw new ZenjectException("Unable to resolve " + ctx + ": no binding for it in the container");
        }

        object GetInstance(BindInfo b, InjectContext ctx)
        {
            switch (b.Kind)
            {
                case ProviderKind.Instance:
                    return b.Instance;
                case ProviderKind.ResolveGetter:
                    return b.Getter(this);
                case ProviderKind.New:
                {
                    object obj;
                    if (b.Scope == ScopeKind.Single && newSingles.TryGetValue(b.Concrete, out obj)) return obj;
                    if (!underConstruction.Add(b.Concrete))
                        throw new ZenjectException("Circular dependency while creating " + b.Concrete.FullName + " for " + ctx);
                    try
                    {
                        obj = Construct(b.Concrete, ctx);
                    }
                    finally
                    {
                        underConstruction.Remove(b.Concrete);
                    }
                    if (b.Scope == ScopeKind.Single) newSingles[b.Concrete] = obj;
                    Inject(obj);
                    return obj;
                }
                default:
                {
                    GameObject go = null;
                    bool single = b.Scope == ScopeKind.Single;
                    if (b.Kind == ProviderKind.Prefab)
                    {
                        if (b.Prefab == null)
                            throw new ZenjectException(b + ".FromComponentInNewPrefab: the prefab is null (resolving " + ctx + ")");
                        var prefabGo = b.Prefab as GameObject;
                        if (prefabGo == null) prefabGo = ((Component)b.Prefab).gameObject;
                        if (single) prefabSingles.TryGetValue(prefabGo, out go);
                        if (go == null)
                        {
                            go = InstantiatePrefab(prefabGo, prefabGo, ctx);
                            if (single) prefabSingles[prefabGo] = go;
                        }
                    }
                    else
                    {
                        if (single) resourceSingles.TryGetValue(b.ResourcePath, out go);
                        if (go == null)
                        {
                            var prefabGo = Resources.Load<GameObject>(b.ResourcePath);
                            if (prefabGo == null)
                                throw new ZenjectException(b + ".FromComponentInNewPrefabResource: no prefab resource at path '" +
                                    b.ResourcePath + "' (resolving " + ctx + ")");
                            go = InstantiatePrefab(prefabGo, b.ResourcePath, ctx);
                            if (single) resourceSingles[b.ResourcePath] = go;
                        }
                    }
                    var comp = FindComponent(go, b.Concrete);
                    if (comp == null)
                        throw new ZenjectException(b + ": the new instance of prefab '" + go.name + "' has no component of type " +
                            b.Concrete.FullName + " (resolving " + ctx + ")");
                    return comp;
                }
            }
        }

        static object FindComponent(GameObject go, Type type)
        {
            if (type == typeof(GameObject)) return go;
            foreach (var c in go.GetComponentsInChildren<Component>(true))
                if (c != null && type.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>
        /// Clones the prefab and injects every MonoBehaviour of the clone. As in Zenject, an active prefab
        /// is cloned inactive and the clone activated after injection, so its Awake sees the injected values.
        /// </summary>
        GameObject InstantiatePrefab(GameObject prefab, object key, InjectContext ctx)
        {
            if (!underConstruction.Add(key))
                throw new ZenjectException("Circular dependency while instantiating prefab '" + prefab.name + "' for " + ctx);
            try
            {
                bool wasActive = prefab.activeSelf;
                if (wasActive) prefab.SetActive(false);
                GameObject clone;
                try
                {
                    clone = Object.Instantiate<GameObject>(prefab);
                }
                finally
                {
                    if (wasActive) prefab.SetActive(true);
                }
                InjectGameObject(clone);
                if (wasActive) clone.SetActive(true);
                return clone;
            }
            finally
            {
                underConstruction.Remove(key);
            }
        }

        #endregion

        #region Creating and injecting

        object Construct(Type type, InjectContext requester)
        {
            if (type.IsAbstract || type.IsInterface)
                throw new ZenjectException("Cannot create " + type.FullName + " (abstract or interface) for " + requester +
                    ": bind it To<> a concrete class or From* a source");
            if (typeof(Component).IsAssignableFrom(type))
                throw new ZenjectException("Cannot create the component " + type.FullName + " with new for " + requester +
                    ": bind it FromComponentInNewPrefab or FromInstance");
            var ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public);
            if (ctors.Length == 0) ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic);
            var ctor = ctors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), true))
                       ?? ctors.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (ctor == null)
                throw new ZenjectException("No constructor found on " + type.FullName + " for " + requester);
            var args = ctor.GetParameters()
                .Select(p => ResolveMember(p.ParameterType, GetId(p), false, type, null, p.Name, requester,
                    p.HasDefaultValue, p.HasDefaultValue ? p.DefaultValue : null))
                .ToArray();
            try
            {
                return ctor.Invoke(args);
            }
            catch (TargetInvocationException e)
            {
                throw new ZenjectException("The constructor of " + type.FullName + " threw: " + e.InnerException.Message, e.InnerException);
            }
        }

        static object GetId(ICustomAttributeProvider p)
        {
            var attr = p.GetCustomAttributes(typeof(InjectAttribute), true).FirstOrDefault() as InjectAttribute;
            return attr == null ? null : attr.Id;
        }

        object ResolveMember(Type memberType, object id, bool optional, Type objectType, object instance,
            string memberName, InjectContext parentCtx, bool hasDefault, object defaultValue)
        {
            var ctx = new InjectContext(this, memberType, id)
            {
                ObjectType = objectType, ObjectInstance = instance, MemberName = memberName,
                Optional = optional || hasDefault, ParentContext = parentCtx
            };
            var value = Resolve(ctx);
            if (value == null && hasDefault) return defaultValue;
            if (value == null && memberType.IsValueType) return Activator.CreateInstance(memberType);
            return value;
        }

        /// <summary>Injects the [Inject] fields, properties and methods of an existing object (base classes first).</summary>
        public void Inject(object obj)
        {
            if (obj == null) return;
            var type = obj.GetType();
            foreach (var member in InjectableMembers(type))
            {
                var attr = (InjectAttribute)member.GetCustomAttributes(typeof(InjectAttribute), true)[0];
                var field = member as FieldInfo;
                var prop = member as PropertyInfo;
                var method = member as MethodInfo;
                if (field != null)
                {
                    var v = ResolveMember(field.FieldType, attr.Id, attr.Optional, type, obj, field.Name, null, false, null);
                    if (v != null || !attr.Optional) field.SetValue(obj, v);
                }
                else if (prop != null)
                {
                    var v = ResolveMember(prop.PropertyType, attr.Id, attr.Optional, type, obj, prop.Name, null, false, null);
                    if (v != null || !attr.Optional) prop.SetValue(obj, v);
                }
                else
                {
                    var args = method.GetParameters()
                        .Select(p => ResolveMember(p.ParameterType, GetId(p), false, type, obj, method.Name + "(" + p.Name + ")",
                            null, p.HasDefaultValue, p.HasDefaultValue ? p.DefaultValue : null))
                        .ToArray();
                    try
                    {
                        method.Invoke(obj, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        throw new ZenjectException("[Inject] " + type.FullName + "." + method.Name + " threw: " +
                            e.InnerException.Message, e.InnerException);
                    }
                }
            }
        }

        /// <summary>Injects every MonoBehaviour of the GameObject and its children (inactive ones too).</summary>
        public void InjectGameObject(GameObject go)
        {
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true))
                if (mb != null) Inject(mb);
        }

        static readonly Dictionary<Type, List<MemberInfo>> memberCache = new Dictionary<Type, List<MemberInfo>>();

        internal static bool HasInjectMembers(Type type)
        {
            return InjectableMembers(type).Count > 0;
        }

        static List<MemberInfo> InjectableMembers(Type type)
        {
            lock (memberCache)
            {
                List<MemberInfo> result;
                if (memberCache.TryGetValue(type, out result)) return result;
                var chain = new List<Type>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
                var fieldsAndProps = new List<MemberInfo>();
                var methods = new List<MemberInfo>();
                var seenMethods = new HashSet<MethodInfo>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (var t in chain)
                {
                    fieldsAndProps.AddRange(t.GetFields(flags).Where(f => f.IsDefined(typeof(InjectAttribute), true)));
                    fieldsAndProps.AddRange(t.GetProperties(flags).Where(p => p.CanWrite && p.IsDefined(typeof(InjectAttribute), true)));
                    foreach (var m in t.GetMethods(flags))
                    {
                        if (!m.IsDefined(typeof(InjectAttribute), true) || m.ContainsGenericParameters) continue;
                        // A virtual method is called once (the call dispatches to the override).
                        if (seenMethods.Add(m.GetBaseDefinition())) methods.Add(m);
                    }
                }
                result = fieldsAndProps.Concat(methods).ToList();
                memberCache[type] = result;
                return result;
            }
        }

        #endregion
    }
}
