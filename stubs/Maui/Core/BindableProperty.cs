// Stand-in for .NET MAUI's Microsoft.Maui.Controls.BindableProperty, BindablePropertyKey and BindingMode.
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Microsoft.Maui.Controls;

/// <summary>The direction in which a binding carries values.</summary>
public enum BindingMode
{
    /// <summary>The property's default mode.</summary>
    Default,
    /// <summary>Source to target and target to source.</summary>
    TwoWay,
    /// <summary>Source to target.</summary>
    OneWay,
    /// <summary>Target to source.</summary>
    OneWayToSource,
    /// <summary>Source to target once, and again when the binding context changes.</summary>
    OneTime,
}

/// <summary>A property whose value a <see cref="BindableObject"/> holds, that bindings and styles can set.</summary>
public sealed class BindableProperty
{
    /// <summary>Called after the value changed.</summary>
    public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);

    /// <summary>Called before the value changes.</summary>
    public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);

    /// <summary>Turns a value into the one that is stored.</summary>
    public delegate object CoerceValueDelegate(BindableObject bindable, object value);

    /// <summary>Makes the default value of one object.</summary>
    public delegate object CreateDefaultValueDelegate(BindableObject bindable);

    /// <summary>Says whether a value may be stored.</summary>
    public delegate bool ValidateValueDelegate(BindableObject bindable, object value);

    /// <summary>The value that means "not set".</summary>
    public static readonly object UnsetValue = new();

    BindableProperty(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode,
        ValidateValueDelegate validateValue, BindingPropertyChangedDelegate propertyChanged, BindingPropertyChangingDelegate propertyChanging,
        CoerceValueDelegate coerceValue, CreateDefaultValueDelegate defaultValueCreator, bool isReadOnly, bool isAttached)
    {
        ArgumentNullException.ThrowIfNull(propertyName);
        ArgumentNullException.ThrowIfNull(returnType);
        if (defaultBindingMode == BindingMode.Default)
            defaultBindingMode = BindingMode.OneWay;
        if (defaultValue == null && returnType.IsValueType && Nullable.GetUnderlyingType(returnType) == null)
            defaultValue = Activator.CreateInstance(returnType);
        else if (defaultValue != null && !returnType.IsInstanceOfType(defaultValue) && TypeConversion.TryConvert(defaultValue, returnType, out var converted))
            defaultValue = converted;
        PropertyName = propertyName;
        ReturnType = returnType;
        DeclaringType = declaringType;
        DefaultValue = defaultValue;
        DefaultBindingMode = defaultBindingMode;
        ValidateValue = validateValue;
        PropertyChanged = propertyChanged;
        PropertyChanging = propertyChanging;
        CoerceValue = coerceValue;
        DefaultValueCreator = defaultValueCreator;
        IsReadOnly = isReadOnly;
        IsAttached = isAttached;
    }

    /// <summary>The property's name.</summary>
    public string PropertyName { get; }

    /// <summary>The type of the property's values.</summary>
    public Type ReturnType { get; }

    /// <summary>The type that declares the property.</summary>
    public Type DeclaringType { get; }

    /// <summary>The value the property has until it is set.</summary>
    public object DefaultValue { get; }

    /// <summary>The mode of a binding that names none.</summary>
    public BindingMode DefaultBindingMode { get; }

    /// <summary>True when only the holder of the key may set the property.</summary>
    public bool IsReadOnly { get; }

    internal bool IsAttached { get; }
    internal ValidateValueDelegate ValidateValue { get; }
    internal BindingPropertyChangedDelegate PropertyChanged { get; }
    internal BindingPropertyChangingDelegate PropertyChanging { get; }
    internal CoerceValueDelegate CoerceValue { get; }
    internal CreateDefaultValueDelegate DefaultValueCreator { get; }

    /// <summary>Creates a bindable property.</summary>
    public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
        BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
        BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
        CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null) =>
        new(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false, false);

    /// <summary>Creates an attached bindable property.</summary>
    public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue,
        BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
        BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
        CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null) =>
        new(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false, true);

    /// <summary>Creates a read-only bindable property and the key that sets it.</summary>
    public static BindablePropertyKey CreateReadOnly(string propertyName, Type returnType, Type declaringType, object defaultValue,
        BindingMode defaultBindingMode = BindingMode.OneWayToSource, ValidateValueDelegate validateValue = null,
        BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
        CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null) =>
        new(new(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, true, false));

    /// <inheritdoc/>
    public override string ToString() => $"{DeclaringType?.Name}.{PropertyName}";
}

/// <summary>The key that sets a read-only <see cref="BindableProperty"/>.</summary>
public sealed class BindablePropertyKey
{
    internal BindablePropertyKey(BindableProperty property) => BindableProperty = property;

    /// <summary>The property this key sets.</summary>
    public BindableProperty BindableProperty { get; }
}

/// <summary>Conversions the stand-in applies when a value of one type is stored in a property of another.</summary>
static class TypeConversion
{
    /// <summary>Converts <paramref name="value"/> to <paramref name="target"/>: as is, through an implicit operator,
    /// a TypeConverter, or IConvertible (invariant culture).</summary>
    public static bool TryConvert(object value, Type target, out object result)
    {
        result = value;
        if (target == null || target == typeof(object))
            return true;
        if (value == null)
            return !target.IsValueType || Nullable.GetUnderlyingType(target) != null;
        var type = Nullable.GetUnderlyingType(target) ?? target;
        if (type.IsInstanceOfType(value))
            return true;
        try
        {
            if (type == typeof(string))
            {
                result = value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
                return true;
            }
            if (type.IsEnum)
            {
                if (value is string s)
                {
                    if (Enum.TryParse(type, s, true, out var e)) { result = e; return true; }
                    return false;
                }
                result = Enum.ToObject(type, value);
                return true;
            }
            foreach (var m in type.GetMethods(BindingFlags.Public | BindingFlags.Static).Concat(value.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static)))
            {
                if (m.Name is "op_Implicit" && m.ReturnType == type && m.GetParameters() is [var p] && p.ParameterType.IsInstanceOfType(value))
                {
                    result = m.Invoke(null, [value]);
                    return true;
                }
            }
            if (value is string str)
            {
                var converter = TypeDescriptor.GetConverter(type);
                if (converter.CanConvertFrom(typeof(string)))
                {
                    if (str.Length == 0 && type.IsValueType && type.IsPrimitive)
                        return false;
                    result = converter.ConvertFromInvariantString(str);
                    return true;
                }
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
            {
                result = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                return true;
            }
        }
        catch (Exception ex) when (ex is FormatException or InvalidCastException or OverflowException or NotSupportedException or ArgumentException or TargetInvocationException)
        {
        }
        result = null;
        return false;
    }
}
