/*
 * Recolors an Entry on every text change: red when the text does not parse as a double, otherwise
 * the color held by the first setter of the application resource style ctrlTextColorEntry.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace ResumeManagerApp.Code.Behaviors
{
    public class NumericValidationBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        private void OnEntryTextChanged(object? sender, TextChangedEventArgs args)
        {
            
            // Parsing uses the current culture, and empty text fails, so a cleared field also
            // turns red.
            bool isValid = double.TryParse(args.NewTextValue, out double number);
            
            Entry entry = (Entry)sender!;
            
            Application.Current!.Resources.TryGetValue("ctrlTextColorEntry", out object? value);
            Style style = (Style)value!;
            
            // The first setter of that style must hold a Color, or this cast throws.
            entry.TextColor = isValid ? (Color)style.Setters[0].Value : Color.Parse("Red");
        }
    }
}
