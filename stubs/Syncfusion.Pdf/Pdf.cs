// Stand-in for Syncfusion.Pdf (namespace Syncfusion.Pdf): PdfDocument, its pages and page settings, handing on to
// PdfSharpCore, which writes the real PDF file.
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using Sharp = PdfSharpCore.Pdf;

namespace Syncfusion.Pdf;

/// <summary>Standard page sizes in points.</summary>
public static class PdfPageSize
{
    /// <summary>A4: 595 x 842 points.</summary>
    public static readonly SizeF A4 = new(595, 842);
}

/// <summary>The settings new pages of a document get.</summary>
public class PdfPageSettings
{
    /// <summary>The page size in points.</summary>
    public SizeF Size { get; set; } = PdfPageSize.A4;

    /// <summary>The page margins in points.</summary>
    public PdfMargins Margins { get; set; } = new();
}

/// <summary>How a viewer shows the document.</summary>
public class PdfViewerPreferences
{
    readonly Sharp.PdfViewerPreferences preferences;

    internal PdfViewerPreferences(Sharp.PdfViewerPreferences preferences) => this.preferences = preferences;

    /// <summary>Whether the viewer hides its menu bar.</summary>
    public bool HideMenubar { get => preferences.HideMenubar; set => preferences.HideMenubar = value; }

    /// <summary>Whether the viewer hides its tool bar.</summary>
    public bool HideToolbar { get => preferences.HideToolbar; set => preferences.HideToolbar = value; }
}

/// <summary>The pages of a document.</summary>
public class PdfDocumentPageCollection
{
    readonly PdfDocument document;
    readonly List<PdfPage> pages = [];

    internal PdfDocumentPageCollection(PdfDocument document) => this.document = document;

    /// <summary>The number of pages.</summary>
    public int Count => pages.Count;

    internal IEnumerable<PdfPage> All => pages;

    /// <summary>Adds a page with the document's page settings and returns it.</summary>
    public PdfPage Add()
    {
        Sharp.PdfPage sharpPage = document.Document.AddPage();
        sharpPage.Width = document.PageSettings.Size.Width;
        sharpPage.Height = document.PageSettings.Size.Height;
        PdfPage page = new(sharpPage, document.PageSettings.Size, document.PageSettings.Margins);
        pages.Add(page);
        return page;
    }
}

/// <summary>A page of a document.</summary>
public class PdfPage
{
    readonly PdfMargins margins;
    PdfGraphics? graphics;

    internal PdfPage(Sharp.PdfPage page, SizeF size, PdfMargins margins)
    {
        SharpPage = page;
        Size = size;
        this.margins = new() { Left = margins.Left, Top = margins.Top, Right = margins.Right, Bottom = margins.Bottom };
    }

    internal Sharp.PdfPage SharpPage { get; }

    /// <summary>The page size in points.</summary>
    public SizeF Size { get; }

    /// <summary>The graphics that draw in the page's client area (inside its margins).</summary>
    public PdfGraphics Graphics => graphics ??= new(this, margins.Left, margins.Top);

    /// <summary>The size of the client area: the page less its margins.</summary>
    public SizeF GetClientSize() =>
        new(Size.Width - margins.Left - margins.Right, Size.Height - margins.Top - margins.Bottom);

    internal void Flush() => graphics?.Flush();
}

/// <summary>A PDF document being written.</summary>
public class PdfDocument
{
    /// <summary>Makes an empty document.</summary>
    public PdfDocument()
    {
        Pages = new(this);
        ViewerPreferences = new(Document.ViewerPreferences);
    }

    internal Sharp.PdfDocument Document { get; } = new();

    /// <summary>The settings of the pages added next.</summary>
    public PdfPageSettings PageSettings { get; set; } = new();

    /// <summary>The pages.</summary>
    public PdfDocumentPageCollection Pages { get; }

    /// <summary>How a viewer shows the document.</summary>
    public PdfViewerPreferences ViewerPreferences { get; }

    /// <summary>Writes the document as PDF to the stream, which stays open.</summary>
    public void Save(Stream stream)
    {
        foreach (PdfPage page in Pages.All)
        {
            page.Flush();
        }

        Document.Save(stream, false);
    }

    /// <summary>Closes the document; <paramref name="completely"/> also frees what it holds.</summary>
    public void Close(bool completely)
    {
        if (completely)
        {
            Document.Dispose();
        }
    }
}
