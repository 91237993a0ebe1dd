// Stand-in for .NET MAUI's bindings: Microsoft.Maui.Controls.BindingBase, Binding, IValueConverter, and the expression
// that carries values between a source path and a target property.
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Microsoft.Maui.Controls;

/// <summary>Converts values carried by a binding.</summary>
public interface IValueConverter
{
    /// <summary>Source to target.</summary>
    object Convert(object value, Type targetType, object parameter, CultureInfo culture);

    /// <summary>Target to source.</summary>
    object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
}

/// <summary>What every binding has: mode, format and the values used when the source gives none.</summary>
public abstract class BindingBase
{
    /// <summary>The direction values go; Default takes the property's.</summary>
    public BindingMode Mode { get; set; }

    /// <summary>A composite format applied to the value when the target property holds a string.</summary>
    public string StringFormat { get; set; }

    /// <summary>The value used when the path cannot be read.</summary>
    public object FallbackValue { get; set; }

    /// <summary>The value used when the source value is null.</summary>
    public object TargetNullValue { get; set; }

    internal bool HasFallbackValue => FallbackValue != null;
}

/// <summary>A binding to a property path of the binding context or of <see cref="Source"/>.</summary>
public sealed class Binding : BindingBase
{
    /// <summary>The path that means the source itself.</summary>
    public const string SelfPath = ".";

    /// <summary>Creates an empty binding (the source itself).</summary>
    public Binding()
    {
    }

    /// <summary>Creates a binding to <paramref name="path"/>.</summary>
    public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null,
        string stringFormat = null, object source = null)
    {
        Path = path;
        Mode = mode;
        Converter = converter;
        ConverterParameter = converterParameter;
        StringFormat = stringFormat;
        Source = source;
    }

    /// <summary>The dotted property path, with optional indexers ("Items[0].Name").</summary>
    public string Path { get; set; }

    /// <summary>Converts the values.</summary>
    public IValueConverter Converter { get; set; }

    /// <summary>The parameter handed to <see cref="Converter"/>.</summary>
    public object ConverterParameter { get; set; }

    /// <summary>The source; the binding context when null.</summary>
    public object Source { get; set; }
}

/// <summary>One binding applied to one target property: reads the path, listens along it, writes back.</summary>
sealed class BindingExpression
{
    readonly BindableObject target;
    readonly BindableProperty property;
    readonly Binding binding;
    readonly List<(INotifyPropertyChanged Source, PropertyChangedEventHandler Handler)> listeners = [];
    bool applying, applied;
    object leaf;
    string[] parts;

    public BindingExpression(BindableObject target, BindableProperty property, BindingBase binding)
    {
        this.target = target;
        this.property = property;
        this.binding = binding as Binding ?? throw new NotSupportedException($"{binding.GetType().Name} is not supported by the stand-in.");
        Mode = binding.Mode == BindingMode.Default ? property.DefaultBindingMode : binding.Mode;
        parts = Split(this.binding.Path);
    }

    public BindingMode Mode { get; }

    public BindingBase Binding => binding;

    object Source => binding.Source ?? (property == BindableObject.BindingContextProperty ? target.InheritedBindingContext : target.BindingContext);

    /// <summary>Reads the source into the target (unless the mode only writes back) and listens along the path.</summary>
    public void Apply(bool contextChanged = false)
    {
        Unlisten();
        var source = Source;
        if (Mode == BindingMode.OneWayToSource)
        {
            Resolve(source, listen: false, out _);
            WriteBack();
            return;
        }
        if (Mode == BindingMode.OneTime && applied && !contextChanged)
            return;
        var ok = Resolve(source, listen: Mode is BindingMode.OneWay or BindingMode.TwoWay, out var value);
        applied = true;
        object result;
        if (!ok || source == null)
            result = binding.HasFallbackValue ? binding.FallbackValue : property.DefaultValue;
        else
        {
            if (binding.Converter != null)
                value = binding.Converter.Convert(value, property.ReturnType, binding.ConverterParameter, CultureInfo.CurrentUICulture);
            if (value == null && binding.TargetNullValue != null)
                value = binding.TargetNullValue;
            if (binding.StringFormat != null && value != null && value != BindableProperty.UnsetValue && property.ReturnType.IsAssignableFrom(typeof(string)))
                value = string.Format(CultureInfo.CurrentCulture, binding.StringFormat, value);
            if (value == BindableProperty.UnsetValue)
                value = binding.HasFallbackValue ? binding.FallbackValue : property.DefaultValue;
            result = TypeConversion.TryConvert(value, property.ReturnType, out var converted) ? converted : binding.HasFallbackValue ? binding.FallbackValue : property.DefaultValue;
        }
        applying = true;
        try
        {
            target.SetLayer(property, result, BindableObject.Layer.Local);
        }
        finally
        {
            applying = false;
        }
    }

