using System;

/// <summary>
/// Marks a property the inspector shows read-only. It changes nothing at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
public class ReadonlyExposePropertyAttribute : Attribute
{
}
