// Stand-in for Microsoft.Maui.Controls.Picker and DatePicker: they hold their items and choice, keep index and item in step,
// and raise SelectedIndexChanged / DateSelected when the choice changes.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls;

/// <summary>A view that lets the user choose one item of a list.</summary>
public class Picker : View
{
    /// <summary>Backs <see cref="Title"/>.</summary>
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Picker), null);

    /// <summary>Backs <see cref="ItemsSource"/>.</summary>
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(Picker), null,
        propertyChanged: (b, o, n) => ((Picker)b).OnItemsSourceChanged((IList)o, (IList)n));

    /// <summary>Backs <see cref="SelectedIndex"/>.</summary>
    public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(Picker), -1, BindingMode.TwoWay,
        coerceValue: (b, v) => Math.Clamp((int)v, -1, ((Picker)b).Items.Count - 1),
        propertyChanged: (b, o, n) => ((Picker)b).OnSelectedIndexChanged());

    /// <summary>Backs <see cref="SelectedItem"/>.</summary>
    public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Picker), null, BindingMode.TwoWay,
        propertyChanged: (b, o, n) => ((Picker)b).OnSelectedItemChanged(n));

    /// <summary>Backs <see cref="TextColor"/>.</summary>
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Picker), null);

    /// <summary>Backs <see cref="FontSize"/>.</summary>
    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Picker), 14d);

    /// <summary>Backs <see cref="VerticalTextAlignment"/>.</summary>
    public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(Picker), TextAlignment.Center);

    readonly ObservableCollection<string> items = [];
    BindingBase itemDisplayBinding;
    bool syncing;

    /// <summary>A picker with no items.</summary>
    public Picker() => items.CollectionChanged += (s, e) =>
    {
        if (!syncing)
            ClampSelectedIndex();
    };

    /// <summary>The title shown while nothing is chosen.</summary>
    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }

    /// <summary>The texts of the items: added to directly, or made from <see cref="ItemsSource"/>.</summary>
    public IList<string> Items => items;

    /// <summary>The items to choose from; their texts come from <see cref="ItemDisplayBinding"/> or ToString().</summary>
    public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

    /// <summary>The index of the chosen item, -1 for none.</summary>
    public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }

    /// <summary>The chosen item, or null.</summary>
    public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

    /// <summary>The binding that makes an item's text from the item.</summary>
    public BindingBase ItemDisplayBinding
    {
        get => itemDisplayBinding;
        set
        {
            itemDisplayBinding = value;
            ResetItems();
        }
    }

    /// <summary>The text colour.</summary>
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

    /// <summary>The font size.</summary>
    [TypeConverter(typeof(FontSizeConverter))]
    public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }

    /// <summary>Vertical place of the text.</summary>
    public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }

    /// <summary>Raised when <see cref="SelectedIndex"/> changed.</summary>
    public event EventHandler SelectedIndexChanged;

    /// <summary>The text shown for <paramref name="item"/>.</summary>
    internal string GetDisplayMember(object item)
    {
        if (itemDisplayBinding == null || item == null)
            return item?.ToString() ?? "";
        var probe = new DisplayProbe { BindingContext = item };
        probe.SetBinding(DisplayProbe.ValueProperty, itemDisplayBinding);
        return probe.GetValue(DisplayProbe.ValueProperty)?.ToString() ?? "";
    }

    void OnItemsSourceChanged(IList oldValue, IList newValue)
    {
        if (oldValue is INotifyCollectionChanged oldObservable)
            oldObservable.CollectionChanged -= OnItemsSourceCollectionChanged;
        if (newValue is INotifyCollectionChanged newObservable)
            newObservable.CollectionChanged += OnItemsSourceCollectionChanged;
        ResetItems();
    }

    void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => ResetItems();

    void ResetItems()
    {
        if (ItemsSource == null)
            return;
        syncing = true;
        items.Clear();
        foreach (var item in ItemsSource)
            items.Add(GetDisplayMember(item));
        syncing = false;
        ClampSelectedIndex();
    }

    void ClampSelectedIndex()
    {
        var oldIndex = SelectedIndex;
        SelectedIndex = oldIndex;
        if (SelectedIndex == oldIndex)
            UpdateSelectedItem(oldIndex);
    }

    void OnSelectedIndexChanged()
    {
        UpdateSelectedItem(SelectedIndex);
        SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
    }

    void UpdateSelectedItem(int index) =>
        SelectedItem = index < 0 ? null : ItemsSource != null ? ItemsSource[index] : items[index];

    void OnSelectedItemChanged(object item) =>
        SelectedIndex = ItemsSource != null ? ItemsSource.IndexOf(item) : items.IndexOf(item as string);

    /// <summary>Evaluates <see cref="ItemDisplayBinding"/> against one item.</summary>
    sealed class DisplayProbe : BindableObject
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(object), typeof(DisplayProbe), null);
    }
}

/// <summary>A view that lets the user choose a date.</summary>
public class DatePicker : View
{
    /// <summary>Backs <see cref="Date"/>.</summary>
    public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(DatePicker), default(DateTime), BindingMode.TwoWay,
        coerceValue: (b, v) => ((DatePicker)b).Clamp(((DateTime)v).Date),
        propertyChanged: (b, o, n) => ((DatePicker)b).DateSelected?.Invoke(b, new((DateTime)o, (DateTime)n)),
        defaultValueCreator: _ => DateTime.Today);

    /// <summary>Backs <see cref="MinimumDate"/>.</summary>
    public static readonly BindableProperty MinimumDateProperty = BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(DatePicker), new DateTime(1900, 1, 1),
        propertyChanged: (b, o, n) => ((DatePicker)b).Date = ((DatePicker)b).Date);

    /// <summary>Backs <see cref="MaximumDate"/>.</summary>
    public static readonly BindableProperty MaximumDateProperty = BindableProperty.Create(nameof(MaximumDate), typeof(DateTime), typeof(DatePicker), new DateTime(2100, 12, 31),
        propertyChanged: (b, o, n) => ((DatePicker)b).Date = ((DatePicker)b).Date);

    /// <summary>Backs <see cref="TextColor"/>.</summary>
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(DatePicker), null);

    /// <summary>Backs <see cref="FontSize"/>.</summary>
    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(DatePicker), 14d);

    /// <summary>The chosen date, kept between <see cref="MinimumDate"/> and <see cref="MaximumDate"/>.</summary>
    public DateTime Date { get => (DateTime)GetValue(DateProperty); set => SetValue(DateProperty, value); }

    /// <summary>The earliest date that can be chosen.</summary>
    public DateTime MinimumDate { get => (DateTime)GetValue(MinimumDateProperty); set => SetValue(MinimumDateProperty, value); }

    /// <summary>The latest date that can be chosen.</summary>
    public DateTime MaximumDate { get => (DateTime)GetValue(MaximumDateProperty); set => SetValue(MaximumDateProperty, value); }

    /// <summary>The text colour.</summary>
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

    /// <summary>The font size.</summary>
    [TypeConverter(typeof(FontSizeConverter))]
    public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }

    /// <summary>Raised when <see cref="Date"/> changed.</summary>
    public event EventHandler<DateChangedEventArgs> DateSelected;

    DateTime Clamp(DateTime date)
    {
        var min = MinimumDate;
        var max = MaximumDate;
        return date < min ? min : date > max ? max : date;
    }
}
