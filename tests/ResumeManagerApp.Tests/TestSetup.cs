using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: ResumeManagerApp.Tests.EnglishUnlessNamed]

namespace ResumeManagerApp.Tests;

/// <summary>Points the app's data folders (LocalApplicationData, MyDocuments) at a scratch folder before any test runs.</summary>
internal static class TestSetup
{
    /// <summary>The scratch folder that stands for the phone's storage.</summary>
    public static readonly string DataRoot = Path.Combine(Path.GetTempPath(), "rma-tests-" + Environment.ProcessId);

    /// <summary>
    /// Runs when the test assembly loads, before any test code touches the data folders.
    /// </summary>
    [ModuleInitializer]
    internal static void Init()
    {
        // The folders are created first, because the variables below only name them.
        Directory.CreateDirectory(Path.Combine(DataRoot, "Documents"));
        Directory.CreateDirectory(Path.Combine(DataRoot, ".local", "share"));
        // On Unix .NET resolves MyDocuments from HOME and LocalApplicationData from XDG_DATA_HOME,
        // so both point inside DataRoot.
        Environment.SetEnvironmentVariable("HOME", DataRoot);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(DataRoot, ".local", "share"));
    }
}

/// <summary>Starts each test in en-US, whatever language an earlier test left: a test that names its language sets it itself.</summary>
[AttributeUsage(AttributeTargets.Assembly)]
internal sealed class EnglishUnlessNamedAttribute : BeforeAfterTestAttribute
{
    /// <summary>
    /// Runs before every test in the assembly. Tests run one at a time, so a culture set by one
    /// test never leaks into another.
    /// </summary>
    public override void Before(MethodInfo methodUnderTest) => LogicTestData.SetCulture("en-US");
}
