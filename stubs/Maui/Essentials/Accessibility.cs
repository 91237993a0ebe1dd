// Stand-in for Microsoft.Maui.Essentials, namespace Microsoft.Maui.Accessibility: SemanticScreenReader. What the
// screen reader would say is printed on standard output.
namespace Microsoft.Maui.Accessibility;

/// <summary>The device's screen reader.</summary>
public interface ISemanticScreenReader
{
    /// <summary>Has the screen reader say a text.</summary>
    void Announce(string text);
}

/// <summary>The device's screen reader: here it prints what it would say.</summary>
public static class SemanticScreenReader
{
    static readonly ISemanticScreenReader current = new SemanticScreenReaderImplementation();

    /// <summary>The screen reader of this device.</summary>
    public static ISemanticScreenReader Default => current;

    sealed class SemanticScreenReaderImplementation : ISemanticScreenReader
    {
        public void Announce(string text) => Console.WriteLine("[ScreenReader] " + text);
    }
}
