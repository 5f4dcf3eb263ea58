using System;

namespace Assets.QuaneRio.Utils
{
    /// <summary>
    /// Marks a field that ObjectUtil.ConnectChildNameFields fills with the component of type
    /// <see cref="t"/> found at child path <see cref="v"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ChildNameAttribute : Attribute
    {
        public readonly string v;
        public readonly Type t;

        public ChildNameAttribute(string path, Type type)
        {
            this.v = path;
            this.t = type;
        }
    }
}
