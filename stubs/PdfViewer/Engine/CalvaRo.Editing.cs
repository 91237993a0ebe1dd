// Stand-in for the PDF viewer's missing annotation engine (Syncfusion.Maui.PdfViewer's viewer): what a finger does on a
// page. A tap adds an annotation of the current tool with the tool's settings, or places the signature made, or selects
// the annotation it hits; a long press selects the word under it, which a text markup tool marks; a stroke draws ink or a
// shape, marks the words it spans or erases the ink it crosses. The changes can be undone and redone. Annotations are
// kept in memory and not drawn.
namespace Syncfusion.Maui.PdfViewer
{
    public partial class CalvaRo
    {
        /// <summary>How far, in points, a finger may move and still tap, and misses an annotation and still hits it.</summary>
        internal const double TouchSlop = 8;

        readonly List<(Action Undo, Action Redo)> undoStack = [];
        readonly List<(Action Undo, Action Redo)> redoStack = [];
        Annotation? selectedValues;

        /// <summary>
        /// Gets the annotations of a page.
        /// </summary>
        /// <param name="pageNumber">The page number, from 1.</param>
        internal IEnumerable<Annotation> PageAnnotations(int pageNumber) => annotationsLoader.Annotations.Where(annotation => annotation.PageNumber == pageNumber);

        /// <summary>
        /// A tap on a page: with a tool, or a signature to place, it adds there; without, it selects the annotation it hits,
        /// or else opens the link or form field there.
        /// </summary>
        /// <param name="pageNumber">The page number, from 1.</param>
        /// <param name="point">The point, in points from the page's top left.</param>
        internal void OnPageTap(int pageNumber, Point point)
        {
            if (AnnotationMode != AnnotationMode.None || SignatureHelper.CurrentSignatureItem != null)
            {
                OnPageStroke(pageNumber, [point]);
                return;
            }
            var hit = PageAnnotations(pageNumber).LastOrDefault(annotation => annotation.Bounds.Inflate((float)TouchSlop, (float)TouchSlop).Contains(point));
            if (hit != null)
                SelectAnnotation(hit);
            else
            {
                DeselectAnnotation(SelectedAnnotation);
                TapLinkOrFormField(pageNumber, point);
            }
        }

        /// <summary>
        /// A long press on a page selects the word under the finger, which a text markup tool then marks; elsewhere, or with
        /// another tool, it is a tap.
        /// </summary>
        /// <param name="pageNumber">The page number, from 1.</param>
        /// <param name="point">The point, in points from the page's top left.</param>
        internal void OnPageLongPress(int pageNumber, Point point)
        {
            var words = WordsIn(pageNumber, new(point, Size.Zero));
            if (words.Length == 0 || !EnableTextSelection || AnnotationMode != AnnotationMode.None && !IsTextMarkupMode)
                OnPageTap(pageNumber, point);
            else
                SelectText(pageNumber, words);
        }

