/*
 * Shows popup alerts built on Syncfusion's SfPopup. Each method loads the style dictionary and
 * builds header, content and footer templates. The template lambdas capture the caller's title,
 * message, button texts and commands. The method then stores the new popup in Popup and shows it.
 * Styles are looked up by string key, so every key used must exist in Dictionary. IAlert lets
 * callers depend on the two calls without the concrete class.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Popup;

namespace Fenlemex.Api.Code
{
    public class Alert : IAlert
    {
        /// <summary>
        /// Holds the most recently shown popup. Each call replaces it without closing the earlier
        /// one, and the initial SfPopup assigned here is never shown by this class.
        /// </summary>
        public SfPopup Popup { get; set; } = new SfPopup();

        public Alert()
        {
            
        }
        
        /// <summary>
        /// Shows a popup with a single button bound to declineCommand. Nothing in this method
        /// closes the popup, so closing is left to the command or to the popup itself.
        /// </summary>
        public void WithOneButton(ICommand declineCommand, string title, string message, string buttonDeclineText = "OK")
        {
            // A fresh Dictionary is built on every call, and its constructor loads the XAML
            // resources. Any key missing from it makes the indexer lookups below throw
            // KeyNotFoundException.
            var styles = new Dictionary();
            
            // Height is 245 here and 215 in WithTwoButtons. After the 72 header and 88 footer,
            // that leaves about 85 for the message here and 55 there.
            var popup = new SfPopup
            {
                WidthRequest = 312,
                HeightRequest = 245,
                ShowFooter = true,
                HeaderHeight = 72,
                FooterHeight = 88,
                Style = (Microsoft.Maui.Controls.Style)styles["PopupStyle"],
                HeaderTemplate = new DataTemplate(() =>
                {
                    var header = new Label
                    {
                        Text = title,
                        Style = (Microsoft.Maui.Controls.Style)styles["PopupHeaderLabelStyle"],
                        HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                        VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                    };

                    return header;
                }),
                ContentTemplate = new DataTemplate(() =>
                {
                    var content = new Label
                    {
                        Text = message,
                        Style = (Microsoft.Maui.Controls.Style)styles["PopupContentLabelStyle"],
                        HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                        Padding = new Microsoft.Maui.Thickness(15, 0),
                    };

                    return content;
                }),

                FooterTemplate = new DataTemplate(
                    () =>
                {
                    var footerGridStack = new Grid
                    {
                        ColumnSpacing = 12,
                    };
                    // Two equal star columns split the footer in half, but only column 0 receives
                    // a button in this method.
                    footerGridStack.ColumnDefinitions.Add(new ColumnDefinition { Width = new Microsoft.Maui.GridLength(1, Microsoft.Maui.GridUnitType.Star) });
                    footerGridStack.ColumnDefinitions.Add(new ColumnDefinition { Width = new Microsoft.Maui.GridLength(1, Microsoft.Maui.GridUnitType.Star) });

                    // The left margin of 89 shifts the lone button from the first half toward the
                    // middle, since the second column stays empty.
                    var declineButton = new Button
                    {
                        Text = buttonDeclineText,
                        Style = (Microsoft.Maui.Controls.Style)styles["AcceptButtonStyle"],
                        HorizontalOptions = LayoutOptions.Center,
                        Margin = new Microsoft.Maui.Thickness(89, 0, 0, 0),
                        WidthRequest = 126,
                        HeightRequest = 40,
                        Command = declineCommand,
                    };

                    footerGridStack.Add(declineButton, 0, 0);

                    return footerGridStack;
                }),
            };
            // Popup is assigned before Show, so it already refers to this popup while it is open.
            Popup = popup;
            // The false argument asks for the non-full-screen display.
            popup.Show(false);

        }

        
        /// <summary>
        /// Uses the same layout as WithOneButton but is shorter, and it places a decline and an
        /// accept button side by side.
        /// </summary>
        public void WithTwoButtons(ICommand declineCommand, ICommand acceptCommand, string title, string message, string buttonDeclineText, string buttonAcceptText)
        {
            var styles = new Dictionary();

            var popup = new SfPopup
            {
                WidthRequest = 312,
                HeightRequest = 215,
                ShowFooter = true,
                HeaderHeight = 72,
                FooterHeight = 88,
                Style = (Microsoft.Maui.Controls.Style)styles["PopupStyle"],
                HeaderTemplate = new DataTemplate(() =>
                {
                    var header = new Label
                    {
                        Text = title,
                        Style = (Microsoft.Maui.Controls.Style)styles["PopupHeaderLabelStyle"],
                        HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                        VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                    };

                    return header;
                }),
                ContentTemplate = new DataTemplate(() =>
                {
                    var content = new Label
                    {
                        Text = message,
                        Style = (Microsoft.Maui.Controls.Style)styles["PopupContentLabelStyle"],
                        HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                        Padding = new Microsoft.Maui.Thickness(15, 0),
                    };

                    return content;
                }),

                FooterTemplate = new DataTemplate(
                    () =>
                {
                    // The left margin of 25 offsets the button pair. With spacing 12, the two
                    // 126-wide buttons span 126 + 12 + 126 = 264 of the 312 popup width.
                    var footerGridStack = new Grid
                    {
                        Margin = new Microsoft.Maui.Thickness(25, 0, 0, 0),
                        ColumnSpacing = 12,
                    };
                    footerGridStack.ColumnDefinitions.Add(new ColumnDefinition { Width = new Microsoft.Maui.GridLength(1, Microsoft.Maui.GridUnitType.Star) });
                    footerGridStack.ColumnDefinitions.Add(new ColumnDefinition { Width = new Microsoft.Maui.GridLength(1, Microsoft.Maui.GridUnitType.Star) });

                    var declineButton = new Button
                    {
                        Text = buttonDeclineText,
                        Style = (Microsoft.Maui.Controls.Style)styles["DeclineButtonStyle"],
                        WidthRequest = 126,
                        HeightRequest = 40,
                        Command = declineCommand,
                    };

                    footerGridStack.Add(declineButton, 0, 0);

                    var acceptButton = new Button
                    {
                        Text = buttonAcceptText,
                        Style = (Microsoft.Maui.Controls.Style)styles["AcceptButtonStyle"],
                        WidthRequest = 126,
                        HeightRequest = 40,
                        Command = acceptCommand,
                    };
                    // Accept goes in column 1, to the right of decline in column 0.
                    footerGridStack.Add(acceptButton, 1, 0);

                    return footerGridStack;
                }),
            };
            Popup = popup;
            popup.Show(false);

        }

    }

    public interface IAlert
    {
        /// <summary>
        /// There is no default here, so calls through IAlert must pass buttonDeclineText. The "OK"
        /// default applies only when the call is made on an Alert-typed reference.
        /// </summary>
        void WithOneButton(ICommand declineCommand, string title, string message, string buttonDeclineText);
        void WithTwoButtons(ICommand declineCommand, ICommand acceptCommand, string title, string message, string buttonDeclineText, string buttonAcceptText);
    }
}
