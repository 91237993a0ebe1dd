// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Xaml.RuntimeNamePropertyAttribute: the property that x:Name also sets.
namespace Microsoft.Maui.Controls.Xaml;

/// <summary>Names the property of a type that an x:Name on its XAML element also sets (VisualState.Name).</summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class RuntimeNamePropertyAttribute : Attribute
{
    /// <summary>Creates the attribute for the property <paramref name="name"/>.</summary>
    public RuntimeNamePropertyAttribute(string name) => Name = name;

    /// <summary>The property's name.</summary>
    public string Name { get; }
}
