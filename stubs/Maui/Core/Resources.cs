// Stand-in for .NET MAUI's Microsoft.Maui.Controls.ResourceDictionary, Style, Setter, TriggerBase, Trigger,
// VisualStateManager (VisualStateGroupList, VisualStateGroup, VisualState) and ListStringTypeConverter.
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;

namespace Microsoft.Maui.Controls
{
    /// <summary>Keyed resources, implicit styles (keyed by the target type's full name), class styles and merged dictionaries.</summary>
    public class ResourceDictionary : IDictionary<string, object>
    {
        readonly Dictionary<string, object> inner = [];
        readonly ObservableCollection<ResourceDictionary> merged = [];

        /// <summary>Creates an empty dictionary.</summary>
        public ResourceDictionary()
        {
            merged.CollectionChanged += (s, e) =>
            {
                foreach (var d in e.NewItems?.OfType<ResourceDictionary>() ?? [])
                    d.ValuesChanged += OnMergedChanged;
                foreach (var d in e.OldItems?.OfType<ResourceDictionary>() ?? [])
                    d.ValuesChanged -= OnMergedChanged;
                OnValuesChanged();
            };
        }

        /// <summary>Raised when a value was added or replaced, here or in a merged dictionary.</summary>
        internal event EventHandler ValuesChanged;

        /// <summary>The dictionaries merged into this one; the last one added is searched first.</summary>
        public ICollection<ResourceDictionary> MergedDictionaries => merged;

        /// <summary>The XAML file this dictionary was loaded from (the XAML loader loads it and merges it).</summary>
        [TypeConverter(typeof(UriTypeConverter))]
        public Uri Source { get; set; }

        /// <summary>The number of own entries.</summary>
        public int Count => inner.Count;

        /// <summary>The own keys.</summary>
        public ICollection<string> Keys => inner.Keys;

        /// <summary>The own values.</summary>
        public ICollection<object> Values => inner.Values;

        bool ICollection<KeyValuePair<string, object>>.IsReadOnly => false;

        /// <summary>The resource with <paramref name="index"/>, here or in a merged dictionary.</summary>
        public object this[string index]
        {
            get => TryGetValue(index, out var value) ? value : throw new KeyNotFoundException($"The resource '{index}' is not present in the dictionary.");
            set
            {
                inner[index] = value;
                OnValuesChanged();
            }
        }

        /// <summary>Adds a keyed resource.</summary>
        public void Add(string key, object value)
        {
            if (inner.ContainsKey(key))
                throw new ArgumentException($"A resource with the key '{key}' is already present in the ResourceDictionary.");
            inner.Add(key, value);
            OnValuesChanged();
        }

        /// <summary>Adds an implicit style (keyed by its target type's full name) or a class style.</summary>
        public void Add(Style style)
        {
            if (string.IsNullOrEmpty(style.Class))
            {
                Add(style.TargetType.FullName, style);
                return;
            }
            var key = Style.StyleClassPrefix + style.Class;
            if (!inner.TryGetValue(key, out var classes))
                inner[key] = classes = new List<Style>();
            ((List<Style>)classes).Add(style);
            OnValuesChanged();
        }

        /// <summary>Merges <paramref name="mergedResourceDictionary"/>.</summary>
        public void Add(ResourceDictionary mergedResourceDictionary) => merged.Add(mergedResourceDictionary);

        /// <summary>Whether this dictionary itself holds <paramref name="key"/>.</summary>
        public bool ContainsKey(string key) => inner.ContainsKey(key);

        /// <summary>Removes an own entry.</summary>
        public bool Remove(string key)
        {
            var removed = inner.Remove(key);
            if (removed)
                OnValuesChanged();
            return removed;
        }

        /// <summary>Removes every own entry.</summary>
        public void Clear()
        {
            inner.Clear();
            OnValuesChanged();
        }

        /// <summary>Looks <paramref name="key"/> up here, then in the merged dictionaries, the last merged first.</summary>
        public bool TryGetValue(string key, out object value)
        {
            if (inner.TryGetValue(key, out value))
                return true;
            for (var i = merged.Count - 1; i >= 0; i--)
            {
                if (merged[i].TryGetValue(key, out value))
                    return true;
            }
            value = null;
            return false;
        }

