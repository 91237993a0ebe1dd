// Stand-in for the PDF viewer's missing engine: the links and form fields of a page that a tap reaches.
namespace Syncfusion.Maui.PdfViewer
{
    public partial class CalvaRo
    {
        /// <summary>
        /// Opens what a tap at <paramref name="point"/> of page <paramref name="pageNumber"/> hits (the point in PDF points
        /// from the page's top left): a combo-box field opens its item list, a link the hyperlink dialog; false when it hits neither.
        /// </summary>
        internal bool TapLinkOrFormField(int pageNumber, Point point)
        {
            if (m_documentManager?.ComboBoxFields.FirstOrDefault(field => field.PageNumber == pageNumber && field.Bounds.Contains(point)) is { } comboBoxField)
            {
                CloseComboBoxListView();
                CreateComboBoxListDialog(comboBoxField);
                ShowDialog(comboBoxFormFieldListDialog);
                return true;
            }
            var link = m_documentManager?.Links.FirstOrDefault(link => link.PageNumber == pageNumber && link.Bounds.Contains(point));
            if (link?.Uri == null)
                return false;
            if (hyperlinkDialog == null)
                CreateHyperlinkDialog();
            hyperlinkDialog!.Uri = link.Value.Uri;
            ShowDialog(hyperlinkDialog);
            return true;
        }
    }
}
