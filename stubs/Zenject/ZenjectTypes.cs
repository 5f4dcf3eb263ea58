// Stand-in for the Zenject dependency-injection library (Zenject): the small types the game and the
// container use — ITickable, [Inject], InjectContext, TypeValuePair, GameObjectCreationParameters,
// ZenjectException. The interfaces already shipped in src/Zenject are not declared again.
using System;
using UnityEngine;

namespace Zenject
{
    /// <summary>Called once per frame (from the context's Update) for every bound ITickable.</summary>
    public interface ITickable
    {
        void Tick();
    }

    /// <summary>Marks a method, field or property (or a constructor) for injection.</summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Field |
                    AttributeTargets.Property | AttributeTargets.Parameter)]
    public class InjectAttribute : Attribute
    {
        public object Id;
        public bool Optional;
    }

    /// <summary>What is being injected, and into what; binding conditions are decided from it.</summary>
    public class InjectContext
    {
        public DiContainer Container;
        public Type MemberType;
        public object Identifier;
        public Type ObjectType;
        public object ObjectInstance;
        public string MemberName;
        public bool Optional;
        public InjectContext ParentContext;

        public InjectContext(DiContainer container, Type memberType, object identifier = null)
        {
            Container = container;
            MemberType = memberType;
            Identifier = identifier;
        }

        public override string ToString()
        {
            var s = MemberType == null ? "?" : MemberType.Name;
            if (Identifier != null) s += " (id '" + Identifier + "')";
            if (ObjectType != null) s += " requested by " + ObjectType.FullName + (MemberName != null ? "." + MemberName : "");
            return s;
        }
    }

    public class TypeValuePair
    {
    }

    public class GameObjectCreationParameters
    {
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
        public ZenjectException(string message, Exception inner) : base(message, inner) { }
    }
}
