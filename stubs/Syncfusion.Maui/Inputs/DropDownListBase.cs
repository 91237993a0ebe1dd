// Stand-in for Syncfusion.Maui.Inputs (SfComboBox, SfAutocomplete, their base DropDownListBase and
// SelectionChangedEventArgs): a text box with a list of items. Selecting an item by index or by item sets the other,
// shows the item's text, and raises SelectionChanged.
using System.Collections;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Inputs;

/// <summary>Data of <see cref="DropDownListBase.SelectionChanged"/>.</summary>
public class SelectionChangedEventArgs : EventArgs
{
    /// <summary>Creates the data.</summary>
    public SelectionChangedEventArgs(IList<object> addedItems, IList<object> removedItems)
    {
        AddedItems = addedItems;
        RemovedItems = removedItems;
    }

    /// <summary>The items selected now.</summary>
    public IList<object> AddedItems { get; }

    /// <summary>The items no longer selected.</summary>
    public IList<object> RemovedItems { get; }
}

/// <summary>A text box with a drop-down list of items.</summary>
public abstract class DropDownListBase : SfView
{
    /// <summary>Bindable property of <see cref="ItemsSource"/>.</summary>
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(DropDownListBase), null,
        propertyChanged: (b, o, n) => ((DropDownListBase)b).Select(((DropDownListBase)b).SelectedIndex));

    /// <summary>Bindable property of <see cref="SelectedItem"/>.</summary>
    public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(DropDownListBase), null,
        BindingMode.TwoWay, propertyChanged: (b, o, n) => ((DropDownListBase)b).OnSelectedItemChanged(o, n));

    /// <summary>Bindable property of <see cref="SelectedIndex"/>.</summary>
    public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(DropDownListBase), -1,
        BindingMode.TwoWay, propertyChanged: (b, o, n) => ((DropDownListBase)b).Select((int)n));

    /// <summary>Bindable property of <see cref="Text"/>.</summary>
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(DropDownListBase), string.Empty, BindingMode.TwoWay);

    /// <summary>Bindable property of <see cref="DisplayMemberPath"/>.</summary>
    public static readonly BindableProperty DisplayMemberPathProperty = BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(DropDownListBase), string.Empty);

    /// <summary>Bindable property of <see cref="TextMemberPath"/>.</summary>
    public static readonly BindableProperty TextMemberPathProperty = BindableProperty.Create(nameof(TextMemberPath), typeof(string), typeof(DropDownListBase), string.Empty);

    /// <summary>Bindable property of <see cref="IsClearButtonVisible"/>.</summary>
    public static readonly BindableProperty IsClearButtonVisibleProperty = BindableProperty.Create(nameof(IsClearButtonVisible), typeof(bool), typeof(DropDownListBase), true);

    /// <summary>The items of the list.</summary>
    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    /// <summary>The selected item.</summary>
    public object SelectedItem
    {
        get => GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    /// <summary>The index of the selected item, or -1.</summary>
    public int SelectedIndex
    {
        get => (int)GetValue(SelectedIndexProperty);
        set => SetValue(SelectedIndexProperty, value);
    }

    /// <summary>The text in the box.</summary>
    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    /// <summary>The item member shown in the list.</summary>
    public string DisplayMemberPath
    {
        get => (string)GetValue(DisplayMemberPathProperty);
        set => SetValue(DisplayMemberPathProperty, value);
    }

    /// <summary>The item member shown in the box once the item is selected.</summary>
    public string TextMemberPath
    {
        get => (string)GetValue(TextMemberPathProperty);
        set => SetValue(TextMemberPathProperty, value);
    }

    /// <summary>Whether a button that clears the box is shown.</summary>
    public bool IsClearButtonVisible
    {
        get => (bool)GetValue(IsClearButtonVisibleProperty);
        set => SetValue(IsClearButtonVisibleProperty, value);
    }

    /// <summary>Raised when the selected item changes.</summary>
    public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

    /// <summary>The text of <paramref name="item"/> through <paramref name="path"/>, or the item's own text.</summary>
    protected static string MemberText(object item, string path)
    {
        if (item == null)
            return string.Empty;
        var value = string.IsNullOrEmpty(path) ? item : item.GetType().GetProperty(path)?.GetValue(item);
        return value?.ToString() ?? string.Empty;
    }

    /// <summary>Called after the selected item changed.</summary>
    protected virtual void OnSelectedItemChanged(object oldItem, object newItem)
    {
        var items = ItemsSource?.Cast<object>().ToList();
        if (items != null)
            SelectedIndex = items.IndexOf(newItem);
        Text = MemberText(newItem, TextMemberPath);
        SelectionChanged?.Invoke(this, new(newItem == null ? [] : [newItem], oldItem == null ? [] : [oldItem]));
    }

    void Select(int index)
    {
        var items = ItemsSource?.Cast<object>().ToList();
        if (items == null)
            return;
        SelectedItem = index >= 0 && index < items.Count ? items[index] : null;
    }
}

/// <summary>A drop-down list whose box shows the selected item.</summary>
public class SfComboBox : DropDownListBase
{
}

/// <summary>A text box that suggests items matching its text.</summary>
public class SfAutocomplete : DropDownListBase
{
    /// <summary>Bindable property of <see cref="SelectedValuePath"/>.</summary>
    public static readonly BindableProperty SelectedValuePathProperty = BindableProperty.Create(nameof(SelectedValuePath), typeof(string), typeof(SfAutocomplete), string.Empty);

    /// <summary>The item member that is the selected value.</summary>
    public string SelectedValuePath
    {
        get => (string)GetValue(SelectedValuePathProperty);
        set => SetValue(SelectedValuePathProperty, value);
    }
}
