// Stand-in for .NET MAUI's attributes the XAML loader and the code read: Microsoft.Maui.Controls.ContentPropertyAttribute,
// QueryPropertyAttribute, Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute and XamlCompilationOptions.
namespace Microsoft.Maui.Controls
{
    /// <summary>Names the property that a XAML element's content sets.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        /// <summary>Creates the attribute.</summary>
        public ContentPropertyAttribute(string name) => Name = name;

        /// <summary>The property's name.</summary>
        public string Name { get; }
    }

    /// <summary>Maps a navigation query parameter to a property of the page (or its class).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class QueryPropertyAttribute : Attribute
    {
        /// <summary>Creates the attribute.</summary>
        public QueryPropertyAttribute(string name, string queryId)
        {
            Name = name;
            QueryId = queryId;
        }

        /// <summary>The property's name.</summary>
        public string Name { get; }

        /// <summary>The query parameter's name.</summary>
        public string QueryId { get; }
    }
}

namespace Microsoft.Maui.Controls.Xaml
{
    /// <summary>How XAML is compiled.</summary>
    [Flags]
    public enum XamlCompilationOptions
    {
        /// <summary>Parsed at run time.</summary>
        Skip = 1 << 0,
        /// <summary>Compiled at build time.</summary>
        Compile = 1 << 1,
    }

    /// <summary>Says how the XAML of a type or assembly is compiled (the stand-in always loads it at run time).</summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        /// <summary>Creates the attribute.</summary>
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) => XamlCompilationOptions = xamlCompilationOptions;

        /// <summary>The options.</summary>
        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }
}
