// Stand-in for Microsoft.Maui.Controls.ImageSource and its kinds (file, stream, uri, font glyph): they hold where an image comes from.
using System.ComponentModel;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls;

/// <summary>Where an image comes from.</summary>
[TypeConverter(typeof(ImageSourceConverter))]
public abstract class ImageSource : Element
{
    /// <summary>An image from a file of the app package.</summary>
    public static ImageSource FromFile(string file) => new FileImageSource { File = file };

    /// <summary>An image read from the stream the function opens.</summary>
    public static ImageSource FromStream(Func<Stream> stream) =>
        new StreamImageSource { Stream = _ => Task.FromResult(stream()) };

    /// <summary>An image downloaded from an absolute URI.</summary>
    public static ImageSource FromUri(Uri uri) =>
        uri.IsAbsoluteUri ? new UriImageSource { Uri = uri } : throw new ArgumentException("uri is relative", nameof(uri));

    /// <summary>A web address becomes a <see cref="UriImageSource"/>, anything else a <see cref="FileImageSource"/>.</summary>
    public static implicit operator ImageSource(string source) =>
        Uri.TryCreate(source, UriKind.Absolute, out var uri) && uri.Scheme != "file" ? FromUri(uri) : FromFile(source);
}

/// <summary>An image from a file of the app package.</summary>
public sealed class FileImageSource : ImageSource
{
    /// <summary>Backs <see cref="File"/>.</summary>
    public static readonly BindableProperty FileProperty = BindableProperty.Create(nameof(File), typeof(string), typeof(FileImageSource));

    /// <summary>The file name.</summary>
    public string File
    {
        get => (string)GetValue(FileProperty);
        set => SetValue(FileProperty, value);
    }

    /// <inheritdoc/>
    public override string ToString() => File;
}

/// <summary>An image read from a stream.</summary>
public sealed class StreamImageSource : ImageSource
{
    /// <summary>Backs <see cref="Stream"/>.</summary>
    public static readonly BindableProperty StreamProperty = BindableProperty.Create(nameof(Stream), typeof(Func<CancellationToken, Task<Stream>>), typeof(StreamImageSource));

    /// <summary>Opens the stream that holds the image.</summary>
    public Func<CancellationToken, Task<Stream>> Stream
    {
        get => (Func<CancellationToken, Task<Stream>>)GetValue(StreamProperty);
        set => SetValue(StreamProperty, value);
    }

    /// <inheritdoc/>
    public override string ToString() => "(stream)";
}

/// <summary>An image downloaded from a URI.</summary>
public sealed class UriImageSource : ImageSource
{
    /// <summary>Backs <see cref="Uri"/>.</summary>
    public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(Uri), typeof(UriImageSource));

    /// <summary>The address of the image.</summary>
    [TypeConverter(typeof(UriTypeConverter))]
    public Uri Uri
    {
        get => (Uri)GetValue(UriProperty);
        // A relative URI is stored here as given; in MAUI this property accepts only absolute URIs
        // (or null), and setting a relative one throws an ArgumentException.
        set => SetValue(UriProperty, value);
    }

    /// <inheritdoc/>
    public override string ToString() => Uri?.ToString();
}

/// <summary>An image drawn from one glyph of an icon font.</summary>
public class FontImageSource : ImageSource
{
    /// <summary>Backs <see cref="Glyph"/>.</summary>
    public static readonly BindableProperty GlyphProperty = BindableProperty.Create(nameof(Glyph), typeof(string), typeof(FontImageSource));

    /// <summary>Backs <see cref="Color"/>.</summary>
    public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(FontImageSource));

    /// <summary>Backs <see cref="FontFamily"/>.</summary>
    public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(FontImageSource));

    /// <summary>Backs <see cref="Size"/>.</summary>
    public static readonly BindableProperty SizeProperty = BindableProperty.Create(nameof(Size), typeof(double), typeof(FontImageSource), 30d);

    /// <summary>The glyph's text.</summary>
    public string Glyph
    {
        get => (string)GetValue(GlyphProperty);
        set => SetValue(GlyphProperty, value);
    }

    /// <summary>The glyph's colour.</summary>
    public Color Color
    {
        get => (Color)GetValue(ColorProperty);
        set => SetValue(ColorProperty, value);
    }

    /// <summary>The icon font.</summary>
    public string FontFamily
    {
        get => (string)GetValue(FontFamilyProperty);
        set => SetValue(FontFamilyProperty, value);
    }

    /// <summary>The glyph's size.</summary>
    [TypeConverter(typeof(FontSizeConverter))]
    public double Size
    {
        get => (double)GetValue(SizeProperty);
        set => SetValue(SizeProperty, value);
    }

    /// <inheritdoc/>
    public override string ToString() => Glyph;
}

/// <summary>Converts a file name or web address in XAML to an <see cref="ImageSource"/>.</summary>
public sealed class ImageSourceConverter : Microsoft.Maui.Converters.StringTypeConverter
{
    /// <inheritdoc/>
    protected override object Convert(string text) => (ImageSource)text;
}
