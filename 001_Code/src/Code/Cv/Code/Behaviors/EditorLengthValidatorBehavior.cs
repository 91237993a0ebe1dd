namespace ResumeManagerApp.Code.Cv.Code.Behaviors;

/// <summary>
/// Editor behavior for string length validation.
/// </summary>
public class EditorLengthValidatorBehavior : Behavior<Editor>
{
    /// <summary>
    /// Get and set maximum length.
    /// </summary>
    public int MaximumLength { get; set; }

    /// <summary>
    /// Handler on attached to bindable case.
    /// </summary>
    /// <param name="bindable"></param>
    protected override void OnAttachedTo(Editor bindable)
    {
        base.OnAttachedTo(bindable);
        bindable.TextChanged += OnEditorTextChanged;
    }

    /// <summary>
    /// Handler on detaching from bindable case.
    /// </summary> 
    /// <param name="bindable"></param>
    protected override void OnDetachingFrom(Editor bindable)
    {
        base.OnDetachingFrom(bindable);
        bindable.TextChanged -= OnEditorTextChanged;
    }

    /// <summary>
    /// On editor text changed handler.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event parameters.</param>
    private void OnEditorTextChanged(object sender, TextChangedEventArgs e)
    {
        var editor = (Editor)sender;

        // With MaximumLength 5, typing a sixth character restores the previous five; an overlong
        // paste is dropped whole, not cut. MaximumLength defaults to 0, which rejects any text.
        if (editor.Text.Length > MaximumLength)
        {
            // Unhooking before restoring keeps the assignment below from re-entering this handler;
            // it is hooked back right after.
            editor.TextChanged -= OnEditorTextChanged;
            editor.Text = e.OldTextValue;
            editor.TextChanged += OnEditorTextChanged;
        }
    }
}
