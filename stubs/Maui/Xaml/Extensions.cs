// Stand-in for .NET MAUI's runtime XAML entry points: Microsoft.Maui.Controls.Xaml.Extensions.LoadFromXaml,
// XamlResourceIdAttribute (which embedded XAML belongs to which x:Class) and XamlParseException.
using System.Reflection;
using System.Xml;

namespace Microsoft.Maui.Controls.Xaml;

/// <summary>Loads the XAML of a class onto an instance of it.</summary>
public static class Extensions
{
    /// <summary>Builds the element tree of the XAML embedded for <paramref name="callingType"/> onto <paramref name="view"/>.</summary>
    public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
    {
        var assembly = callingType.Assembly;
        var path = assembly.GetCustomAttributes<XamlResourceIdAttribute>().FirstOrDefault(a => a.Type == callingType)?.ResourceId
            ?? throw new XamlParseException($"No embedded XAML found for {callingType.FullName}");
        XamlLoader.Load(view, assembly, path, XamlLoader.ReadResource(assembly, path));
        return view;
    }
}

/// <summary>Names the embedded XAML resource of an x:Class.</summary>
[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
public sealed class XamlResourceIdAttribute : Attribute
{
    /// <summary>Maps <paramref name="type"/> to the resource <paramref name="resourceId"/> made from the file <paramref name="path"/>.</summary>
    public XamlResourceIdAttribute(string resourceId, string path, Type type)
    {
        ResourceId = resourceId;
        Path = path;
        Type = type;
    }

    /// <summary>The manifest resource name.</summary>
    public string ResourceId { get; set; }

    /// <summary>The project-relative path of the .xaml file.</summary>
    public string Path { get; set; }

    /// <summary>The x:Class type.</summary>
    public Type Type { get; set; }
}

/// <summary>The XAML could not be turned into objects.</summary>
public class XamlParseException : Exception
{
    /// <summary>Creates the exception for a place in the XAML (when known).</summary>
    public XamlParseException(string message, IXmlLineInfo xmlInfo = null, Exception innerException = null)
        : base(xmlInfo?.HasLineInfo() == true ? $"Position {xmlInfo.LineNumber}:{xmlInfo.LinePosition}. {message}" : message, innerException)
        => XmlInfo = xmlInfo;

    /// <summary>The place in the XAML.</summary>
    public IXmlLineInfo XmlInfo { get; }
}
