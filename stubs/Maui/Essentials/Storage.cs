// Stand-in for Microsoft.Maui.Essentials, namespace Microsoft.Maui.Storage: FileSystem, Preferences, FilePicker and
// their file types, doing their work on this machine (folders under LocalApplicationData, a preferences file,
// the file the host named for the next pick).
using System.Text.Json;
using Microsoft.Maui.Devices;

namespace Microsoft.Maui.Storage;

/// <summary>The app's folders and its package files.</summary>
public interface IFileSystem
{
    /// <summary>The folder of the app's cache files.</summary>
    string CacheDirectory { get; }

    /// <summary>The folder of the app's data files.</summary>
    string AppDataDirectory { get; }

    /// <summary>Opens a file that the app package ships (a MauiAsset under Resources/Raw).</summary>
    Task<Stream> OpenAppPackageFileAsync(string filename);
}

/// <summary>The app's folders and its package files: the data folder is LocalApplicationData (as on Android),
/// the package files are read from the program's own folder, where the build copies Resources/Raw.</summary>
public static class FileSystem
{
    static readonly IFileSystem current = new FileSystemImplementation();

    /// <summary>The file system of this device.</summary>
    public static IFileSystem Current => current;

    /// <summary>The folder of the app's cache files.</summary>
    public static string CacheDirectory => Current.CacheDirectory;

    /// <summary>The folder of the app's data files.</summary>
    public static string AppDataDirectory => Current.AppDataDirectory;

    /// <summary>Opens a file that the app package ships.</summary>
    public static Task<Stream> OpenAppPackageFileAsync(string filename) => Current.OpenAppPackageFileAsync(filename);

    sealed class FileSystemImplementation : IFileSystem
    {
        public string AppDataDirectory =>
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify)).FullName;

        public string CacheDirectory => Directory.CreateDirectory(Path.Combine(AppDataDirectory, "cache")).FullName;

        public Task<Stream> OpenAppPackageFileAsync(string filename)
        {
            ArgumentNullException.ThrowIfNull(filename);
            string path = Path.Combine(AppContext.BaseDirectory, filename.Replace('\\', '/'));
            if (!File.Exists(path))
            {
                throw new FileNotFoundException($"The app package holds no file '{filename}'.", path);
            }

            return Task.FromResult<Stream>(File.OpenRead(path));
        }
    }
}

/// <summary>Key/value settings kept by the app.</summary>
public interface IPreferences
{
    /// <summary>Stores a value under a key.</summary>
    void Set<T>(string key, T value, string? sharedName = null);

    /// <summary>Reads the value under a key, or the default when there is none.</summary>
    T Get<T>(string key, T defaultValue, string? sharedName = null);
}

/// <summary>Key/value settings, kept in a JSON file in the app's data folder.</summary>
public static class Preferences
{
    static readonly IPreferences current = new PreferencesImplementation();

    /// <summary>The preferences of this app.</summary>
    public static IPreferences Default => current;

    sealed class PreferencesImplementation : IPreferences
    {
        static string FilePath(string? sharedName) =>
            Path.Combine(FileSystem.AppDataDirectory, (sharedName ?? "preferences") + ".json");

        static Dictionary<string, string> Load(string? sharedName) =>
            File.Exists(FilePath(sharedName))
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath(sharedName))) ?? []
                : [];

        public void Set<T>(string key, T value, string? sharedName = null)
        {
            var values = Load(sharedName);
            values[key] = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty;
            File.WriteAllText(FilePath(sharedName), JsonSerializer.Serialize(values));
        }

        public T Get<T>(string key, T defaultValue, string? sharedName = null) =>
            Load(sharedName).TryGetValue(key, out string? text)
                ? (T)Convert.ChangeType(text, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), System.Globalization.CultureInfo.InvariantCulture)
                : defaultValue;
    }
}

/// <summary>A file on the device.</summary>
public abstract class FileBase
{
    /// <summary>Describes the file at a full path.</summary>
    protected FileBase(string fullPath)
    {
        ArgumentException.ThrowIfNullOrEmpty(fullPath);
        FullPath = fullPath;
        FileName = Path.GetFileName(fullPath);
    }

    /// <summary>The full path of the file.</summary>
    public string FullPath { get; }

    /// <summary>The file's name with its extension.</summary>
    public string FileName { get; set; }

    /// <summary>Opens the file for reading.</summary>
    public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
}

/// <summary>A file that is read and not written.</summary>
public class ReadOnlyFile : FileBase
{
    /// <summary>Describes the file at a full path.</summary>
    public ReadOnlyFile(string fullPath) : base(fullPath)
    {
    }
}

/// <summary>A file the user picked.</summary>
public class FileResult : FileBase
{
    /// <summary>Describes the file at a full path.</summary>
    public FileResult(string fullPath) : base(fullPath)
    {
    }
}

/// <summary>The file types a picker offers, per platform.</summary>
public class FilePickerFileType
{
    readonly IDictionary<DevicePlatform, IEnumerable<string>> fileTypes;

    /// <summary>Makes a file type from the types of each platform.</summary>
    public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes) => this.fileTypes = fileTypes;

    /// <summary>Image files.</summary>
    public static FilePickerFileType Images { get; } = new(new Dictionary<DevicePlatform, IEnumerable<string>>
    {
        { DevicePlatform.Android, ["image/png", "image/jpeg"] },
    });

    /// <summary>The types offered on this device.</summary>
    public IEnumerable<string> Value =>
        fileTypes.TryGetValue(DeviceInfo.Platform, out var types) ? types : [];
}

/// <summary>What a file picker shows.</summary>
public class PickOptions
{
    /// <summary>The title of the picker.</summary>
    public string? PickerTitle { get; set; }

    /// <summary>The file types the picker offers.</summary>
    public FilePickerFileType? FileTypes { get; set; }
}

/// <summary>Lets the user pick a file: here the file that the host (its <c>file PATH</c> command) or a test named.</summary>
public static class FilePicker
{
    /// <summary>The path of the file the next pick returns; null means the user cancels it.</summary>
    public static string? NextFile { get; set; }

    /// <summary>Returns the picked file, or null when the pick is cancelled.</summary>
    public static Task<FileResult?> PickAsync(PickOptions? options = null)
    {
        string? path = NextFile;
        NextFile = null;
        Console.WriteLine($"[FilePicker] {options?.PickerTitle}: {path ?? "(cancelled)"}");
        return Task.FromResult(path is null ? null : new FileResult(path));
    }
}
