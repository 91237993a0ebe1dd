// Stands in for the viewer's missing toolbar infrastructure: the small views its toolbars and dialogs are made of
// (ToolbarButtonIcon, SeparatorView, ToolbarIconWithDropdownforZoomPercentage, ZoomFactorPercentageConverter,
// CustomizedEntry, MaterialIconButton, SwipeUpView).
using System.Globalization;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// A toolbar button: an icon of the "Maui Material Assets" font, optionally followed by a text.
    /// </summary>
    internal class ToolbarButtonIcon : Border
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarButtonIcon"/> class showing an icon.
        /// </summary>
        /// <param name="icon">The icon glyph.</param>
        /// <param name="iconColor">The icon colour, or null for the default.</param>
        /// <param name="isIconRotated">Whether the icon is turned upside down.</param>
        internal ToolbarButtonIcon(string icon, Color? iconColor = null, bool? isIconRotated = null)
        {
            IconLabel = CreateIconLabel(icon);
            if (iconColor != null)
                IconLabel.TextColor = iconColor;
            if (isIconRotated == true)
                IconLabel.Rotation = 180;
            Content = IconLabel;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarButtonIcon"/> class showing an icon and a text.
        /// </summary>
        /// <param name="icon">The icon glyph.</param>
        /// <param name="text">The text beside the icon.</param>
        /// <param name="showText">Whether the text is shown.</param>
        internal ToolbarButtonIcon(string icon, string text, bool showText)
        {
            IconLabel = CreateIconLabel(icon);
            TextLabel = new Label { Text = text, FontSize = 16, VerticalOptions = LayoutOptions.Center, IsVisible = showText, Margin = new Thickness(16, 0, 0, 0) };
            Content = new HorizontalStackLayout { Padding = new Thickness(16, 0), Children = { IconLabel, TextLabel } };
        }

        /// <summary>
        /// Gets the label showing the icon.
        /// </summary>
        internal Label? IconLabel { get; }

        /// <summary>
        /// Gets the label showing the text, if any.
        /// </summary>
        internal Label? TextLabel { get; }

        static Label CreateIconLabel(string icon) => new()
        {
            Text = icon,
            FontFamily = "Maui Material Assets",
            FontSize = 24,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
    }

    /// <summary>
    /// A thin line that separates toolbar items.
    /// </summary>
    internal class SeparatorView : BoxView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SeparatorView"/> class.
        /// </summary>
        /// <param name="isVertical">Whether the line runs top to bottom.</param>
        internal SeparatorView(bool isVertical)
        {
            if (isVertical)
                WidthRequest = 1;
            else
                HeightRequest = 1;
        }
    }

    /// <summary>
    /// The zoom item of the desktop toolbar: the zoom percentage and a drop-down icon.
    /// </summary>
    internal class ToolbarIconWithDropdownforZoomPercentage : HorizontalStackLayout
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarIconWithDropdownforZoomPercentage"/> class.
        /// </summary>
        /// <param name="text">The text shown until a binding sets it.</param>
        internal ToolbarIconWithDropdownforZoomPercentage(string text)
        {
            TextLabel = new Label { Text = text, FontSize = 16, VerticalOptions = LayoutOptions.Center };
            Children.Add(TextLabel);
            Children.Add(new Label { Text = ToolbarMaterialFontName.DropDown, FontFamily = "Maui Material Assets", FontSize = 24, VerticalOptions = LayoutOptions.Center });
        }

        /// <summary>
        /// Gets the label showing the zoom percentage.
        /// </summary>
        internal Label TextLabel { get; }
    }

    /// <summary>
    /// Converts a zoom factor (1 = 100 %) to its percentage text and back.
    /// </summary>
    internal class ZoomFactorPercentageConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
            value is double zoomFactor ? Math.Round(zoomFactor * 100).ToString(CultureInfo.InvariantCulture) + "%" : null;

        /// <inheritdoc/>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
            double.TryParse(value?.ToString()?.TrimEnd('%'), NumberStyles.Float, CultureInfo.InvariantCulture, out var percentage) ? percentage / 100 : null;
    }

    /// <summary>
    /// The entry of the viewer's toolbars and dialogs.
    /// </summary>
    internal class CustomizedEntry : Entry
    {
        /// <summary>
        /// Hides the on-screen keyboard: the entry gives up the focus.
        /// </summary>
        internal void HideKeyboard() => Unfocus();
    }

    /// <summary>
    /// A button showing an icon of the "Maui Material Assets" font.
    /// </summary>
    internal class MaterialIconButton : Button
    {
        /// <summary>
        /// Identifies the <see cref="NormalTextColor"/> bindable property.
        /// </summary>
        internal static readonly BindableProperty NormalTextColorProperty = BindableProperty.Create(nameof(NormalTextColor), typeof(Color), typeof(MaterialIconButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((MaterialIconButton)bindable).TextColor = (Color)newValue);

        /// <summary>
        /// Initializes a new instance of the <see cref="MaterialIconButton"/> class.
        /// </summary>
        internal MaterialIconButton()
        {
            FontFamily = "Maui Material Assets";
            BackgroundColor = Colors.Transparent;
        }

        /// <summary>
        /// Gets or sets the colour of the icon while the button is enabled.
        /// </summary>
        internal Color NormalTextColor
        {
            get => (Color)GetValue(NormalTextColorProperty);
            set => SetValue(NormalTextColorProperty, value);
        }
    }

    /// <summary>
    /// A sheet that slides up from the bottom of the viewer and shows one view.
    /// </summary>
    internal abstract class SwipeUpView : ContentView
    {
        /// <summary>
        /// Shows <paramref name="content"/> in the sheet <paramref name="swipeUpView"/>.
        /// </summary>
        /// <param name="content">The view to show.</param>
        /// <param name="swipeUpView">The sheet.</param>
        internal void AddContent(View content, SwipeUpView swipeUpView)
        {
            swipeUpView.VerticalOptions = LayoutOptions.End;
            swipeUpView.Content = content;
        }
    }
}
