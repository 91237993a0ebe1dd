namespace ResumeManagerApp.Code.Cv.Code.Behaviors;

/// <summary>
/// Entry behavior for numeric validation.
/// </summary>
public class NumericValidationBehavior : Behavior<Entry>
{
    /// <summary>
    /// Handler on attached to bindable.
    /// </summary>
    /// <param name="entry"></param>
    protected override void OnAttachedTo(Entry entry)
    {
        entry.TextChanged += OnEntryTextChanged;
        base.OnAttachedTo(entry);
    }

    /// <summary>
    /// Handler on detaching from bindable.
    /// </summary>
    /// <param name="entry"></param>
    protected override void OnDetachingFrom(Entry entry)
    {
        entry.TextChanged -= OnEntryTextChanged;
        base.OnDetachingFrom(entry);
    }

    /// <summary>
    /// On text changed handler.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="args">Event parameters.</param>
    private void OnEntryTextChanged(object sender, TextChangedEventArgs args)
    {
        // Only the color changes; invalid text stays in the entry. Empty text fails to parse and
        // turns red, and parsing follows the current culture.
        bool isValid = double.TryParse(args.NewTextValue, out double result);
        // Assumes the resource "ctrlTextColorEntry" exists and is a Style whose first setter holds
        // a Color.
        Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue("ctrlTextColorEntry", out object styleValue);
        ((Entry)sender).TextColor = isValid ? (Microsoft.Maui.Graphics.Color)((Style)styleValue).Setters[0].Value : Microsoft.Maui.Graphics.Color.Parse("Red");
    }
}
