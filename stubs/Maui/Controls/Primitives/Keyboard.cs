// Stand-in for Microsoft.Maui.Keyboard (.NET MAUI Core): the on-screen keyboard an entry asks for.
using System.ComponentModel;

namespace Microsoft.Maui;

/// <summary>The kind of on-screen keyboard a text input shows.</summary>
[TypeConverter(typeof(Converters.KeyboardTypeConverter))]
public class Keyboard
{
    readonly string name;

    Keyboard(string name) => this.name = name;

    /// <summary>The platform's default keyboard.</summary>
    public static Keyboard Default { get; } = new(nameof(Default));

    /// <summary>A keyboard for numbers.</summary>
    public static Keyboard Numeric { get; } = new(nameof(Numeric));

    /// <summary>A keyboard for web addresses.</summary>
    public static Keyboard Url { get; } = new(nameof(Url));

    /// <inheritdoc/>
    public override string ToString() => name;
}
