// Stand-in for .NET MAUI's start-up: Microsoft.Maui.Hosting.MauiApp, MauiAppBuilder, IFontCollection, FontDescriptor,
// FontCollectionExtensions and Microsoft.Maui.Controls.Hosting.AppHostBuilderExtensions.UseMauiApp.
namespace Microsoft.Maui.Hosting
{
    /// <summary>The built application host: its services, among them the <see cref="IApplication"/>.</summary>
    public sealed class MauiApp : IDisposable
    {
        internal MauiApp(MauiServices services) => Services = services;

        /// <summary>The services; <c>GetService(typeof(IApplication))</c> creates the application on first request.</summary>
        public IServiceProvider Services { get; }

        /// <summary>Starts building an application.</summary>
        public static MauiAppBuilder CreateBuilder(bool useDefaults = true) => new();

        /// <inheritdoc/>
        public void Dispose()
        {
        }
    }

    /// <summary>Builds a <see cref="MauiApp"/>: the application type, fonts and whatever the Use/Configure calls add.</summary>
    public sealed class MauiAppBuilder
    {
        internal MauiAppBuilder()
        {
        }

        /// <summary>The services registered so far (type to factory, singletons).</summary>
        internal MauiServices Services { get; } = new();

        /// <summary>The fonts registered by <see cref="ConfigureFonts(Action{IFontCollection})"/>.</summary>
        internal IFontCollection Fonts { get; } = new FontCollection();

        /// <summary>Registers fonts.</summary>
        public MauiAppBuilder ConfigureFonts(Action<IFontCollection> configureDelegate)
        {
            configureDelegate?.Invoke(Fonts);
            return this;
        }

        /// <summary>Builds the application host.</summary>
        public MauiApp Build()
        {
            Services.Add(typeof(IFontCollection), _ => Fonts);
            return new(Services);
        }

        /// <summary>Registers a singleton service made on first request (what UseMauiApp and the Configure calls do).</summary>
        internal MauiAppBuilder AddSingleton(Type serviceType, Func<IServiceProvider, object> factory)
        {
            Services.Add(serviceType, factory);
            return this;
        }
    }

    /// <summary>Singletons made on first request.</summary>
    sealed class MauiServices : IServiceProvider
    {
        readonly Dictionary<Type, Func<IServiceProvider, object>> factories = [];
        readonly Dictionary<Type, object> made = [];

        public void Add(Type type, Func<IServiceProvider, object> factory)
        {
            factories[type] = factory;
            made.Remove(type);
        }

        public object GetService(Type serviceType)
        {
            if (made.TryGetValue(serviceType, out var value))
                return value;
            if (!factories.TryGetValue(serviceType, out var factory))
                return serviceType == typeof(IServiceProvider) ? this : null;
            return made[serviceType] = factory(this);
        }
    }

    /// <summary>A font file and its alias.</summary>
    public sealed class FontDescriptor
    {
        /// <summary>Creates the descriptor.</summary>
        public FontDescriptor(string filename, string alias, System.Reflection.Assembly assembly)
        {
            Filename = filename;
            Alias = alias;
            Assembly = assembly;
        }

        /// <summary>The font file.</summary>
        public string Filename { get; }

        /// <summary>The name the app uses.</summary>
        public string Alias { get; }

        /// <summary>The assembly that embeds the file, if any.</summary>
        public System.Reflection.Assembly Assembly { get; }
    }

    /// <summary>The registered fonts.</summary>
    public interface IFontCollection : IList<FontDescriptor>
    {
    }

    sealed class FontCollection : List<FontDescriptor>, IFontCollection
    {
    }

    /// <summary>Adds fonts.</summary>
    public static class FontCollectionExtensions
    {
        /// <summary>Registers the font file <paramref name="filename"/> as <paramref name="alias"/>.</summary>
        public static IFontCollection AddFont(this IFontCollection fontCollection, string filename, string alias = null)
        {
            ArgumentException.ThrowIfNullOrEmpty(filename);
            fontCollection.Add(new(filename, alias, null));
            return fontCollection;
        }
    }
}

namespace Microsoft.Maui.Controls.Hosting
{
    using Microsoft.Maui.Hosting;

    /// <summary>The builder call that names the application type.</summary>
    public static class AppHostBuilderExtensions
    {
        /// <summary>Makes <typeparamref name="TApp"/> the application, created (with its parameterless constructor) when first requested.</summary>
        public static MauiAppBuilder UseMauiApp<TApp>(this MauiAppBuilder builder) where TApp : class, IApplication =>
            builder.AddSingleton(typeof(IApplication), _ => Activator.CreateInstance<TApp>());
    }
}