    /// <summary>Stops listening to the source.</summary>
    public void Unapply() => Unlisten();

    /// <summary>Called when the target property changed: a two-way binding writes the value back.</summary>
    public void TargetChanged()
    {
        if (applying || Mode is not (BindingMode.TwoWay or BindingMode.OneWayToSource))
            return;
        WriteBack();
    }

    void WriteBack()
    {
        var source = Source;
        if (source == null || parts.Length == 0)
            return;
        if (!Resolve(source, listen: false, out _) || leaf == null)
            return;
        var value = target.GetValue(property);
        var last = parts[^1];
        var member = Member(leaf.GetType(), last, out var index);
        var type = member switch { PropertyInfo p => p.PropertyType, FieldInfo f => f.FieldType, _ => null };
        if (type == null)
            return;
        if (binding.Converter != null)
            value = binding.Converter.ConvertBack(value, type, binding.ConverterParameter, CultureInfo.CurrentUICulture);
        if (!TypeConversion.TryConvert(value, type, out var converted))
            return;
        applying = true;
        try
        {
            switch (member)
            {
                case PropertyInfo p when p.CanWrite:
                    p.SetValue(leaf, converted, index);
                    break;
                case FieldInfo f:
                    f.SetValue(leaf, converted);
                    break;
            }
        }
        finally
        {
            applying = false;
        }
    }

    /// <summary>Walks the path from <paramref name="source"/>; leaves the object that holds the last part in <see cref="leaf"/>.</summary>
    bool Resolve(object source, bool listen, out object value)
    {
        value = source;
        leaf = null;
        for (var i = 0; i < parts.Length; i++)
        {
            if (value == null)
                return false;
            if (listen && value is INotifyPropertyChanged npc)
                Listen(npc, parts[i]);
            leaf = value;
            var member = Member(value.GetType(), parts[i], out var index);
            switch (member)
            {
                case PropertyInfo p:
                    value = p.GetValue(value, index);
                    break;
                case FieldInfo f:
                    value = f.GetValue(value);
                    break;
                default:
                    return false;
            }
        }
        return true;
    }

    void Listen(INotifyPropertyChanged source, string part)
    {
        var name = part;
        var bracket = name.IndexOf('[');
        if (bracket == 0)
            name = "Item";
        else if (bracket > 0)
            name = name[..bracket];
        PropertyChangedEventHandler handler = (s, e) =>
        {
            if (!applying && (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name || e.PropertyName.StartsWith("Item[", StringComparison.Ordinal) && bracket == 0))
                Apply();
        };
        source.PropertyChanged += handler;
        listeners.Add((source, handler));
    }

    void Unlisten()
    {
        foreach (var (source, handler) in listeners)
            source.PropertyChanged -= handler;
        listeners.Clear();
    }

    static string[] Split(string path)
    {
        if (string.IsNullOrWhiteSpace(path) || path.Trim() == Controls.Binding.SelfPath)
            return [];
        List<string> result = [];
        foreach (var raw in path.Split('.', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries))
        {
            var part = raw;
            var bracket = part.IndexOf('[');
            if (bracket > 0)
            {
                result.Add(part[..bracket]);
                part = part[bracket..];
            }
            result.Add(part);
        }
        return [.. result];
    }

    /// <summary>The property, field or indexer that a path part names; <paramref name="index"/> gets the indexer's argument.</summary>
    static MemberInfo Member(Type type, string part, out object[] index)
    {
        index = null;
        if (part.StartsWith('['))
        {
            var arg = part.Trim('[', ']');
            foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.GetIndexParameters() is [var ip] && TypeConversion.TryConvert(arg, ip.ParameterType, out var key))
                {
                    index = [key];
                    return p;
                }
            }
            return null;
        }
        for (var t = type; t != null; t = t.BaseType)
        {
            var member = (MemberInfo)t.GetProperty(part, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                ?? t.GetField(part, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (member != null)
                return member;
        }
        return type.IsInterface ? type.GetInterfaces().Select(i => i.GetProperty(part)).FirstOrDefault(p => p != null) : null;
    }
}
