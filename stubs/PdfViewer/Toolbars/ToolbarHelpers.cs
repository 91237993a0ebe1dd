// Stands in for the viewer's missing toolbar infrastructure: the icon glyphs and sizes of its toolbars
// (ToolbarMaterialFontName, ToolbarConstants), its localized texts (CalvaRoResources), and the helpers its toolbars and
// dialogs call (SetAccessibility, SystemServicesHelper, PdfViewerHelper).
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// The glyphs of the "Maui Material Assets" icon font that the toolbar items show.
    /// </summary>
    internal static class ToolbarMaterialFontName
    {
        internal const string BackIcon = "\ue72d";
        internal const string Close = "\ue70b";
        internal const string LeftArrow = "\ue707";
        internal const string RightArrow = "\ue706";
        internal const string PreviousPage = "\ue707";
        internal const string NextPage = "\ue706";
        internal const string Search = "\ue715";
        internal const string MoreOption = "\ue71d";
        internal const string ContinuousPage = "\ue73a";
        internal const string SinglePage = "\ue73b";
        internal const string PageSettings = "\ue72e";
        internal const string Bookmark = "\ue71f";
        internal const string Print = "\ue721";
        internal const string Annotation = "\ue718";
        internal const string TextMarkup = "\ue743";
        internal const string FreeText = "\ue744";
        internal const string Ink = "\ue740";
        internal const string Eraser = "\ue741";
        internal const string Shape = "\ue742";
        internal const string Stamp = "\ue745";
        internal const string Signature = "\ue746";
        internal const string Notes = "\ue747";
        internal const string Undo = "\ue722";
        internal const string Redo = "\ue723";
        internal const string DropDown = "\ue70c";
    }

    /// <summary>
    /// The sizes and margins of the toolbars and their pop-ups.
    /// </summary>
    internal static class ToolbarConstants
    {
        internal const double MatchCaseMenuHeight = 56;
        internal const double MatchCaseMenuWidth = 155;
        internal const double MoreOptionToolbarTopMargin = 56;
        internal const double StampTabBarHeight = 48;
        internal const double StampTabViewTopMarginTablet = 24;
        internal const double StampTabViewTopMarginMobile = 16;
        internal const double SearchDialogWidth = 437;
        internal const double TopToolbarDesktopHeight = 56;
    }

    /// <summary>
    /// The viewer's localized texts (English).
    /// </summary>
    internal static class CalvaRoResources
    {
        static readonly Dictionary<string, string> texts = new()
        {
            ["AddFreeTextToastMessage"] = "Tap to add the free text",
            ["AddStampToastMessage"] = "Tap to add the Stamp",
            ["AddStickyNoteToastMessage"] = "Tap to add the sticky note",
            ["Annotations"] = "Annotations",
            ["Border"] = "Border",
            ["ContinuousPage"] = "Continuous page",
            ["CustomStamps"] = "Custom Stamps",
            ["Error"] = "Error",
            ["Fill"] = "Fill",
            ["InvalidPageNumber"] = "Invalid page number",
            ["MatchCase"] = "Match case",
            ["NextPage"] = "Next page",
            ["NoColor"] = "No color",
            ["NoMatchesWereFoundToastMessage"] = "No matches were found.",
            ["NoMoreMatchesWereFoundToastMessage"] = "No more matches were found.",
            ["Opacity"] = "Opacity",
            ["Outline"] = "Outline",
            ["PageByPage"] = "Page by page",
            ["PageCount"] = "Page count",
            ["PageLayoutMode"] = "Page layout mode",
            ["PageNumberEntry"] = "Page number entry",
            ["PreviousPage"] = "Previous page",
            ["Print"] = "Print",
            ["Redo"] = "Redo",
            ["Search"] = "Search",
            ["SearchPlaceholder"] = "Search text",
            ["StandardStamps"] = "Standard Stamps",
            ["Stroke"] = "Stroke",
            ["Text"] = "Text",
            ["Undo"] = "Undo",
            ["ZoomMode"] = "Zoom mode",
        };

        /// <summary>
        /// Gets the text of <paramref name="key"/>, or null when there is none.
        /// </summary>
        /// <param name="key">The text's key.</param>
        internal static string? GetLocalizedString(string key) => texts.TryGetValue(key, out var text) ? text : null;
    }

    /// <summary>
    /// Sets what a screen reader says about a view.
    /// </summary>
    internal static class AccessibilityExtensions
    {
        /// <summary>
        /// Sets the screen-reader description, hint and heading level of <paramref name="view"/>.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="name">What the view is.</param>
        /// <param name="hint">What the view does.</param>
        /// <param name="headingLevel">The view's heading level.</param>
        internal static void SetAccessibility(this View view, string name, string hint, SemanticHeadingLevel headingLevel = SemanticHeadingLevel.None)
        {
            SemanticProperties.SetDescription(view, name);
            SemanticProperties.SetHint(view, hint);
            SemanticProperties.SetHeadingLevel(view, headingLevel);
        }
    }

    /// <summary>
    /// Asks the system about its services.
    /// </summary>
    internal static class SystemServicesHelper
    {
        /// <summary>
        /// Gets whether a screen reader is running; this machine has none.
        /// </summary>
        internal static bool IsScreenReaderOn() => false;
    }

    /// <summary>
    /// The viewer's shared helpers; the viewer's files import it with <c>using static</c> and call none of it.
    /// </summary>
    internal static class PdfViewerHelper
    {
    }
}
