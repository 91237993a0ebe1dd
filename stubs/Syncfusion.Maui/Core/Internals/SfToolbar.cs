// Stand-in for Syncfusion's toolbar (SfToolbar, SfToolbarItem, its event args and ToolbarOrientation), which the PDF
// viewer's toolbars use from Syncfusion.Maui.Core.Internals: a row of item views that reports taps and touches on them.
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Syncfusion.Maui.Core.Internals;

/// <summary>The direction a toolbar lays its items out in.</summary>
public enum ToolbarOrientation
{
    /// <summary>Left to right.</summary>
    Horizontal,

    /// <summary>Top to bottom.</summary>
    Vertical,
}

/// <summary>One item of an <see cref="SfToolbar"/>: a view and its name.</summary>
public class SfToolbarItem
{
    /// <summary>The view shown for the item.</summary>
    public View View { get; set; }

    /// <summary>The item's name, reported in the toolbar's events.</summary>
    public string Name { get; set; }
}

/// <summary>Data of <see cref="SfToolbar.Tapped"/>.</summary>
public class ToolbarTappedEventArgs : EventArgs
{
    /// <summary>The item tapped now.</summary>
    public SfToolbarItem NewToolbarItem { get; internal set; }

    /// <summary>The item tapped before.</summary>
    public SfToolbarItem PreviousToolbarItem { get; internal set; }
}

/// <summary>Data of <see cref="SfToolbar.Touch"/>.</summary>
public class ToolbarTouchEventArgs : EventArgs
{
    /// <summary>The item touched.</summary>
    public SfToolbarItem ToolbarItem { get; internal set; }

    /// <summary>What the pointer did.</summary>
    public PointerActions PointerAction { get; internal set; }
}

/// <summary>Data of <see cref="SfToolbar.LongPressed"/>.</summary>
public class ToolbarLongPressEventArgs : EventArgs
{
    /// <summary>The item long-pressed.</summary>
    public SfToolbarItem ToolbarItem { get; internal set; }
}

/// <summary>A toolbar: leading items, items and trailing items, shown in that order. A tap on an item's view raises
/// <see cref="Touch"/> (pressed, then released) and <see cref="Tapped"/>.</summary>
public class SfToolbar : SfView
{
    ObservableCollection<SfToolbarItem> leadingItems, items, trailingItems;
    SfToolbarItem lastTapped;
    readonly Dictionary<View, TapGestureRecognizer> taps = [];

    /// <summary>Creates an empty horizontal toolbar.</summary>
    public SfToolbar()
    {
        LeadingItems = [];
        Items = [];
        TrailingItems = [];
    }

    /// <summary>The items shown first.</summary>
    public ObservableCollection<SfToolbarItem> LeadingItems
    {
        get => leadingItems;
        set => Swap(ref leadingItems, value);
    }

    /// <summary>The items shown in the middle.</summary>
    public ObservableCollection<SfToolbarItem> Items
    {
        get => items;
        set => Swap(ref items, value);
    }

    /// <summary>The items shown last.</summary>
    public ObservableCollection<SfToolbarItem> TrailingItems
    {
        get => trailingItems;
        set => Swap(ref trailingItems, value);
    }

    /// <summary>The direction of the items.</summary>
    public ToolbarOrientation Orientation { get; set; }

    /// <summary>Raised when an item is tapped.</summary>
    public event EventHandler<ToolbarTappedEventArgs> Tapped;

    /// <summary>Raised for each pointer action on an item.</summary>
    public event EventHandler<ToolbarTouchEventArgs> Touch;

    /// <summary>Raised when an item is long-pressed.</summary>
    public event EventHandler<ToolbarLongPressEventArgs> LongPressed;

    void Swap(ref ObservableCollection<SfToolbarItem> field, ObservableCollection<SfToolbarItem> value)
    {
        if (field != null)
            field.CollectionChanged -= OnItemsChanged;
        field = value;
        if (field != null)
            field.CollectionChanged += OnItemsChanged;
        Rebuild();
    }

    void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

    IEnumerable<SfToolbarItem> AllItems() =>
        new[] { leadingItems, items, trailingItems }.Where(c => c != null).SelectMany(c => c).Where(i => i?.View != null);

    void Rebuild()
    {
        Clear();
        foreach (var (view, tap) in taps)
            view.GestureRecognizers.Remove(tap);
        taps.Clear();
        foreach (var item in AllItems())
        {
            if (taps.ContainsKey(item.View))
                continue;
            var tap = new TapGestureRecognizer();
            var view = item.View;
            tap.Tapped += (_, _) => OnItemTapped(AllItems().FirstOrDefault(i => i.View == view));
            view.GestureRecognizers.Add(tap);
            taps[view] = tap;
            Add(view);
        }
    }

    void OnItemTapped(SfToolbarItem item)
    {
        if (item == null)
            return;
        Touch?.Invoke(this, new() { ToolbarItem = item, PointerAction = PointerActions.Pressed });
        Touch?.Invoke(this, new() { ToolbarItem = item, PointerAction = PointerActions.Released });
        Tapped?.Invoke(this, new() { NewToolbarItem = item, PreviousToolbarItem = lastTapped });
        lastTapped = item;
    }
}
