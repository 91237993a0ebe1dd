// Stand-in for Syncfusion.Drawing (Syncfusion's geometry types, used by Syncfusion.Pdf): RectangleF, PointF, SizeF.
namespace Syncfusion.Drawing;

/// <summary>A rectangle in points.</summary>
/// <param name="X">Left edge.</param>
/// <param name="Y">Top edge.</param>
/// <param name="Width">Width.</param>
/// <param name="Height">Height.</param>
public readonly record struct RectangleF(float X, float Y, float Width, float Height);

/// <summary>A point in points.</summary>
/// <param name="X">Horizontal position.</param>
/// <param name="Y">Vertical position.</param>
public readonly record struct PointF(float X, float Y);

/// <summary>A size in points.</summary>
/// <param name="Width">Width.</param>
/// <param name="Height">Height.</param>
public readonly record struct SizeF(float Width, float Height);
