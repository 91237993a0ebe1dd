/*
 * Hooks an Editor's TextChanged event and undoes any edit that makes the text longer than
 * MaximumLength, putting back the text from before that change.
 */
using Microsoft.Maui.Controls;

namespace ResumeManagerApp.Code.Behaviors
{
    public class EditorLengthValidatorBehavior : Behavior<Editor>
    {
        public int MaximumLength { get; set; }

        protected override void OnAttachedTo(Editor editor)
        {
            base.OnAttachedTo(editor);
            editor.TextChanged += OnEditorTextChanged;
        }

        protected override void OnDetachingFrom(Editor editor)
        {
            base.OnDetachingFrom(editor);
            editor.TextChanged -= OnEditorTextChanged;
        }

        private void OnEditorTextChanged(object? sender, TextChangedEventArgs e)
        {
            // MaximumLength defaults to 0, so unless it is set, any non-empty text is rolled back;
            // null text makes the lifted comparison false.
            if (sender is Editor editor && editor.Text?.Length > MaximumLength)
            {
                // Unhooking around the assignment stops the rollback from re-entering this
                // handler.
                editor.TextChanged -= OnEditorTextChanged;
                editor.Text = e.OldTextValue;  // Rollback
                editor.TextChanged += OnEditorTextChanged;
            }
        }
    }
}
