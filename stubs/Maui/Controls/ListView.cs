// Stand-in for Microsoft.Maui.Controls.ListView, Cell and ViewCell: the list builds one cell per item from its ItemTemplate
// (the item as the cell's BindingContext), keeps them in the element tree, and NotifyRowTapped selects and taps a row.
using System.Collections;
using System.Collections.Specialized;

namespace Microsoft.Maui.Controls;

/// <summary>A scrolling list of rows, one per item (obsolete in MAUI, still used by the app).</summary>
public class ListView : View
{
    /// <summary>Backs <see cref="ItemsSource"/>.</summary>
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ListView), null,
        propertyChanged: (b, o, n) => ((ListView)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

    /// <summary>Backs <see cref="ItemTemplate"/>.</summary>
    public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ListView), null,
        propertyChanged: (b, o, n) => ((ListView)b).BuildCells());

    /// <summary>Backs <see cref="SelectedItem"/>.</summary>
    public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.OneWayToSource,
        propertyChanged: (b, o, n) => ((ListView)b).OnSelectedItemChanged(n));

    /// <summary>Backs <see cref="SelectionMode"/>.</summary>
    public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(ListViewSelectionMode), typeof(ListView), ListViewSelectionMode.Single,
        propertyChanged: (b, o, n) => { if ((ListViewSelectionMode)n == ListViewSelectionMode.None) ((ListView)b).SelectedItem = null; });

    /// <summary>Backs <see cref="Header"/>.</summary>
    public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(ListView), null,
        propertyChanged: (b, o, n) =>
        {
            var list = (ListView)b;
            list.RemoveLogicalChild(o as Element);
            if (n is Element header)
                list.InsertLogicalChild(0, header);
        });

    readonly List<Cell> cells = [];

    /// <summary>The items shown, one row each.</summary>
    public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

    /// <summary>Makes the cell of a row; the row's item becomes the cell's BindingContext.</summary>
    public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

    /// <summary>The selected item, or null.</summary>
    public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

    /// <summary>Whether rows can be selected.</summary>
    public ListViewSelectionMode SelectionMode { get => (ListViewSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }

    /// <summary>The view or object above the rows.</summary>
    public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }

    /// <summary>Raised when <see cref="SelectedItem"/> changed.</summary>
    public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

    /// <summary>Raised when a row was tapped.</summary>
    public event EventHandler<ItemTappedEventArgs> ItemTapped;

    /// <summary>Taps the row at <paramref name="index"/>, as a finger does: selects its item (unless selection is off),
    /// raises the cell's Tapped, then <see cref="ItemTapped"/>.</summary>
    public void NotifyRowTapped(int index, Cell cell = null)
    {
        var items = Items();
        ArgumentOutOfRangeException.ThrowIfNegative(index);
        ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual(index, items.Count);
        cell ??= index < cells.Count ? cells[index] : null;
        if (SelectionMode != ListViewSelectionMode.None)
            SelectedItem = items[index];
        cell?.OnTapped();
        ItemTapped?.Invoke(this, new(null, items[index], index));
    }

    List<object> Items() => ItemsSource?.Cast<object>().ToList() ?? [];

    void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
    {
        if (oldValue is INotifyCollectionChanged oldObservable)
            oldObservable.CollectionChanged -= OnCollectionChanged;
        if (newValue is INotifyCollectionChanged newObservable)
            newObservable.CollectionChanged += OnCollectionChanged;
        BuildCells();
    }

    void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildCells();

    void BuildCells()
    {
        foreach (var cell in cells)
            RemoveLogicalChild(cell);
        cells.Clear();
        foreach (var item in Items())
        {
            var content = ItemTemplate?.CreateContent(item, this);
            var cell = content as Cell ?? new ViewCell { View = content as View };
            cell.BindingContext = item;
            cells.Add(cell);
            AddLogicalChild(cell);
        }
    }

    void OnSelectedItemChanged(object item)
    {
        var index = item == null ? -1 : Items().IndexOf(item);
        ItemSelected?.Invoke(this, new(item, index));
    }
}

/// <summary>A row of a list.</summary>
public abstract class Cell : Element
{
    /// <summary>Raised when the row was tapped.</summary>
    public event EventHandler Tapped;

    /// <summary>Raises <see cref="Tapped"/>.</summary>
    protected internal virtual void OnTapped() => Tapped?.Invoke(this, EventArgs.Empty);
}

/// <summary>A row that shows a view.</summary>
[ContentProperty(nameof(View))]
public class ViewCell : Cell
{
    View view;

    /// <summary>The view of the row.</summary>
    public View View
    {
        get => view;
        set
        {
            if (ReferenceEquals(view, value))
                return;
            RemoveLogicalChild(view);
            view = value;
            AddLogicalChild(value);
            OnPropertyChanged();
        }
    }
}
