// Stand-in for .NET MAUI's Microsoft.Maui.Controls.BindableObject: property values in layers (local, style,
// inherited), bindings, dynamic resources, BindingContext and change notification.
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Dispatching;

namespace Microsoft.Maui.Controls;

/// <summary>An object whose <see cref="BindableProperty"/> values can be bound, styled and observed.</summary>
public abstract class BindableObject : INotifyPropertyChanged
{
    /// <summary>The object that bindings without a source read from; inherited down the element tree.</summary>
    public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject),
        propertyChanged: (b, o, n) => b.BindingContextChangedCore());

    /// <summary>Where a value comes from, weakest first.</summary>
    internal enum Layer { Inherited, Style, Trigger, Local }

    /// <summary>What an object holds for one property.</summary>
    internal sealed class Slot
    {
        public readonly object[] Values = new object[4];
        public readonly bool[] IsSet = new bool[4];
        public BindingExpression Binding;
        public string DynamicResourceKey;
        public bool HasEffective;
        public object Effective;
    }

    readonly Dictionary<BindableProperty, Slot> slots = [];
    IDispatcher dispatcher;

    /// <summary>Raised after a property changed.</summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>Raised before a property changes.</summary>
    public event Microsoft.Maui.Controls.PropertyChangingEventHandler PropertyChanging;

    /// <summary>Raised when <see cref="BindingContext"/> changed.</summary>
    public event EventHandler BindingContextChanged;

    /// <summary>The object that bindings without a source read from.</summary>
    public object BindingContext
    {
        get => GetValue(BindingContextProperty);
        set => SetValue(BindingContextProperty, value);
    }

    /// <summary>The dispatcher of the thread this object belongs to.</summary>
    public IDispatcher Dispatcher => dispatcher ??= Microsoft.Maui.Dispatching.Dispatcher.GetForCurrentThread();

    /// <summary>The value of <paramref name="property"/>.</summary>
    public object GetValue(BindableProperty property)
    {
        ArgumentNullException.ThrowIfNull(property);
        if (slots.TryGetValue(property, out var slot) && slot.HasEffective)
            return slot.Effective;
        return DefaultOf(property);
    }

    /// <summary>Sets <paramref name="property"/> locally; a one-way binding or dynamic resource on it is dropped.</summary>
    public void SetValue(BindableProperty property, object value)
    {
        ArgumentNullException.ThrowIfNull(property);
        if (property.IsReadOnly)
            throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
        SetLocal(property, value, true);
    }

    /// <summary>Sets a read-only property through its key.</summary>
    public void SetValue(BindablePropertyKey propertyKey, object value)
    {
        ArgumentNullException.ThrowIfNull(propertyKey);
        SetLocal(propertyKey.BindableProperty, value, true);
    }

    /// <summary>Removes the local value of <paramref name="property"/>.</summary>
    public void ClearValue(BindableProperty property)
    {
        ArgumentNullException.ThrowIfNull(property);
        if (property.IsReadOnly)
            throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
        ClearLayer(property, Layer.Local);
    }

    /// <summary>Removes the local value of a read-only property.</summary>
    public void ClearValue(BindablePropertyKey propertyKey) => ClearLayer(propertyKey.BindableProperty, Layer.Local);

    /// <summary>True when <paramref name="property"/> has a value set (locally, by a style or a binding).</summary>
    public bool IsSet(BindableProperty property) =>
        slots.TryGetValue(property, out var slot) && (slot.IsSet[(int)Layer.Local] || slot.IsSet[(int)Layer.Style] || slot.IsSet[(int)Layer.Trigger]);

    /// <summary>Binds <paramref name="targetProperty"/> to a source through <paramref name="binding"/>.</summary>
    public void SetBinding(BindableProperty targetProperty, BindingBase binding)
    {
        ArgumentNullException.ThrowIfNull(targetProperty);
        ArgumentNullException.ThrowIfNull(binding);
        var slot = SlotOf(targetProperty);
        slot.Binding?.Unapply();
        slot.DynamicResourceKey = null;
        slot.Binding = new(this, targetProperty, binding);
        slot.Binding.Apply();
    }

    /// <summary>Sets <paramref name="bindable"/>'s binding context unless the child has one of its own.</summary>
    public static void SetInheritedBindingContext(BindableObject bindable, object value)
    {
        bindable.SetLayer(BindingContextProperty, value, Layer.Inherited);
        if (bindable.slots.TryGetValue(BindingContextProperty, out var slot) && slot.Binding != null)
            slot.Binding.Apply(contextChanged: true);
    }

    /// <summary>The binding context handed down by the parent.</summary>
    internal object InheritedBindingContext =>
        slots.TryGetValue(BindingContextProperty, out var slot) ? slot.Values[(int)Layer.Inherited] : null;

    /// <summary>Called when <see cref="BindingContext"/> changed.</summary>
    protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);

    /// <summary>Raises <see cref="PropertyChanged"/>.</summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
        PropertyChanged?.Invoke(this, new(propertyName));

    /// <summary>Raises <see cref="PropertyChanging"/>.</summary>
    protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null) =>
        PropertyChanging?.Invoke(this, new(propertyName));

    void BindingContextChangedCore()
    {
        foreach (var slot in slots.Values.Where(s => s.Binding != null).ToList())
            slot.Binding.Apply(contextChanged: true);
        OnBindingContextChanged();
    }

    internal object DefaultOf(BindableProperty property)
    {
        if (property.DefaultValueCreator == null)
            return property.DefaultValue;
        var slot = SlotOf(property);
        if (!slot.HasEffective)
        {
            slot.Effective = property.DefaultValueCreator(this);
            slot.HasEffective = true;
        }
        return slot.Effective;
    }

    internal Slot SlotOf(BindableProperty property)
    {
        if (!slots.TryGetValue(property, out var slot))
            slots[property] = slot = new();
        return slot;
    }

    internal IEnumerable<BindableProperty> SetProperties => slots.Keys;

    internal bool TryGetSlot(BindableProperty property, out Slot slot) => slots.TryGetValue(property, out slot);

    /// <summary>A local set: from code (dropping a one-way binding and a dynamic resource) or from a binding or resource.</summary>
    internal void SetLocal(BindableProperty property, object value, bool fromCode)
    {
        if (fromCode && slots.TryGetValue(property, out var slot))
        {
            slot.DynamicResourceKey = null;
            if (slot.Binding != null && slot.Binding.Mode is BindingMode.OneWay or BindingMode.OneTime)
            {
                slot.Binding.Unapply();
                slot.Binding = null;
            }
        }
        SetLayer(property, value, Layer.Local);
    }

    internal void SetLayer(BindableProperty property, object value, Layer layer)
    {
        if (value == BindableProperty.UnsetValue)
        {
            ClearLayer(property, layer);
            return;
        }
        if (!TypeConversion.TryConvert(value, property.ReturnType, out var converted))
        {
            // MAUI logs the failed conversion and keeps the old value.
            Console.Error.WriteLine($"warning: cannot convert {value} to type '{property.ReturnType}' for {property}");
            return;
        }
        if (property.CoerceValue != null)
            converted = property.CoerceValue(this, converted);
        if (property.ValidateValue != null && !property.ValidateValue(this, converted))
            throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
        var slot = SlotOf(property);
        slot.Values[(int)layer] = converted;
        slot.IsSet[(int)layer] = true;
        Refresh(property, slot);
    }

    internal void ClearLayer(BindableProperty property, Layer layer)
    {
        if (!slots.TryGetValue(property, out var slot) || !slot.IsSet[(int)layer])
            return;
        slot.Values[(int)layer] = null;
        slot.IsSet[(int)layer] = false;
        Refresh(property, slot);
    }

    void Refresh(BindableProperty property, Slot slot)
    {
        var old = GetValue(property);
        object value = null;
        var found = false;
        for (var i = slot.IsSet.Length - 1; i >= 0 && !found; i--)
        {
            if (slot.IsSet[i])
            {
                value = slot.Values[i];
                found = true;
            }
        }
        if (!found)
        {
            value = property.DefaultValueCreator != null ? property.DefaultValueCreator(this) : property.DefaultValue;
        }
        if (property == BindingContextProperty ? ReferenceEquals(old, value) : Equals(old, value))
        {
            slot.Effective = value;
            slot.HasEffective = true;
            return;
        }
        OnPropertyChanging(property.PropertyName);
        property.PropertyChanging?.Invoke(this, old, value);
        slot.Effective = value;
        slot.HasEffective = true;
        slot.Binding?.TargetChanged();
        OnPropertyChanged(property.PropertyName);
        property.PropertyChanged?.Invoke(this, old, value);
    }
}

