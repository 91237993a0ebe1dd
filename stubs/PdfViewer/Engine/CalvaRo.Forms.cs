// Stand-in for the PDF viewer's missing engine: the links and form fields of a page that a tap reaches.
namespace Syncfusion.Maui.PdfViewer
{
    public partial class CalvaRo
    {
        /// <summary>
        /// Opens what a tap at <paramref name="point"/> of page <paramref name="pageNumber"/> hits (the point in PDF points
        /// from the page's top left): a link or a combo-box field; false when it hits neither.
        /// </summary>
        internal bool TapLinkOrFormField(int pageNumber, Point point) => false;
    }
}
