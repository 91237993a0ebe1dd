// Stand-in for Syncfusion.Pdf (namespace Syncfusion.Pdf.Graphics): PdfGraphics, fonts, brushes, pens, bitmaps and margins,
// drawing through PdfSharpCore's XGraphics.
using PdfSharpCore.Drawing;
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Graphics;

/// <summary>The margins of a page in points.</summary>
public class PdfMargins
{
    /// <summary>Left margin.</summary>
    public float Left { get; set; } = 40;

    /// <summary>Top margin.</summary>
    public float Top { get; set; } = 40;

    /// <summary>Right margin.</summary>
    public float Right { get; set; } = 40;

    /// <summary>Bottom margin.</summary>
    public float Bottom { get; set; } = 40;
}

/// <summary>The standard font families.</summary>
public enum PdfFontFamily
{
    /// <summary>Helvetica.</summary>
    Helvetica,
}

/// <summary>Font styles.</summary>
[Flags]
public enum PdfFontStyle
{
    /// <summary>Regular.</summary>
    Regular = 0,

    /// <summary>Bold.</summary>
    Bold = 1,

    /// <summary>Italic.</summary>
    Italic = 2,
}

/// <summary>A font.</summary>
public abstract class PdfFont
{
    internal abstract XFont Font { get; }
}

/// <summary>One of the PDF standard fonts, drawn with an installed sans face in its own regular, bold and italic styles
/// (this machine has no Helvetica: PdfSharpCore would take the first font it finds, DejaVu Serif Bold, for every style).</summary>
public class PdfStandardFont : PdfFont
{
    /// <summary>The installed sans face that stands for the standard font families: DejaVu Sans Condensed (fonts-dejavu-extra),
    /// whose widths are Helvetica's within a few percent, so a line takes the room the app's layout gave it.</summary>
    const string SansFace = "DejaVu Sans Condensed";

    /// <summary>Makes a font of a family, size and style.</summary>
    public PdfStandardFont(PdfFontFamily fontFamily, float size, PdfFontStyle style)
    {
        XFontStyle xStyle = (style.HasFlag(PdfFontStyle.Bold) ? XFontStyle.Bold : XFontStyle.Regular)
            | (style.HasFlag(PdfFontStyle.Italic) ? XFontStyle.Italic : XFontStyle.Regular);
        Font = new XFont(SansFace, size, xStyle, new XPdfFontOptions(PdfSharpCore.Pdf.PdfFontEncoding.Unicode));
    }

    internal override XFont Font { get; }
}

/// <summary>A brush that fills text and shapes.</summary>
public class PdfBrush
{
    internal PdfBrush(XColor color) => Color = color;

    internal XColor Color { get; }
}

/// <summary>The brushes of the named colours.</summary>
public static class PdfBrushes
{
    /// <summary>Black.</summary>
    public static PdfBrush Black { get; } = new(XColors.Black);

    /// <summary>Blue.</summary>
    public static PdfBrush Blue { get; } = new(XColors.Blue);

    /// <summary>Green.</summary>
    public static PdfBrush Green { get; } = new(XColors.Green);

    /// <summary>Orange.</summary>
    public static PdfBrush Orange { get; } = new(XColors.Orange);

    /// <summary>Violet.</summary>
    public static PdfBrush Violet { get; } = new(XColors.Violet);

    /// <summary>Red.</summary>
    public static PdfBrush Red { get; } = new(XColors.Red);

    /// <summary>Yellow.</summary>
    public static PdfBrush Yellow { get; } = new(XColors.Yellow);

    /// <summary>Pink.</summary>
    public static PdfBrush Pink { get; } = new(XColors.Pink);
}

/// <summary>A pen that draws lines.</summary>
public class PdfPen
{
    internal PdfPen(XColor color, double width)
    {
        Color = color;
        Width = width;
    }

    internal XColor Color { get; }

    internal double Width { get; }
}

/// <summary>The pens of the named colours.</summary>
public static class PdfPens
{
    /// <summary>Black, one point wide.</summary>
    public static PdfPen Black { get; } = new(XColors.Black, 1);
}

/// <summary>An image that can be drawn.</summary>
public abstract class PdfImage : IDisposable
{
    internal abstract XImage Image { get; }

