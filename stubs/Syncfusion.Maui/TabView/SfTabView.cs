// Stand-in for Syncfusion.Maui.TabView (SfTabView, SfTabItem, TabWidthMode, TabSelectionChangedEventArgs): a tab bar
// with one header per item and the selected item's content below it. Tapping a header selects its item.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.TabView;

/// <summary>How wide the tab headers are.</summary>
public enum TabWidthMode
{
    /// <summary>All headers share the width equally.</summary>
    Default,

    /// <summary>Each header is as wide as its text.</summary>
    SizeToContent,
}

/// <summary>Data of <see cref="SfTabView.SelectionChanged"/>.</summary>
public class TabSelectionChangedEventArgs : EventArgs
{
    /// <summary>The index of the item selected now.</summary>
    public double NewIndex { get; internal set; }

    /// <summary>The index of the item selected before.</summary>
    public double OldIndex { get; internal set; }

    /// <summary>Whether a handler has dealt with the change.</summary>
    public bool Handled { get; set; }
}

/// <summary>One tab: a header and the content shown while it is selected.</summary>
public class SfTabItem : View
{
    /// <summary>Bindable property of <see cref="TextColor"/>.</summary>
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfTabItem));

    /// <summary>Bindable property of <see cref="IsSelected"/>.</summary>
    public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(SfTabItem), false);

    /// <summary>The header text.</summary>
    public string Header { get; set; }

    /// <summary>The content shown while the tab is selected.</summary>
    public View Content { get; set; }

    /// <summary>The colour of the header text.</summary>
    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    /// <summary>Whether the tab is the selected one.</summary>
    public bool IsSelected
    {
        get => (bool)GetValue(IsSelectedProperty);
        internal set => SetValue(IsSelectedProperty, value);
    }
}

/// <summary>A tab bar with the selected tab's content.</summary>
public class SfTabView : SfView
{
    /// <summary>Bindable property of <see cref="SelectedIndex"/>.</summary>
    public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(double), typeof(SfTabView), 0d,
        BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfTabView)b).OnSelectedIndexChanged((double)o, (double)n));

    /// <summary>Creates an empty tab view.</summary>
    public SfTabView() => Items.CollectionChanged += OnItemsChanged;

    /// <summary>The tabs.</summary>
    public ObservableCollection<SfTabItem> Items { get; } = [];

    /// <summary>The index of the selected tab.</summary>
    public double SelectedIndex
    {
        get => (double)GetValue(SelectedIndexProperty);
        set => SetValue(SelectedIndexProperty, value);
    }

    /// <summary>The height of the tab bar.</summary>
    public double TabBarHeight { get; set; } = 48;

    /// <summary>How wide the headers are.</summary>
    public TabWidthMode TabWidthMode { get; set; }

    /// <summary>Raised when another tab is selected.</summary>
    public event EventHandler<TabSelectionChangedEventArgs> SelectionChanged;

    void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        foreach (var item in e.NewItems?.Cast<SfTabItem>() ?? [])
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (_, _) => SelectedIndex = Items.IndexOf(item);
            item.GestureRecognizers.Add(tap);
        }
        Show();
    }

    void OnSelectedIndexChanged(double oldIndex, double newIndex)
    {
        Show();
        SelectionChanged?.Invoke(this, new() { OldIndex = oldIndex, NewIndex = newIndex });
    }

    void Show()
    {
        Clear();
        for (var i = 0; i < Items.Count; i++)
        {
            Items[i].IsSelected = i == (int)SelectedIndex;
            Add(Items[i]);
        }
        if (Items.ElementAtOrDefault((int)SelectedIndex)?.Content is { } content)
            Add(content);
    }
}
