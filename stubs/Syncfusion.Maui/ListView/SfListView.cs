// Stand-in for Syncfusion.Maui.ListView (SfListView, its layouts and tap/long-press event args): a list that builds one
// view per data item from its ItemTemplate, and reports taps on them (a tap also selects the item).
using System.Collections;
using System.Collections.Specialized;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.ListView;

/// <summary>The direction a list scrolls in.</summary>
public enum ItemsLayoutOrientation
{
    /// <summary>Top to bottom.</summary>
    Vertical,

    /// <summary>Left to right.</summary>
    Horizontal,
}

/// <summary>How a list arranges its items.</summary>
public abstract class ListViewLayout : BindableObject
{
}

/// <summary>Items in rows of <see cref="SpanCount"/> columns.</summary>
public class GridLayout : ListViewLayout
{
    /// <summary>The number of columns.</summary>
    public int SpanCount { get; set; } = 2;
}

/// <summary>Data of <see cref="SfListView.ItemTapped"/>.</summary>
public class ItemTappedEventArgs : EventArgs
{
    /// <summary>Creates the data for <paramref name="dataItem"/>.</summary>
    public ItemTappedEventArgs(object dataItem) => DataItem = dataItem;

    /// <summary>The data item tapped.</summary>
    public object DataItem { get; }
}

/// <summary>Data of <see cref="SfListView.ItemLongPress"/>.</summary>
public class ItemLongPressEventArgs : EventArgs
{
    /// <summary>Creates the data for <paramref name="dataItem"/>.</summary>
    public ItemLongPressEventArgs(object dataItem) => DataItem = dataItem;

    /// <summary>The data item long-pressed.</summary>
    public object DataItem { get; }
}

/// <summary>A list of data items, each shown through <see cref="ItemTemplate"/>.</summary>
public class SfListView : SfView
{
    /// <summary>Bindable property of <see cref="ItemsSource"/>.</summary>
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
        propertyChanged: (b, o, n) => ((SfListView)b).OnItemsSourceChanged(o as INotifyCollectionChanged, n as INotifyCollectionChanged));

    /// <summary>Bindable property of <see cref="ItemTemplate"/>.</summary>
    public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null,
        propertyChanged: (b, o, n) => ((SfListView)b).BuildItems());

    /// <summary>Bindable property of <see cref="SelectedItem"/>.</summary>
    public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay);

    /// <summary>The data items.</summary>
    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    /// <summary>Builds the view of one data item (a view or a ViewCell).</summary>
    public DataTemplate ItemTemplate
    {
        get => (DataTemplate)GetValue(ItemTemplateProperty);
        set => SetValue(ItemTemplateProperty, value);
    }

    /// <summary>The selected data item.</summary>
    public object SelectedItem
    {
        get => GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    /// <summary>The background of the selected item.</summary>
    public Brush SelectionBackground { get; set; }

    /// <summary>The height (or, horizontally, the width) of an item.</summary>
    public double ItemSize { get; set; } = 48;

    /// <summary>The direction the list scrolls in.</summary>
    public ItemsLayoutOrientation Orientation { get; set; }

    /// <summary>How the items are arranged.</summary>
    public ListViewLayout ItemsLayout { get; set; }

    /// <summary>Raised when an item is tapped.</summary>
    public event EventHandler<ItemTappedEventArgs> ItemTapped;

    /// <summary>Raised when an item is long-pressed.</summary>
    public event EventHandler<ItemLongPressEventArgs> ItemLongPress;

    void OnItemsSourceChanged(INotifyCollectionChanged oldItems, INotifyCollectionChanged newItems)
    {
        if (oldItems != null)
            oldItems.CollectionChanged -= OnCollectionChanged;
        if (newItems != null)
            newItems.CollectionChanged += OnCollectionChanged;
        BuildItems();
    }

    void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildItems();

    void BuildItems()
    {
        Clear();
        if (ItemsSource == null)
            return;
        foreach (var item in ItemsSource)
        {
            var content = ItemTemplate?.CreateContent();
            var view = (content as ViewCell)?.View ?? content as View ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (_, _) => OnItemTapped(item);
            view.GestureRecognizers.Add(tap);
            Add(view);
        }
    }

    void OnItemTapped(object item)
    {
        ItemTapped?.Invoke(this, new(item));
        SelectedItem = item;
    }
}
