// Stand-in for the Vexe Framework (VFW, Vexe.Runtime.Extensions): collection extension methods.
using System.Collections.Generic;

namespace Vexe.Runtime.Extensions
{
    public static class GenericEnumerableExtensions
    {
        /// <summary>True when the list is null or has no elements.</summary>
        public static bool IsNullOrEmpty<T>(this IList<T> list)
        {
            return list == null || list.Count == 0;
        }
    }
}
