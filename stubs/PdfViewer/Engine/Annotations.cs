// Stand-in for the annotation model of the PDF viewer's missing engine (Syncfusion.Maui.PdfViewer's Annotation classes,
// AnnotationSettings and AnnotationModalViewAppearingEventArgs): the annotations and the tool settings hold the colour,
// fill, opacity, thickness and font size the toolbars, palettes and slider read and change, and the annotations of the
// open document with the tool that adds them. Nothing is drawn.
using System.Reflection;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// An annotation on a page.
    /// </summary>
    public abstract class Annotation
    {
        /// <summary>Gets or sets the opacity, 0 to 1.</summary>
        public float Opacity { get; set; } = 1f;

        /// <summary>Gets or sets the fill colour.</summary>
        public Color FillColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets whether the annotation can be changed.</summary>
        public bool IsLocked { get; set; }

        /// <summary>Gets the page number the annotation is on.</summary>
        public int PageNumber { get; internal set; }

        /// <summary>Gets the bounds on the page, in page units.</summary>
        public RectF Bounds { get; private set; }

        /// <summary>
        /// Sets the bounds on the page.
        /// </summary>
        /// <param name="bounds">The bounds, in page units.</param>
        internal void SetBounds(RectF bounds) => Bounds = bounds;

        /// <summary>Gets the annotation's kind as the host shows it, such as "Square" or "Highlight".</summary>
        internal virtual string Kind => GetType().Name.Replace(nameof(Annotation), string.Empty);

        /// <summary>Gets the colour the annotation is drawn in; null for those that have none of their own.</summary>
        internal virtual Color? ShownColor => null;

        /// <summary>Gets the text the annotation holds or marks; empty for those that hold none.</summary>
        internal virtual string ShownText => string.Empty;

        /// <summary>
        /// Gets a copy of the annotation's values.
        /// </summary>
        internal Annotation Clone() => (Annotation)MemberwiseClone();

        /// <summary>
        /// Takes the values of <paramref name="source"/>, a copy of this annotation.
        /// </summary>
        internal void CopyFrom(Annotation source)
        {
            foreach (var property in Properties())
                property.SetValue(this, property.GetValue(source));
        }

        /// <summary>
        /// Gets whether the annotation has the values of <paramref name="other"/>, a copy of it.
        /// </summary>
        internal bool HasValuesOf(Annotation other) => Properties().All(property => Equals(property.GetValue(this), property.GetValue(other)));

        IEnumerable<PropertyInfo> Properties() =>
            GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(property => property.CanWrite);
    }

    /// <summary>
    /// A shape annotation (rectangle, ellipse, polygon...).
    /// </summary>
    public abstract class ShapeAnnotation : Annotation
    {
        /// <summary>Gets or sets the stroke colour.</summary>
        public Color Color { get; set; } = Colors.Red;

        /// <summary>Gets or sets the stroke thickness.</summary>
        public float BorderWidth { get; set; } = 1f;

        /// <inheritdoc/>
        internal override Color? ShownColor => Color;
    }

    /// <summary>A rectangle annotation.</summary>
    public class SquareAnnotation : ShapeAnnotation
    {
    }

    /// <summary>A polygon annotation.</summary>
    public class PolygonAnnotation : ShapeAnnotation
    {
    }

    /// <summary>An open polyline annotation.</summary>
    public class PolylineAnnotation : ShapeAnnotation
    {
    }

    /// <summary>A straight line annotation, from its bounds' top left to their bottom right.</summary>
    public class LineAnnotation : ShapeAnnotation
    {
    }

    /// <summary>A line annotation with an arrow head at its end.</summary>
    public class ArrowAnnotation : LineAnnotation
    {
    }

    /// <summary>A free-hand ink annotation.</summary>
    public class InkAnnotation : Annotation
    {
        /// <summary>Gets or sets the stroke thickness.</summary>
        public float BorderWidth { get; set; } = 2f;

        /// <summary>Gets or sets the points of the stroke, in page units.</summary>
        internal List<Point> Points { get; set; } = [];
    }

    /// <summary>A free text box annotation.</summary>
    public class FreeTextAnnotation : Annotation
    {
        /// <summary>Gets or sets the text.</summary>
        public string Text { get; set; } = string.Empty;

        /// <summary>Gets or sets the font colour.</summary>
        public Color Color { get; set; } = Colors.Black;

        /// <summary>Gets or sets the border colour.</summary>
        public Color BorderColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the border thickness.</summary>
        public float BorderWidth { get; set; } = 1f;

        /// <summary>Gets or sets the font size.</summary>
        public float FontSize { get; set; } = 12f;

        /// <summary>Gets or sets whether the box was just added and its text is still being written.</summary>
        internal bool IsNewlyAdded { get; set; }

        /// <inheritdoc/>
        internal override Color? ShownColor => Color;

        /// <inheritdoc/>
        internal override string ShownText => Text;
    }

    /// <summary>An annotation that marks text of the page (highlight, underline, strike-out, squiggly).</summary>
    public abstract class TextMarkupAnnotation : Annotation
    {
        /// <summary>Gets or sets the text marked.</summary>
        internal string MarkedText { get; set; } = string.Empty;

        /// <inheritdoc/>
        internal override string ShownText => MarkedText;
    }

    /// <summary>A text highlight annotation.</summary>
    public class HighlightAnnotation : TextMarkupAnnotation
    {
    }

    /// <summary>A text underline annotation.</summary>
    public class UnderlineAnnotation : TextMarkupAnnotation
    {
    }

    /// <summary>A text strike-out annotation.</summary>
    public class StrikeOutAnnotation : TextMarkupAnnotation
    {
    }

    /// <summary>A squiggly text underline annotation.</summary>
    public class SquigglyAnnotation : TextMarkupAnnotation
    {
    }

    /// <summary>A stamp annotation: a standard or custom stamp, or a hand-written signature.</summary>
    public class StampAnnotation : Annotation
    {
        /// <summary>Gets or sets the stamp's label; empty for a signature.</summary>
        internal string Label { get; set; } = string.Empty;

        /// <summary>Gets or sets whether the stamp is a hand-written signature.</summary>
        internal bool IsSignature { get; set; }

        /// <summary>Gets or sets the image (PNG) of a signature; null for a stamp.</summary>
        internal Stream? ImageStream { get; set; }

        /// <inheritdoc/>
        internal override string Kind => IsSignature ? AnnotationMode.Signature.ToString() : base.Kind;

        /// <inheritdoc/>
        internal override string ShownText => Label;
    }

    /// <summary>A sticky note annotation.</summary>
    public class StickyNoteAnnotation : Annotation
    {
        /// <summary>Gets or sets the note's text.</summary>
        public string Text { get; set; } = string.Empty;

        /// <summary>Gets or sets the note's colour.</summary>
        public Color Color { get; set; } = Colors.Yellow;

        /// <inheritdoc/>
        internal override Color? ShownColor => Color;

        /// <inheritdoc/>
        internal override string ShownText => Text;
    }

    /// <summary>
    /// Settings of the shape tools: the values new shapes get.
    /// </summary>
    public class ShapeAnnotationSettings
    {
        /// <summary>Gets or sets the stroke colour.</summary>
        public Color Color { get; set; } = Colors.Red;

        /// <summary>Gets or sets the fill colour.</summary>
        public Color FillColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the opacity, 0 to 1.</summary>
        public float Opacity { get; set; } = 1f;

        /// <summary>Gets or sets the stroke thickness.</summary>
        public float BorderWidth { get; set; } = 1f;
    }

    /// <summary>
    /// Settings of the ink tool.
    /// </summary>
    public class InkAnnotationSettings
    {
        /// <summary>Gets or sets the opacity, 0 to 1.</summary>
        public float Opacity { get; set; } = 1f;

        /// <summary>Gets or sets the stroke thickness.</summary>
        public float BorderWidth { get; set; } = 2f;

        /// <summary>Gets or sets whether only a stylus draws ink.</summary>
        public bool IsStylusModeWithStylusTouch { get; set; }
    }

    /// <summary>
    /// Settings of the ink eraser.
    /// </summary>
    public class InkEraserSettings
    {
        /// <summary>Gets or sets the eraser's diameter.</summary>
        public float Thickness { get; set; } = 20f;
    }

    /// <summary>
    /// Settings of a text markup tool (highlight, underline, strike-out, squiggly).
    /// </summary>
    public class TextMarkupAnnotationSettings
    {
        /// <summary>Gets or sets the opacity, 0 to 1.</summary>
        public float Opacity { get; set; } = 1f;
    }

    /// <summary>
    /// Settings of the free text tool.
    /// </summary>
    public class FreeTextAnnotationSettings
    {
        /// <summary>Gets or sets the font colour.</summary>
        public Color Color { get; set; } = Colors.Black;

        /// <summary>Gets or sets the fill colour.</summary>
        public Color FillColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the border colour.</summary>
        public Color BorderColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the border thickness.</summary>
        public float BorderWidth { get; set; } = 1f;

        /// <summary>Gets or sets the font size.</summary>
        public float FontSize { get; set; } = 12f;
    }

    /// <summary>
    /// Settings of the sticky note tool.
    /// </summary>
    public class StickyNoteAnnotationSettings
    {
        /// <summary>Gets or sets the note's colour.</summary>
        public Color Color { get; set; } = Colors.Yellow;
    }

    /// <summary>
    /// Settings of the stamp tool.
    /// </summary>
    public class StampAnnotationSettings
    {
        /// <summary>Gets or sets the opacity, 0 to 1.</summary>
        public float Opacity { get; set; } = 1f;
    }

    /// <summary>
    /// The settings each annotation tool gives to the annotations it adds.
    /// </summary>
    public class AnnotationSettings
    {
        /// <summary>Gets the rectangle tool's settings.</summary>
        public ShapeAnnotationSettings Square { get; } = new();

        /// <summary>Gets the ellipse tool's settings.</summary>
        public ShapeAnnotationSettings Circle { get; } = new();

        /// <summary>Gets the line tool's settings.</summary>
        public ShapeAnnotationSettings Line { get; } = new();

        /// <summary>Gets the arrow tool's settings.</summary>
        public ShapeAnnotationSettings Arrow { get; } = new();

        /// <summary>Gets the polyline tool's settings.</summary>
        public ShapeAnnotationSettings Polyline { get; } = new();

        /// <summary>Gets the polygon tool's settings.</summary>
        public ShapeAnnotationSettings Polygon { get; } = new();

        /// <summary>Gets the ink tool's settings.</summary>
        public InkAnnotationSettings Ink { get; } = new();

        /// <summary>Gets the ink eraser's settings.</summary>
        public InkEraserSettings InkEraser { get; } = new();

        /// <summary>Gets the highlight tool's settings.</summary>
        public TextMarkupAnnotationSettings Highlight { get; } = new();

        /// <summary>Gets the underline tool's settings.</summary>
        public TextMarkupAnnotationSettings Underline { get; } = new();

        /// <summary>Gets the strike-out tool's settings.</summary>
        public TextMarkupAnnotationSettings StrikeOut { get; } = new();

        /// <summary>Gets the squiggly tool's settings.</summary>
        public TextMarkupAnnotationSettings Squiggly { get; } = new();

        /// <summary>Gets the free text tool's settings.</summary>
        public FreeTextAnnotationSettings FreeText { get; } = new();

        /// <summary>Gets the sticky note tool's settings.</summary>
        public StickyNoteAnnotationSettings StickyNote { get; } = new();

        /// <summary>Gets the stamp tool's settings.</summary>
        public StampAnnotationSettings Stamp { get; } = new();
    }

    /// <summary>
    /// Data of the events raised before an annotation's dialog (sticky note, custom stamp...) appears.
    /// </summary>
    public class AnnotationModalViewAppearingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationModalViewAppearingEventArgs"/> class.
        /// </summary>
        /// <param name="annotation">The annotation the dialog is for, or null.</param>
        internal AnnotationModalViewAppearingEventArgs(Annotation? annotation) => Annotation = annotation;

        /// <summary>Gets the annotation the dialog is for, or null.</summary>
        public Annotation? Annotation { get; }

        /// <summary>Gets or sets whether the dialog is not shown.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// The viewer's annotation layer: the annotations of the open document, which tool is active and in which page layout.
    /// </summary>
    internal class AnnotationsLoader
    {
        readonly AnnotationSettings settings;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationsLoader"/> class.
        /// </summary>
        /// <param name="settings">The tools' settings.</param>
        internal AnnotationsLoader(AnnotationSettings settings) => this.settings = settings;

        /// <summary>Gets the annotations of the open document, in the order they were added.</summary>
        internal List<Annotation> Annotations { get; } = [];

        /// <summary>Gets or sets the active tool.</summary>
        internal AnnotationMode AnnotationMode { get; set; }

        /// <summary>Gets or sets the page layout the annotations are placed in.</summary>
        internal PageLayoutMode PageLayoutMode { get; set; }

        /// <summary>Gets whether the active tool marks text.</summary>
        internal bool IsTextMarkupAnnotationMode => IsTextMarkup(AnnotationMode);

        /// <summary>
        /// Gets whether a tool marks text.
        /// </summary>
        /// <param name="mode">The tool.</param>
        internal static bool IsTextMarkup(AnnotationMode mode) => mode is AnnotationMode.Highlight or AnnotationMode.Underline
            or AnnotationMode.StrikeOut or AnnotationMode.Squiggly;

        /// <summary>Gets whether the ink tool draws with a stylus only.</summary>
        internal bool IsInkModeWithStylus => AnnotationMode == AnnotationMode.Ink && settings.Ink.IsStylusModeWithStylusTouch;
    }
}
