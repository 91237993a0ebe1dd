namespace ResumeManagerApp.Code.Cv.Code.Models;

/// <summary>
/// A span of the CV editor that reads as a link: a tap on its label opens the popup that edits it.
/// Its text is what the CV files keep (Json.SaveData reads Spans[0].Text).
/// </summary>
public class HyperlinkSpan : Span
{
    /// <summary>
    /// A link to an entry of a CV branch.
    /// </summary>
    /// <param name="text">The text shown and kept.</param>
    public HyperlinkSpan(string text) : this(text, false)
    {
    }

    /// <summary>
    /// A link to a CV branch (shown in capitals) or to an entry of one (blue, underlined).
    /// </summary>
    /// <param name="text">The text shown and kept.</param>
    /// <param name="isBranchName">Whether the text names a branch.</param>
    public HyperlinkSpan(string text, bool isBranchName)
    {
        Text = text;
        TextColor = isBranchName ? Colors.Black : Colors.DeepSkyBlue;
        TextDecorations = TextDecorations.Underline;
        if (isBranchName)
        {
            TextTransform = TextTransform.Uppercase;
        }
    }

    /// <summary>
    /// A link to a personal data entry; gray while the entry has no value yet.
    /// </summary>
    /// <param name="key">The name of the entry, shown and kept.</param>
    /// <param name="value">The value of the entry.</param>
    public HyperlinkSpan(string key, string value) : this(key, false)
    {
        if (string.IsNullOrEmpty(value))
        {
            TextColor = Colors.Gray;
        }
    }
}
