// Stand-in for the enums of the PDF viewer's missing engine (Syncfusion.Maui.PdfViewer's AnnotationMode, PageLayoutMode,
// ZoomMode, TextSearchOptions, StampType), with the values the viewer's files use.
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// The annotation tool the viewer is set to.
    /// </summary>
    public enum AnnotationMode
    {
        /// <summary>No annotation tool.</summary>
        None,
        /// <summary>Rectangle shapes.</summary>
        Square,
        /// <summary>Ellipse shapes.</summary>
        Circle,
        /// <summary>Straight lines.</summary>
        Line,
        /// <summary>Lines with an arrow head.</summary>
        Arrow,
        /// <summary>Free-hand ink.</summary>
        Ink,
        /// <summary>The ink eraser.</summary>
        InkEraser,
        /// <summary>Text highlight.</summary>
        Highlight,
        /// <summary>Text underline.</summary>
        Underline,
        /// <summary>Text strike-out.</summary>
        StrikeOut,
        /// <summary>Squiggly text underline.</summary>
        Squiggly,
        /// <summary>Open polylines.</summary>
        Polyline,
        /// <summary>Closed polygons.</summary>
        Polygon,
        /// <summary>Free text boxes.</summary>
        FreeText,
        /// <summary>Sticky notes.</summary>
        StickyNote,
        /// <summary>Stamps.</summary>
        Stamp,
        /// <summary>Hand-written signatures.</summary>
        Signature,
    }

    /// <summary>
    /// How the pages are laid out.
    /// </summary>
    public enum PageLayoutMode
    {
        /// <summary>All pages one below the other, scrolled continuously.</summary>
        Continuous,
        /// <summary>One page at a time.</summary>
        Single,
    }

    /// <summary>
    /// How the zoom factor follows the page and the viewport.
    /// </summary>
    public enum ZoomMode
    {
        /// <summary>The zoom factor is set by hand.</summary>
        Default,
        /// <summary>The whole page fits the viewport.</summary>
        FitToPage,
        /// <summary>The page width fits the viewport width.</summary>
        FitToWidth,
    }

    /// <summary>
    /// Options of a text search.
    /// </summary>
    [Flags]
    public enum TextSearchOptions
    {
        /// <summary>Letters match whatever their case.</summary>
        None = 0,
        /// <summary>Letters match only in the same case.</summary>
        CaseSensitive = 1,
    }

    /// <summary>
    /// The standard stamps.
    /// </summary>
    public enum StampType
    {
        /// <summary>APPROVED.</summary>
        Approved,
        /// <summary>NOT APPROVED.</summary>
        NotApproved,
        /// <summary>DRAFT.</summary>
        Draft,
        /// <summary>FINAL.</summary>
        Final,
        /// <summary>COMPLETED.</summary>
        Completed,
        /// <summary>CONFIDENTIAL.</summary>
        Confidential,
        /// <summary>FOR PUBLIC RELEASE.</summary>
        ForPublicRelease,
        /// <summary>NOT FOR PUBLIC RELEASE.</summary>
        NotForPublicRelease,
        /// <summary>FOR COMMENT.</summary>
        ForComment,
        /// <summary>VOID.</summary>
        Void,
        /// <summary>PRELIMINARY RESULTS.</summary>
        PreliminaryResults,
        /// <summary>INFORMATION ONLY.</summary>
        InformationOnly,
        /// <summary>AS IS.</summary>
        AsIs,
        /// <summary>DEPARTMENTAL.</summary>
        Departmental,
        /// <summary>EXPERIMENTAL.</summary>
        Experimental,
        /// <summary>EXPIRED.</summary>
        Expired,
        /// <summary>SOLD.</summary>
        Sold,
        /// <summary>TOP SECRET.</summary>
        TopSecret,
    }
}