/// <summary>Handles <see cref="BindableObject.PropertyChanging"/>.</summary>
public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);

/// <summary>The name of a property that is about to change.</summary>
public class PropertyChangingEventArgs : EventArgs
{
    /// <summary>Creates the arguments for <paramref name="propertyName"/>.</summary>
    public PropertyChangingEventArgs(string propertyName) => PropertyName = propertyName;

    /// <summary>The name of the property.</summary>
    public virtual string PropertyName { get; }
}

/// <summary>Extension methods MAUI puts on <see cref="BindableObject"/>.</summary>
public static class BindableObjectExtensions
{
    /// <summary>Binds <paramref name="targetProperty"/> to <paramref name="path"/> of the binding context.</summary>
    public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default,
        IValueConverter converter = null, string stringFormat = null) =>
        self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));

    /// <summary>Sets <paramref name="property"/> to <paramref name="light"/> or <paramref name="dark"/> by the app's theme.</summary>
    public static void SetAppThemeColor(this BindableObject self, BindableProperty property, Graphics.Color light, Graphics.Color dark)
    {
        var theme = Application.Current?.RequestedTheme ?? ApplicationModel.AppTheme.Light;
        self.SetValue(property, theme == ApplicationModel.AppTheme.Dark ? dark : light);
    }
}