        /// <summary>
        /// A stroke on a page (or a tap, a stroke of one point) adds an annotation of the current tool: a shape spanning the
        /// stroke (or of a standard size around the tap), ink along it, a free text box or sticky note whose dialog opens,
        /// a stamp (the standard one picked, or the custom one picked or just made), the signature made (of its image's size); text markup marks the words it spans; the eraser removes the ink it crosses.
        /// </summary>
        /// <param name="pageNumber">The page number, from 1.</param>
        /// <param name="points">The points, in points from the page's top left.</param>
        internal void OnPageStroke(int pageNumber, Point[] points)
        {
            var settings = AnnotationSettings;
            var stroke = new Rect(points[0], Size.Zero);
            foreach (var point in points)
                stroke = stroke.Union(new Rect(point, Size.Zero));
            RectF Bounds(double width, double height) => (RectF)(points.Length > 1 ? stroke : new Rect(points[0].X - width / 2, points[0].Y - height / 2, width, height));
            if (AnnotationMode == AnnotationMode.None && SignatureHelper.CurrentSignatureItem is StampImage signature)
            {
                SignatureHelper.CurrentSignatureItem = null;
                AddAnnotation(new StampAnnotation { IsSignature = true, ImageStream = signature.ImageStream, Opacity = settings.Stamp.Opacity }, pageNumber,
                    Bounds(signature.WidthRequest, signature.HeightRequest));
            }
            else if (IsTextMarkupMode)
            {
                if (WordsIn(pageNumber, stroke) is { Length: > 0 } words)
                    SelectText(pageNumber, words);
            }
            else if (AnnotationMode == AnnotationMode.InkEraser)
                EraseInk(pageNumber, points);
            else if (AnnotationMode == AnnotationMode.Ink && points.Length > 1)
                AddAnnotation(new InkAnnotation { Points = [.. points], Opacity = settings.Ink.Opacity, BorderWidth = settings.Ink.BorderWidth }, pageNumber, Bounds(0, 0));
            else if (AnnotationMode == AnnotationMode.FreeText)
            {
                var text = settings.FreeText;
                freeText = new() { Color = text.Color, FillColor = text.FillColor, BorderColor = text.BorderColor, BorderWidth = text.BorderWidth, FontSize = text.FontSize, IsNewlyAdded = true };
                AddAnnotation(freeText, pageNumber, Bounds(150, 2 * text.FontSize));
                CreateFreeTextDialog(freeText);
                ShowDialog(freeTextDialog);
            }
            else if (AnnotationMode == AnnotationMode.StickyNote)
            {
                var stickyNote = new StickyNoteAnnotation { Color = settings.StickyNote.Color };
                AddAnnotation(stickyNote, pageNumber, Bounds(24, 24));
                ShowStickyNoteDialog(stickyNote);
            }
            else if (AnnotationMode == AnnotationMode.Stamp)
            {
                var stamp = StampViewDialogMobile is { CustomStamp: true } stampDialog ? stampDialog.CustomStampData ?? CreatedCustomStamp
                    : StampViewDialogMobile?.StampsData?.StandardStampItems.First(item => item.GetStampType(item.LabelText!) == StampViewDialogMobile.StampType);
                AddAnnotation(new StampAnnotation { Label = stamp?.LabelText ?? string.Empty, Opacity = settings.Stamp.Opacity }, pageNumber,
                    Bounds(stamp?.BorderWidth > 0 ? stamp.BorderWidth.Value : 150, stamp?.BorderHeight ?? 36));
                AnnotationMode = AnnotationMode.None;
            }
            else if (AnnotationMode switch
            {
                AnnotationMode.Square => (new SquareAnnotation(), settings.Square),
                AnnotationMode.Circle => (new CircleAnnotation(RectF.Zero), settings.Circle),
                AnnotationMode.Line => (new LineAnnotation(), settings.Line),
                AnnotationMode.Arrow => (new ArrowAnnotation(), settings.Arrow),
                AnnotationMode.Polygon => (new PolygonAnnotation(), settings.Polygon),
                AnnotationMode.Polyline => (new PolylineAnnotation(), settings.Polyline),
                _ => ((ShapeAnnotation, ShapeAnnotationSettings)?)null,
            } is var (shape, shapeSettings))
            {
                shape.Color = shapeSettings.Color;
                shape.FillColor = shapeSettings.FillColor;
                shape.Opacity = shapeSettings.Opacity;
                shape.BorderWidth = shapeSettings.BorderWidth;
                AddAnnotation(shape, pageNumber, shape is LineAnnotation or PolylineAnnotation ? Bounds(100, 0) : Bounds(100, 100));
            }
        }

        /// <summary>
        /// Selects an annotation: the toolbars and palettes that change the selected annotation act on it.
        /// </summary>
        /// <param name="annotation">The annotation.</param>
        internal void SelectAnnotation(Annotation annotation)
        {
            if (annotation == SelectedAnnotation)
                return;
            DeselectAnnotation(SelectedAnnotation);
            SelectedAnnotation = annotation;
            selectedValues = annotation.Clone();
            if (BottomToolbarViewMobile != null)
                RenderToolbarView(AnnotationToolbarView.CreateEditToolbar(this, Enum.Parse<AnnotationMode>(annotation.Kind)), true);
            RefreshPages();
        }

