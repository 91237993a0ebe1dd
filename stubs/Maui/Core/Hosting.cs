// Stand-in for .NET MAUI's start-up: Microsoft.Maui.Hosting.MauiApp, MauiAppBuilder and
// Microsoft.Maui.Controls.Hosting.AppHostBuilderExtensions.UseMauiApp.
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

    /// <summary>Builds a <see cref="MauiApp"/>: the application type and whatever the Use/Configure calls add.</summary>
    public sealed class MauiAppBuilder
    {
        internal MauiAppBuilder()
        {
        }

        /// <summary>The services registered so far (type to factory, singletons).</summary>
        internal MauiServices Services { get; } = new();

        /// <summary>Builds the application host.</summary>
        public MauiApp Build() => new(Services);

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
