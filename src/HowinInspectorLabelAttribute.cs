using System;

/// <summary>The label a field shows in the Inspector.</summary>
[AttributeUsage(AttributeTargets.Field)]
public class HowinInspectorLabelAttribute : Attribute
{
    public string label;

    public HowinInspectorLabelAttribute(string label)
    {
        this.label = label;
    }
}
