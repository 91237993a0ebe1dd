using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.PdfViewer
{
    public class CircleAnnotation : ShapeAnnotation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CircleAnnotation"></see> class.
        /// </summary>
        /// <param name="bounds">The rectangular bounds of the circle.</param>
        /// <param name="pageNumber">The page number.</param>
        public CircleAnnotation(RectF bounds, int pageNumber)
        {
            SetBounds(bounds);
            PageNumber = pageNumber;
        }

        /// <summary>
        /// Leaves PageNumber unset, so it keeps whatever value the base type starts with.
        /// </summary>
        internal CircleAnnotation(RectF bounds)
        {
            SetBounds(bounds);
        }
    }
}