    /// <summary>Width in pixels.</summary>
    public int Width => Image.PixelWidth;

    /// <summary>Height in pixels.</summary>
    public int Height => Image.PixelHeight;

    /// <inheritdoc/>
    public void Dispose()
    {
        Image.Dispose();
        GC.SuppressFinalize(this);
    }
}

/// <summary>A bitmap image (PNG, JPEG...).</summary>
public class PdfBitmap : PdfImage
{
    /// <summary>Reads the image from a stream.</summary>
    public PdfBitmap(Stream stream)
    {
        ArgumentNullException.ThrowIfNull(stream);
        using MemoryStream copy = new();
        stream.CopyTo(copy);
        byte[] bytes = copy.ToArray();
        Image = XImage.FromStream(() => new MemoryStream(bytes));
    }

    internal override XImage Image { get; }
}

/// <summary>A saved graphics state, to restore later.</summary>
public class PdfGraphicsState
{
    internal PdfGraphicsState(XGraphicsState state, double transparency)
    {
        State = state;
        Transparency = transparency;
    }

    internal XGraphicsState State { get; }

    internal double Transparency { get; }
}

/// <summary>Draws on a page's client area; coordinates are points from its top left corner.</summary>
public class PdfGraphics
{
    readonly PdfPage page;
    readonly float originX;
    readonly float originY;
    XGraphics? graphics;
    double alpha = 1;

    internal PdfGraphics(PdfPage page, float originX, float originY)
    {
        this.page = page;
        this.originX = originX;
        this.originY = originY;
    }

    XGraphics G
    {
        get
        {
            if (graphics is null)
            {
                graphics = XGraphics.FromPdfPage(page.SharpPage, XGraphicsPdfPageOptions.Append);
                graphics.TranslateTransform(originX, originY);
            }

            return graphics;
        }
    }

    XColor WithAlpha(XColor color) => XColor.FromArgb((int)(alpha * color.A * 255), color.R, color.G, color.B);

    /// <summary>Draws text inside a rectangle, from its top left corner, wrapping it at the rectangle's width.</summary>
    public void DrawString(string s, PdfFont font, PdfBrush brush, RectangleF layoutRectangle)
    {
        XSolidBrush xBrush = new(WithAlpha(brush.Color));
        double y = layoutRectangle.Y;
        foreach (string paragraph in (s ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
        {
            string line = string.Empty;
            foreach (string word in paragraph.Split(' '))
            {
                string longer = line.Length == 0 ? word : line + " " + word;
                if (line.Length > 0 && G.MeasureString(longer, font.Font).Width > layoutRectangle.Width)
                {
                    G.DrawString(line, font.Font, xBrush, layoutRectangle.X, y, XStringFormats.TopLeft);
                    y += font.Font.GetHeight();
                    longer = word;
                }

                line = longer;
            }

            G.DrawString(line, font.Font, xBrush, layoutRectangle.X, y, XStringFormats.TopLeft);
            y += font.Font.GetHeight();
        }
    }

    /// <summary>Draws a line.</summary>
    public void DrawLine(PdfPen pen, float x1, float y1, float x2, float y2) =>
        G.DrawLine(new XPen(WithAlpha(pen.Color), pen.Width), x1, y1, x2, y2);

    /// <summary>Draws an image in a rectangle.</summary>
    public void DrawImage(PdfImage image, float x, float y, float width, float height) =>
        G.DrawImage(image.Image, x, y, width, height);

    /// <summary>Draws an image at a point with a size.</summary>
    public void DrawImage(PdfImage image, PointF point, SizeF size) =>
        DrawImage(image, point.X, point.Y, size.Width, size.Height);

    /// <summary>Saves the graphics state.</summary>
    public PdfGraphicsState Save() => new(G.Save(), alpha);

    /// <summary>Restores a saved graphics state.</summary>
    public void Restore(PdfGraphicsState state)
    {
        G.Restore(state.State);
        alpha = state.Transparency;
    }

    /// <summary>Sets the opacity (0 transparent .. 1 opaque) of what is drawn next with brushes and pens.</summary>
    public void SetTransparency(float alpha) => this.alpha = alpha;

    internal void Flush()
    {
        graphics?.Dispose();
        graphics = null;
    }
}
