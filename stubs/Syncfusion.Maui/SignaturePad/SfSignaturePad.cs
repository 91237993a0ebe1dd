// Stand-in for Syncfusion.Maui.SignaturePad.SfSignaturePad: a pad that keeps the strokes a finger draws on it (its
// touches) and saves them as a PNG image (written as a view's capture is).
using System.ComponentModel;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.SignaturePad;

/// <summary>A pad to sign on.</summary>
public class SfSignaturePad : SfView, ITouchListener
{
    readonly List<List<Point>> strokes = [];
    List<Point> stroke;

    /// <summary>The colour of the strokes.</summary>
    public Color StrokeColor { get; set; } = Colors.Black;

    /// <summary>The thinnest a stroke gets.</summary>
    public double MinimumStrokeThickness { get; set; } = 0.5;

    /// <summary>The thickest a stroke gets.</summary>
    public double MaximumStrokeThickness { get; set; } = 6;

    /// <summary>Raised when a stroke starts; setting Cancel drops the stroke.</summary>
    public event EventHandler<CancelEventArgs> DrawStarted;

    /// <summary>Raised when a stroke is finished.</summary>
    public event EventHandler<EventArgs> DrawCompleted;

    /// <summary>A finger on the pad: a press starts a stroke (<see cref="DrawStarted"/>; kept unless cancelled), a move
    /// adds to it, a release ends it (<see cref="DrawCompleted"/>).</summary>
    public void OnTouch(PointerEventArgs e)
    {
        if (e.Action == PointerActions.Pressed)
        {
            var start = new CancelEventArgs();
            DrawStarted?.Invoke(this, start);
            stroke = start.Cancel ? null : [];
            if (stroke != null)
                strokes.Add(stroke);
        }
        stroke?.Add(e.TouchPoint);
        if (e.Action == PointerActions.Released && stroke != null)
        {
            stroke = null;
            DrawCompleted?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Removes every stroke.</summary>
    public void Clear() => strokes.Clear();

    /// <summary>The pad's strokes as an image of the pad's size.</summary>
    public Task<Stream> GetStreamAsync(ImageFileFormat format)
    {
        var width = (int)Math.Max(1, WidthRequest > 0 ? WidthRequest : 255);
        var height = (int)Math.Max(1, HeightRequest > 0 ? HeightRequest : 130);
        var pixels = new byte[width * height * 4];
        var radius = (MinimumStrokeThickness + MaximumStrokeThickness) / 4;
        StrokeColor.ToRgba(out var r, out var g, out var b, out var a);
        foreach (var stroke in strokes)
        {
            for (var i = 0; i < stroke.Count; i++)
            {
                var from = stroke[Math.Max(0, i - 1)];
                var to = stroke[i];
                var steps = (int)Math.Ceiling(Math.Max(1, from.Distance(to)));
                for (var s = 0; s <= steps; s++)
                    Dot(pixels, width, height, from.X + (to.X - from.X) * s / steps, from.Y + (to.Y - from.Y) * s / steps, radius, [r, g, b, a]);
            }
        }
        return new Microsoft.Maui.Media.ScreenshotResult(width, height, pixels).OpenReadAsync();
    }

    static void Dot(byte[] pixels, int width, int height, double x, double y, double radius, byte[] rgba)
    {
        for (var py = (int)(y - radius); py <= (int)(y + radius); py++)
        {
            for (var px = (int)(x - radius); px <= (int)(x + radius); px++)
            {
                if (px < 0 || py < 0 || px >= width || py >= height || (px - x) * (px - x) + (py - y) * (py - y) > radius * radius + 0.5)
                    continue;
                rgba.CopyTo(pixels, (py * width + px) * 4);
            }
        }
    }
}
