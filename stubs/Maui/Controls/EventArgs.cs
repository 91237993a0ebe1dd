// Stand-in for the event argument classes of .NET MAUI Controls that the app's handlers take.
namespace Microsoft.Maui.Controls;

/// <summary>The text of an input before and after a change.</summary>
public class TextChangedEventArgs : EventArgs
{
    /// <summary>Arguments for a change from one text to another.</summary>
    public TextChangedEventArgs(string oldTextValue, string newTextValue)
    {
        OldTextValue = oldTextValue;
        NewTextValue = newTextValue;
    }

    /// <summary>The text before the change.</summary>
    public string OldTextValue { get; }

    /// <summary>The text after the change.</summary>
    public string NewTextValue { get; }
}

/// <summary>The new state of a switch.</summary>
public class ToggledEventArgs : EventArgs
{
    /// <summary>Arguments for a switch turned on or off.</summary>
    public ToggledEventArgs(bool value) => Value = value;

    /// <summary>True when the switch is now on.</summary>
    public bool Value { get; }
}

/// <summary>The date of a date picker before and after a change.</summary>
public class DateChangedEventArgs : EventArgs
{
    /// <summary>Arguments for a change from one date to another.</summary>
    public DateChangedEventArgs(DateTime oldDate, DateTime newDate)
    {
        OldDate = oldDate;
        NewDate = newDate;
    }

    /// <summary>The date before the change.</summary>
    public DateTime OldDate { get; }

    /// <summary>The date after the change.</summary>
    public DateTime NewDate { get; }
}

/// <summary>The parameter of a tap.</summary>
public class TappedEventArgs : EventArgs
{
    /// <summary>Arguments for a tap with the recognizer's command parameter.</summary>
    public TappedEventArgs(object parameter) => Parameter = parameter;

    /// <summary>The tap recognizer's <see cref="TapGestureRecognizer.CommandParameter"/>.</summary>
    public object Parameter { get; }
}

/// <summary>The row of a list view that was tapped.</summary>
public class ItemTappedEventArgs : EventArgs
{
    /// <summary>Arguments for a tap on the item at the index.</summary>
    public ItemTappedEventArgs(object group, object item, int itemIndex)
    {
        Group = group;
        Item = item;
        ItemIndex = itemIndex;
    }

    /// <summary>The group of the item (none here: lists are not grouped).</summary>
    public object Group { get; }

    /// <summary>The tapped item.</summary>
    public object Item { get; }

    /// <summary>The index of the tapped item.</summary>
    public int ItemIndex { get; }
}

/// <summary>The item a list view selected.</summary>
public class SelectedItemChangedEventArgs : EventArgs
{
    /// <summary>Arguments for a selection of the item at the index.</summary>
    public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex)
    {
        SelectedItem = selectedItem;
        SelectedItemIndex = selectedItemIndex;
    }

    /// <summary>The selected item, or null.</summary>
    public object SelectedItem { get; }

    /// <summary>The index of the selected item, or -1.</summary>
    public int SelectedItemIndex { get; }
}
