/*
 * Hooks an Entry's TextChanged event and undoes any edit that makes the text longer than
 * MaximumLength, putting back the text from before that change.
 */
using Microsoft.Maui.Controls;

namespace ResumeManagerApp.Code.Behaviors
{
    public class EntryLengthValidatorBehavior : Behavior<Entry>
    {
        public int MaximumLength { get; set; }

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.TextChanged += OnEntryTextChanged;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            base.OnDetachingFrom(entry);
            entry.TextChanged -= OnEntryTextChanged;
        }

        private void OnEntryTextChanged(object? sender, TextChangedEventArgs e)
        {
            // MaximumLength defaults to 0, so unless it is set, any non-empty text is rolled back;
            // null text makes the lifted comparison false.
            if (sender is Entry entry && entry.Text?.Length > MaximumLength)
            {
                // Unhooking around the assignment stops the rollback from re-entering this
                // handler.
                entry.TextChanged -= OnEntryTextChanged;
                entry.Text = e.OldTextValue;  // Rollback
                entry.TextChanged += OnEntryTextChanged;
            }
        }
    }
}
