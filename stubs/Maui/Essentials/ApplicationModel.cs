// Stand-in for Microsoft.Maui.Essentials, namespace Microsoft.Maui.ApplicationModel: AppInfo, VersionTracking,
// MainThread, Launcher, Browser, AppTheme, FeatureNotSupportedException. What would leave the phone (a browser,
// another app) is printed on standard output.
using System.Reflection;
using Microsoft.Maui.Storage;

namespace Microsoft.Maui.ApplicationModel;

/// <summary>The theme the app shows.</summary>
public enum AppTheme
{
    /// <summary>No theme chosen.</summary>
    Unspecified,

    /// <summary>Light theme.</summary>
    Light,

    /// <summary>Dark theme.</summary>
    Dark,
}

/// <summary>Thrown when the device does not offer a feature.</summary>
public class FeatureNotSupportedException : NotSupportedException
{
    /// <summary>Makes the exception.</summary>
    public FeatureNotSupportedException()
    {
    }

    /// <summary>Makes the exception with a message.</summary>
    public FeatureNotSupportedException(string message) : base(message)
    {
    }
}

/// <summary>Facts about the running app.</summary>
public interface IAppInfo
{
    /// <summary>The app's name.</summary>
    string Name { get; }

    /// <summary>The app's version as text.</summary>
    string VersionString { get; }
}

/// <summary>Facts about the running app, read from its entry assembly.</summary>
public static class AppInfo
{
    static readonly IAppInfo current = new AppInfoImplementation();

    /// <summary>This app.</summary>
    public static IAppInfo Current => current;

    /// <summary>The app's name.</summary>
    public static string Name => Current.Name;

    /// <summary>The app's version as text.</summary>
    public static string VersionString => Current.VersionString;

    sealed class AppInfoImplementation : IAppInfo
    {
        static Assembly App => Microsoft.Maui.Controls.Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly;

        public string Name =>
            App.GetCustomAttribute<AssemblyTitleAttribute>()?.Title ?? App.GetName().Name ?? string.Empty;

        public string VersionString => App.GetName().Version?.ToString(3) ?? "1.0.0";
    }
}

/// <summary>Tracks the app's launches; the first launch on a data folder is recorded in a file there.</summary>
public static class VersionTracking
{
    static string? trackedFile;
    static bool isFirstLaunchEver;

    /// <summary>True during the app's first run on this data folder, false in every later run.</summary>
    public static bool IsFirstLaunchEver
    {
        get
        {
            string file = Path.Combine(FileSystem.AppDataDirectory, "versiontracking.txt");
            if (trackedFile != file)
            {
                trackedFile = file;
                isFirstLaunchEver = !File.Exists(file);
                File.AppendAllText(file, $"{AppInfo.VersionString} {DateTime.Now:O}{Environment.NewLine}");
            }

            return isFirstLaunchEver;
        }
    }
}

/// <summary>The UI thread. This device has one thread for everything, so work runs at once.</summary>
public static class MainThread
{
    /// <summary>Always true here: the caller is on the only thread there is.</summary>
    public static bool IsMainThread => true;

    /// <summary>Runs the action now.</summary>
    public static void BeginInvokeOnMainThread(Action action) => action();

    /// <summary>Runs the action now.</summary>
    public static Task InvokeOnMainThreadAsync(Action action)
    {
        action();
        return Task.CompletedTask;
    }

    /// <summary>Runs the function now.</summary>
    public static Task InvokeOnMainThreadAsync(Func<Task> function) => function();
}

/// <summary>A request to open a file in another app.</summary>
public class OpenFileRequest
{
    /// <summary>The title of the app chooser.</summary>
    public string? Title { get; set; }

    /// <summary>The file to open.</summary>
    public ReadOnlyFile? File { get; set; }
}

/// <summary>Opens files and addresses in other apps: here it prints what it would open.</summary>
public static class Launcher
{
    /// <summary>Opens an address.</summary>
    public static Task<bool> OpenAsync(string uri) => OpenAsync(new Uri(uri));

    /// <summary>Opens an address.</summary>
    public static Task<bool> OpenAsync(Uri uri)
    {
        Console.WriteLine($"[Launcher] open {uri}");
        return Task.FromResult(true);
    }

    /// <summary>Opens a file.</summary>
    public static Task<bool> OpenAsync(OpenFileRequest request)
    {
        Console.WriteLine($"[Launcher] open file {request.File?.FullPath}");
        return Task.FromResult(request.File is not null && System.IO.File.Exists(request.File.FullPath));
    }
}

/// <summary>How a browser opens.</summary>
public enum BrowserLaunchMode
{
    /// <summary>The system's in-app browser.</summary>
    SystemPreferred,

    /// <summary>An external browser app.</summary>
    External,
}

/// <summary>Options of a browser launch.</summary>
public class BrowserLaunchOptions
{
    /// <summary>How the browser opens.</summary>
    public BrowserLaunchMode LaunchMode { get; set; }
}

/// <summary>Opens web pages.</summary>
public interface IBrowser
{
    /// <summary>Opens a web page.</summary>
    Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options);
}

/// <summary>Opens web pages: here it prints the page it would open.</summary>
public static class Browser
{
    static readonly IBrowser current = new BrowserImplementation();

    /// <summary>The browser of this device.</summary>
    public static IBrowser Default => current;

    /// <summary>Opens a web page.</summary>
    public static Task<bool> OpenAsync(string uri) => Default.OpenAsync(new Uri(uri), new());

    /// <summary>Opens a web page.</summary>
    public static Task<bool> OpenAsync(this IBrowser browser, string uri, BrowserLaunchMode launchMode) =>
        browser.OpenAsync(new Uri(uri), new() { LaunchMode = launchMode });

    sealed class BrowserImplementation : IBrowser
    {
        public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            Console.WriteLine($"[Browser] open {uri} ({options.LaunchMode})");
            return Task.FromResult(true);
        }
    }
}
