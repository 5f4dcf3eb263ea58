using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension methods in the global namespace, so files without the QuaneRio usings can call them.
/// </summary>
public static class GlobalTransformExtensions
{
    /// <summary>
    /// The first descendant named <paramref name="name"/>, searched depth first (children before
    /// grandchildren of the same branch), or null.
    /// </summary>
    public static Transform FindDeepChild(this Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; ++i)
        {
            var child = parent.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
            var found = child.FindDeepChild(name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}

public static class GlobalCollectionExtensions
{
    public static bool IsNullOrEmpty<T>(this T[] array)
    {
        return array == null || array.Length == 0;
    }

    public static bool IsNull<T>(this List<T> list)
    {
        return list == null;
    }
}
