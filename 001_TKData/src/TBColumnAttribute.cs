using System;

/// <summary>
/// Marks the table columns an enum member stands for (AttrType in DefinedConfig.cs); nothing
/// reads them back.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class TBColumnAttribute : Attribute
{
    public TBColumnAttribute(string name, string desc, string key)
    {
    }
}
