using System;

/// <summary>
/// Shows a serialized field in the inspector without letting it be edited. It only affects the
/// editor. In the global namespace because its users share no other namespace.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ShowOnlyAttribute : Attribute
{
}
