using System;

/// <summary>The name a field shows in the Inspector, and whether its own members are drawn too.</summary>
[AttributeUsage(AttributeTargets.Field)]
public class UniNameAttribute : Attribute
{
    public string name;
    public bool showChildren;

    public UniNameAttribute(string name, bool showChildren)
    {
        this.name = name;
        this.showChildren = showChildren;
    }
}
