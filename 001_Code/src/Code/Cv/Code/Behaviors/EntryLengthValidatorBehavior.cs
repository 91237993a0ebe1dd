namespace ResumeManagerApp.Code.Cv.Code.Behaviors;

/// <summary>
/// Entry behavior for string length validation.
/// </summary>
public class EntryLengthValidatorBehavior : Behavior<Entry>
{
    /// <summary>
    /// Get and set maximum length.
    /// </summary>
    public int MaximumLength { get; set; }

    /// <summary>
    /// Handler on attached to bindable case.
    /// </summary>
    /// <param name="bindable"></param>
    protected override void OnAttachedTo(Entry bindable)
    {
        base.OnAttachedTo(bindable);
        bindable.TextChanged += OnEntryTextChanged;
    }

    /// <summary>
    /// Handler on detaching from bindable case.
    /// </summary>
    /// <param name="bindable"></param>
    protected override void OnDetachingFrom(Entry bindable)
    {
        base.OnDetachingFrom(bindable);
        bindable.TextChanged -= OnEntryTextChanged;
    }

    /// <summary>
    /// On entry text changed handler.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event parameters.</param>
    private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
    {
        var entry = (Entry)sender;

        // With MaximumLength 5, a sixth character brings back the earlier five; a paste that
        // overshoots is discarded entirely, not truncated. Left at 0, any text is refused.
        if (entry.Text.Length > MaximumLength)
        {
            // Unhooking first stops the restore below from firing this handler again; it is
            // reattached immediately afterwards.
            entry.TextChanged -= OnEntryTextChanged;
            entry.Text = e.OldTextValue;
            entry.TextChanged += OnEntryTextChanged;
        }
    }
}