        /// <summary>
        /// Removes an annotation from its page.
        /// </summary>
        /// <param name="annotation">The annotation.</param>
        internal void RemoveAnnotation(Annotation annotation)
        {
            DeselectAnnotation(annotation);
            var index = annotationsLoader.Annotations.IndexOf(annotation);
            if (index >= 0)
                Do(() => annotationsLoader.Annotations.Remove(annotation), () => annotationsLoader.Annotations.Insert(index, annotation));
        }

        /// <summary>
        /// Undoes the last change: an annotation added or removed, or the changes made to a selected one.
        /// </summary>
        void Undo() => Move(undoStack, redoStack, change => change.Undo());

        /// <summary>
        /// Redoes the last change undone.
        /// </summary>
        void Redo() => Move(redoStack, undoStack, change => change.Redo());

        /// <summary>
        /// Takes the last change of <paramref name="from"/>, applies it and puts it on <paramref name="to"/>.
        /// </summary>
        void Move(List<(Action Undo, Action Redo)> from, List<(Action Undo, Action Redo)> to, Action<(Action Undo, Action Redo)> apply)
        {
            RecordSelectedChanges();
            if (from.Count == 0)
                return;
            var change = from[^1];
            from.RemoveAt(from.Count - 1);
            apply(change);
            to.Add(change);
            if (SelectedAnnotation != null && !annotationsLoader.Annotations.Contains(SelectedAnnotation))
                DeselectAnnotation(SelectedAnnotation);
            selectedValues = SelectedAnnotation?.Clone();
            OnAnnotationsChanged();
        }

        /// <summary>
        /// Makes a change that can be undone: runs <paramref name="redo"/> now, and forgets the changes undone before.
        /// </summary>
        void Do(Action redo, Action undo)
        {
            RecordSelectedChanges();
            redo();
            undoStack.Add((undo, redo));
            redoStack.Clear();
            OnAnnotationsChanged();
        }

        /// <summary>
        /// Records, as one change that can be undone, what the toolbars and palettes changed in the selected annotation
        /// since it was selected or since the last record.
        /// </summary>
        void RecordSelectedChanges()
        {
            if (!HasSelectedChanges())
                return;
            var (annotation, before, after) = (SelectedAnnotation!, selectedValues!, SelectedAnnotation!.Clone());
            undoStack.Add((() => annotation.CopyFrom(before), () => annotation.CopyFrom(after)));
            redoStack.Clear();
            selectedValues = after;
        }

        /// <summary>
        /// Gets whether the selected annotation was changed since it was selected or since the last record.
        /// </summary>
        bool HasSelectedChanges() => SelectedAnnotation != null && selectedValues != null && !SelectedAnnotation.HasValuesOf(selectedValues);

        /// <summary>
        /// Shows the annotations and the undo and redo commands as they are now: the desktop toolbar offers undo and redo
        /// once there is a change.
        /// </summary>
        void OnAnnotationsChanged()
        {
            RefreshPages();
            RefreshCommand(UndoCommand);
            RefreshCommand(RedoCommand);
            foreach (var item in new[] { primaryToolbarDesktop?.UndoView, primaryToolbarDesktop?.RedoView })
            {
                if (item?.View != null)
                    item.View.IsVisible = undoStack.Count + redoStack.Count > 0;
            }
        }

        /// <summary>
        /// Adds an annotation to a page.
        /// </summary>
        void AddAnnotation(Annotation annotation, int pageNumber, RectF bounds)
        {
            annotation.PageNumber = pageNumber;
            annotation.SetBounds(bounds);
            Do(() => annotationsLoader.Annotations.Add(annotation), () => annotationsLoader.Annotations.Remove(annotation));
        }

        /// <summary>
        /// Renders the pages' content again.
        /// </summary>
        void RefreshPages()
        {
            foreach (var page in DocumentView?.Children.OfType<PdfPageView>() ?? [])
                page.InvokeContentRendered();
            foreach (var page in SinglePageViewContainer?.Pages ?? [])
                page?.PresentedContent?.InvokeContentRendered();
        }

        /// <summary>Gets whether the tool marks text.</summary>
        bool IsTextMarkupMode => AnnotationsLoader.IsTextMarkup(AnnotationMode);

