// Stand-in for .NET MAUI's Microsoft.Maui.ViewExtensions.CaptureAsync and Microsoft.Maui.Media.IScreenshotResult /
// ScreenshotFormat. A view is captured from its platform view; the stand-in has no platform views (Handler is null), so
// the capture gives null as MAUI does for a view that has none.
namespace Microsoft.Maui.Media
{
    /// <summary>The image format of a capture.</summary>
    public enum ScreenshotFormat
    {
        /// <summary>PNG.</summary>
        Png,
        /// <summary>JPEG.</summary>
        Jpeg,
    }

    /// <summary>A captured image.</summary>
    public interface IScreenshotResult
    {
        /// <summary>The width in pixels.</summary>
        int Width { get; }

        /// <summary>The height in pixels.</summary>
        int Height { get; }

        /// <summary>Opens the image.</summary>
        Task<Stream> OpenReadAsync(ScreenshotFormat format = ScreenshotFormat.Png, int quality = 100);

        /// <summary>Writes the image to <paramref name="destination"/>.</summary>
        Task CopyToAsync(Stream destination, ScreenshotFormat format = ScreenshotFormat.Png, int quality = 100);
    }
}

namespace Microsoft.Maui
{
    /// <summary>View helpers.</summary>
    public static class ViewExtensions
    {
        /// <summary>Captures the view's platform view as an image; null when the view has none (always, in the stand-in).</summary>
        public static Task<Media.IScreenshotResult> CaptureAsync(this IView view) =>
            Task.FromResult<Media.IScreenshotResult>(null);
    }
}
