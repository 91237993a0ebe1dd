// Stand-in for .NET MAUI's Microsoft.Maui.ViewExtensions.CaptureAsync and Microsoft.Maui.Media.IScreenshotResult /
// ScreenshotFormat. A view is captured from what its platform view drew; nothing is drawn here, so a capture is a blank
// (transparent) image of the view's size, written as PNG (the signature pad writes its strokes the same way).
using System.Buffers.Binary;
using System.IO.Compression;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Syncfusion.Maui")]

namespace Microsoft.Maui.Media
{
    /// <summary>The image format of a capture.</summary>
    public enum ScreenshotFormat
    {
        /// <summary>PNG.</summary>
        Png,
    }

    /// <summary>A captured image.</summary>
    public interface IScreenshotResult
    {
        /// <summary>Opens the image.</summary>
        Task<Stream> OpenReadAsync(ScreenshotFormat format = ScreenshotFormat.Png, int quality = 100);

        /// <summary>Writes the image to <paramref name="destination"/>.</summary>
        Task CopyToAsync(Stream destination, ScreenshotFormat format = ScreenshotFormat.Png, int quality = 100);
    }

    /// <summary>An image of <paramref name="width"/> x <paramref name="height"/> RGBA pixels (blank when none are given), as PNG.</summary>
    sealed class ScreenshotResult(int width, int height, byte[] rgba = null) : IScreenshotResult
    {
        readonly byte[] png = Png(rgba ?? new byte[width * height * 4], width, height);

        public Task<Stream> OpenReadAsync(ScreenshotFormat format = ScreenshotFormat.Png, int quality = 100) => Task.FromResult<Stream>(new MemoryStream(png));

        public Task CopyToAsync(Stream destination, ScreenshotFormat format = ScreenshotFormat.Png, int quality = 100) => destination.WriteAsync(png).AsTask();

        static byte[] Png(byte[] rgba, int width, int height)
        {
            var raw = new MemoryStream();
            for (var y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                raw.Write(rgba, y * width * 4, width * 4);
            }
            var compressed = new MemoryStream();
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
                raw.WriteTo(zlib);
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 6;
            var png = new MemoryStream();
            png.Write([137, 80, 78, 71, 13, 10, 26, 10]);
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", compressed.ToArray());
            Chunk(png, "IEND", []);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var buffer = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(buffer, data.Length);
            png.Write(buffer);
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(body);
            BinaryPrimitives.WriteUInt32BigEndian(buffer, Crc32(body));
            png.Write(buffer);
        }

        static uint Crc32(byte[] data)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var b in data)
            {
                crc ^= b;
                for (var k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }
}

namespace Microsoft.Maui
{
    /// <summary>View helpers.</summary>
    public static class ViewExtensions
    {
        /// <summary>Captures the view as an image of its size (laid out, else requested): blank, as nothing is drawn here.</summary>
        public static Task<Media.IScreenshotResult> CaptureAsync(this IView view)
        {
            var visual = (Controls.VisualElement)view;
            static int Size(double laidOut, double requested) => (int)Math.Max(1, laidOut > 0 ? laidOut : requested);
            return Task.FromResult<Media.IScreenshotResult>(new Media.ScreenshotResult(Size(visual.Width, visual.WidthRequest), Size(visual.Height, visual.HeightRequest)));
        }
    }
}