        /// <summary>
        /// Gets the words of a page that <paramref name="area"/> touches, in their order on the page.
        /// </summary>
        (string Text, RectF Bounds)[] WordsIn(int pageNumber, Rect area) =>
            m_documentManager == null ? [] : [.. m_documentManager.GetPageWords(pageNumber).Where(word => ((Rect)word.Bounds).IntersectsWith(area) || word.Bounds.Contains(area.Location))];

        /// <summary>
        /// Selects words of a page; a text markup tool marks them at once.
        /// </summary>
        void SelectText(int pageNumber, (string Text, RectF Bounds)[] words)
        {
            m_textInfoManager?.Select(pageNumber, words);
            MarkSelectedText();
            RefreshPages();
        }

        /// <summary>
        /// Marks the selected text with the text markup tool, if one is the tool, and clears the selection.
        /// </summary>
        void MarkSelectedText()
        {
            if (!IsTextMarkupMode || m_textInfoManager is not { SelectedPageNumber: > 0 } selection)
                return;
            var (markup, markupSettings) = AnnotationMode switch
            {
                AnnotationMode.Highlight => ((TextMarkupAnnotation)new HighlightAnnotation(), AnnotationSettings.Highlight),
                AnnotationMode.Underline => (new UnderlineAnnotation(), AnnotationSettings.Underline),
                AnnotationMode.StrikeOut => (new StrikeOutAnnotation(), AnnotationSettings.StrikeOut),
                _ => (new SquigglyAnnotation(), AnnotationSettings.Squiggly),
            };
            markup.MarkedText = selection.SelectedText;
            markup.Opacity = markupSettings.Opacity;
            var pageNumber = selection.SelectedPageNumber;
            var bounds = selection.SelectedBounds;
            selection.ClearSelectionInfo();
            AddAnnotation(markup, pageNumber, bounds);
        }

        /// <summary>
        /// Removes the ink of a page that the eraser, as thick as its setting, crosses on its way along <paramref name="path"/>.
        /// </summary>
        void EraseInk(int pageNumber, Point[] path)
        {
            var reach = AnnotationSettings.InkEraser.Thickness / 2;
            foreach (var ink in PageAnnotations(pageNumber).OfType<InkAnnotation>().Where(ink => Distance(ink.Points, path) <= reach + ink.BorderWidth / 2).ToList())
                RemoveAnnotation(ink);
        }

        /// <summary>
        /// Gets the shortest distance between two lines through points.
        /// </summary>
        static double Distance(IReadOnlyList<Point> line, IReadOnlyList<Point> other) =>
            Segments(line).Min(segment => Segments(other).Min(otherSegment => Distance(segment, otherSegment)));

        static IEnumerable<(Point Start, Point End)> Segments(IReadOnlyList<Point> points) =>
            points.Count == 1 ? [(points[0], points[0])] : points.Zip(points.Skip(1));

        static double Distance((Point Start, Point End) segment, (Point Start, Point End) other)
        {
            static double Cross(Point origin, Point a, Point b) => (a.X - origin.X) * (b.Y - origin.Y) - (a.Y - origin.Y) * (b.X - origin.X);
            static double ToSegment(Point point, (Point Start, Point End) segment)
            {
                var (dx, dy) = (segment.End.X - segment.Start.X, segment.End.Y - segment.Start.Y);
                var length = dx * dx + dy * dy;
                var t = length == 0 ? 0 : Math.Clamp(((point.X - segment.Start.X) * dx + (point.Y - segment.Start.Y) * dy) / length, 0, 1);
                return point.Distance(new(segment.Start.X + t * dx, segment.Start.Y + t * dy));
            }

            if (Cross(segment.Start, segment.End, other.Start) * Cross(segment.Start, segment.End, other.End) < 0
                && Cross(other.Start, other.End, segment.Start) * Cross(other.Start, other.End, segment.End) < 0)
                return 0;
            return new[] { ToSegment(segment.Start, other), ToSegment(segment.End, other), ToSegment(other.Start, segment), ToSegment(other.End, segment) }.Min();
        }
    }
}
