// Stand-in for .NET for Android's Android.Util.Log (the device log): each entry is written to standard error.
namespace Android.Util;

/// <summary>The priority of a log entry.</summary>
public enum LogPriority
{
    /// <summary>Information.</summary>
    Info = 4,

    /// <summary>Error.</summary>
    Error = 6,
}

/// <summary>The device log, written to standard error.</summary>
public static class Log
{
    /// <summary>Writes an entry to the log and returns the number of characters written.</summary>
    public static int WriteLine(LogPriority priority, string? tag, string msg)
    {
        string line = $"{priority.ToString()[0]}/{tag}: {msg}";
        Console.Error.WriteLine(line);
        // Counts the characters of the whole line, prefix included; Android returns the bytes
        // written.
        return line.Length;
    }
}
