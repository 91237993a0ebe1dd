// Stand-in for .NET MAUI's markup extension parser (MarkupExpressionParser): reads "{Name arg, Key=value, Key={Nested}}".
using System.Text;

namespace Microsoft.Maui.Controls.Xaml;

/// <summary>One parsed markup extension: its name and its arguments (a key, or null for a positional one).</summary>
sealed class MarkupExpression
{
    /// <summary>The extension's name as written ("Binding", "x:Static").</summary>
    public string Name { get; private init; }

    /// <summary>The arguments in order; a value is a string or a nested <see cref="MarkupExpression"/>.</summary>
    public List<(string Key, object Value)> Arguments { get; } = [];

    /// <summary>Whether <paramref name="text"/> is a markup extension ("{}" escapes a literal).</summary>
    public static bool IsExpression(string text) => text.StartsWith('{') && !text.StartsWith("{}", StringComparison.Ordinal);

    /// <summary>Parses <paramref name="text"/>, which starts with '{'.</summary>
    public static MarkupExpression Parse(string text)
    {
        var i = 0;
        var expression = Parse(text, ref i);
        if (text[i..].Trim().Length > 0)
            throw new XamlParseException($"Unexpected text after the markup extension: {text}");
        return expression;
    }

    static MarkupExpression Parse(string s, ref int i)
    {
        i++;
        SkipSpaces(s, ref i);
        var start = i;
        while (i < s.Length && !char.IsWhiteSpace(s[i]) && s[i] is not ('}' or ','))
            i++;
        var expression = new MarkupExpression { Name = s[start..i] };
        while (true)
        {
            SkipSpaces(s, ref i);
            if (i >= s.Length)
                throw new XamlParseException($"Markup extension not closed: {s}");
            if (s[i] == '}')
            {
                i++;
                return expression;
            }
            if (s[i] == ',')
            {
                i++;
                continue;
            }
            if (s[i] == '{')
            {
                expression.Arguments.Add((null, Parse(s, ref i)));
                continue;
            }
            var token = ReadToken(s, ref i, stopAtEquals: true);
            if (i < s.Length && s[i] == '=')
            {
                i++;
                SkipSpaces(s, ref i);
                object value = i < s.Length && s[i] == '{' ? Parse(s, ref i) : ReadToken(s, ref i, stopAtEquals: false);
                expression.Arguments.Add((token, value));
            }
            else
                expression.Arguments.Add((null, token));
        }
    }

    /// <summary>Reads up to the next ',' or '}' (or '='), honouring quotes and '\' escapes; trims unquoted ends.</summary>
    static string ReadToken(string s, ref int i, bool stopAtEquals)
    {
        var text = new StringBuilder();
        var quoted = false;
        while (i < s.Length && s[i] is not (',' or '}') && !(stopAtEquals && s[i] == '='))
        {
            if (s[i] is '\'' or '"')
            {
                var quote = s[i++];
                quoted = true;
                while (i < s.Length && s[i] != quote)
                {
                    if (s[i] == '\\' && i + 1 < s.Length)
                        i++;
                    text.Append(s[i++]);
                }
                i++;
                continue;
            }
            if (s[i] == '\\' && i + 1 < s.Length)
                i++;
            text.Append(s[i++]);
        }
        return quoted ? text.ToString() : text.ToString().Trim();
    }

    static void SkipSpaces(string s, ref int i)
    {
        while (i < s.Length && char.IsWhiteSpace(s[i]))
            i++;
    }
}
