using System.Runtime.CompilerServices;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ResumeManagerApp.Tests;

/// <summary>Points the app's data folders (LocalApplicationData, MyDocuments) at a scratch folder before any test runs.</summary>
internal static class TestSetup
{
    /// <summary>The scratch folder that stands for the phone's storage.</summary>
    public static readonly string DataRoot = Path.Combine(Path.GetTempPath(), "rma-tests-" + Environment.ProcessId);

    [ModuleInitializer]
    internal static void Init()
    {
        Directory.CreateDirectory(Path.Combine(DataRoot, "Documents"));
        Directory.CreateDirectory(Path.Combine(DataRoot, ".local", "share"));
        Environment.SetEnvironmentVariable("HOME", DataRoot);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(DataRoot, ".local", "share"));
    }
}