        /// <inheritdoc/>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => inner.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item) => Add(item.Key, item.Value);

        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)inner).Contains(item);

        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((ICollection<KeyValuePair<string, object>>)inner).CopyTo(array, arrayIndex);

        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item) => Remove(item.Key);

        void OnMergedChanged(object sender, EventArgs e) => OnValuesChanged();

        void OnValuesChanged() => ValuesChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Property values set together on elements of one type.</summary>
    [ContentProperty(nameof(Setters))]
    public sealed class Style
    {
        /// <summary>The prefix of a class style's key in a resource dictionary.</summary>
        public const string StyleClassPrefix = "Microsoft.Maui.Controls.StyleClass.";

        /// <summary>Creates a style for elements of <paramref name="targetType"/>.</summary>
        public Style(Type targetType) => TargetType = targetType ?? throw new ArgumentNullException(nameof(targetType));

        /// <summary>The type of the elements it applies to.</summary>
        public Type TargetType { get; }

        /// <summary>The style whose setters apply first.</summary>
        public Style BasedOn { get; set; }

        /// <summary>The resource key of the style whose setters apply first, looked up from the styled element.</summary>
        public string BaseResourceKey { get; set; }

        /// <summary>Whether an implicit style also applies to types derived from <see cref="TargetType"/>.</summary>
        public bool ApplyToDerivedTypes { get; set; }

        /// <summary>Whether the style cascades (kept).</summary>
        public bool CanCascade { get; set; }

        /// <summary>The style class; the style applies to elements whose StyleClass names it.</summary>
        public string Class { get; set; }

        /// <summary>The setters.</summary>
        public IList<Setter> Setters { get; } = [];

        /// <summary>The triggers.</summary>
        public IList<TriggerBase> Triggers { get; } = [];
    }

    /// <summary>One property value of a style, trigger or visual state.</summary>
    [ContentProperty(nameof(Value))]
    public sealed class Setter
    {
        /// <summary>The property set.</summary>
        public BindableProperty Property { get; set; }

        /// <summary>The value.</summary>
        public object Value { get; set; }

        /// <summary>The x:Name of the element set, when not the styled element itself.</summary>
        public string TargetName { get; set; }
    }

    /// <summary>Setters that apply while a condition holds.</summary>
    public abstract class TriggerBase : BindableObject, IAttachedObject
    {
        /// <summary>Creates a trigger for elements of <paramref name="targetType"/>.</summary>
        protected TriggerBase(Type targetType) => TargetType = targetType;

        /// <summary>The type of the elements it applies to.</summary>
        public Type TargetType { get; }

        /// <summary>The setters applied while the condition holds.</summary>
        public IList<Setter> Setters { get; } = [];

        void IAttachedObject.AttachTo(BindableObject bindable) => AttachTo(bindable);

        void IAttachedObject.DetachFrom(BindableObject bindable) => DetachFrom(bindable);

        internal abstract void AttachTo(BindableObject bindable);

        internal abstract void DetachFrom(BindableObject bindable);
    }

    /// <summary>Applies its setters while <see cref="Property"/> equals <see cref="Value"/>.</summary>
    [ContentProperty(nameof(Setters))]
    public sealed class Trigger : TriggerBase
    {
        readonly Dictionary<BindableObject, System.ComponentModel.PropertyChangedEventHandler> attached = [];

        /// <summary>Creates a trigger for elements of <paramref name="targetType"/>.</summary>
        public Trigger(Type targetType) : base(targetType)
        {
        }

        /// <summary>The property watched.</summary>
        public BindableProperty Property { get; set; }

        /// <summary>The value that activates the trigger.</summary>
        public object Value { get; set; }

        internal override void AttachTo(BindableObject bindable)
        {
            if (attached.ContainsKey(bindable))
                return;
            System.ComponentModel.PropertyChangedEventHandler handler = (s, e) =>
            {
                if (e.PropertyName == Property?.PropertyName)
                    Evaluate(bindable);
            };
            attached[bindable] = handler;
            bindable.PropertyChanged += handler;
            Evaluate(bindable);
        }

        internal override void DetachFrom(BindableObject bindable)
        {
            if (!attached.Remove(bindable, out var handler))
                return;
            bindable.PropertyChanged -= handler;
            foreach (var setter in Setters)
                bindable.ClearLayer(setter.Property, BindableObject.Layer.Trigger);
        }

        void Evaluate(BindableObject bindable)
        {
            if (Property == null)
                return;
            var active = TypeConversion.TryConvert(Value, Property.ReturnType, out var value) && Equals(bindable.GetValue(Property), value);
            foreach (var setter in Setters)
            {
                if (active)
                    bindable.SetLayer(setter.Property, setter.Value, BindableObject.Layer.Trigger);
                else
                    bindable.ClearLayer(setter.Property, BindableObject.Layer.Trigger);
            }
        }
    }

    /// <summary>Visual states of elements (held; the stand-in draws nothing and switches no states).</summary>
    public static class VisualStateManager
    {
        /// <summary>The groups of states of an element.</summary>
        public static readonly BindableProperty VisualStateGroupsProperty = BindableProperty.CreateAttached("VisualStateGroups", typeof(VisualStateGroupList), typeof(VisualStateManager), null,
            defaultValueCreator: b => new VisualStateGroupList());

        /// <summary>Sets the groups of <paramref name="visualElement"/>.</summary>
        public static void SetVisualStateGroups(VisualElement visualElement, VisualStateGroupList value) => visualElement.SetValue(VisualStateGroupsProperty, value);
    }

    /// <summary>The visual state groups of an element.</summary>
    public class VisualStateGroupList : IList<VisualStateGroup>
    {
        readonly List<VisualStateGroup> groups = [];

        /// <inheritdoc/>
        public VisualStateGroup this[int index] { get => groups[index]; set => groups[index] = value; }
        /// <inheritdoc/>
        public int Count => groups.Count;
        /// <inheritdoc/>
        public bool IsReadOnly => false;
        /// <inheritdoc/>
        public void Add(VisualStateGroup item) => groups.Add(item);
        /// <inheritdoc/>
        public void Clear() => groups.Clear();
        /// <inheritdoc/>
        public bool Contains(VisualStateGroup item) => groups.Contains(item);
        /// <inheritdoc/>
        public void CopyTo(VisualStateGroup[] array, int arrayIndex) => groups.CopyTo(array, arrayIndex);
        /// <inheritdoc/>
        public IEnumerator<VisualStateGroup> GetEnumerator() => groups.GetEnumerator();
        /// <inheritdoc/>
        public int IndexOf(VisualStateGroup item) => groups.IndexOf(item);
        /// <inheritdoc/>
        public void Insert(int index, VisualStateGroup item) => groups.Insert(index, item);
        /// <inheritdoc/>
        public bool Remove(VisualStateGroup item) => groups.Remove(item);
        /// <inheritdoc/>
        public void RemoveAt(int index) => groups.RemoveAt(index);
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A group of mutually exclusive visual states.</summary>
    [ContentProperty(nameof(States))]
    public sealed class VisualStateGroup
    {
        /// <summary>The group's name.</summary>
        public string Name { get; set; }

        /// <summary>The states.</summary>
        public IList<VisualState> States { get; } = [];
    }

    /// <summary>A named visual state and its setters.</summary>
    [ContentProperty(nameof(Setters))]
    public sealed class VisualState
    {
        /// <summary>The state's name.</summary>
        public string Name { get; set; }

        /// <summary>The setters of the state.</summary>
        public IList<Setter> Setters { get; } = [];

        /// <summary>The type the state applies to.</summary>
        public Type TargetType { get; set; }
    }

    /// <summary>Converts "a, b c" to a list of strings (StyleClass).</summary>
    public class ListStringTypeConverter : TypeConverter
    {
        /// <inheritdoc/>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

        /// <inheritdoc/>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) =>
            value is string s ? s.Split([',', ' '], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList() : base.ConvertFrom(context, culture, value);
    }

}
