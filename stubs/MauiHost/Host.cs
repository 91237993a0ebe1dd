// Stand-in for the phone's screen and finger: prints the page shown (or the top popup or alert) and carries out the
// typed commands show, menu, go, tap, press, draw, slide, type, pick, check, date, file, answer, back and quit on the app's elements.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Hosting;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Sliders;

namespace MauiHost;

/// <summary>Runs the app and the typed commands.</summary>
public sealed class Host : IDisposable
{
    static readonly TimeSpan Idle = TimeSpan.FromMilliseconds(150);
    static readonly TimeSpan Limit = TimeSpan.FromSeconds(30);

    readonly HostSynchronizationContext context;
    readonly TextWriter output;

    /// <summary>Creates the host writing to <paramref name="output"/>.</summary>
    public Host(HostSynchronizationContext context, TextWriter output)
    {
        this.context = context;
        this.output = output;
        context.Error += ex => output.WriteLine($"error: {Describe(ex)}");
    }

    /// <summary>The running application.</summary>
    public Application Application { get; private set; }

    /// <summary>Creates the app (MauiProgram), its application and window, and shows the main page; false when it failed.</summary>
    public bool Start(Func<MauiApp> createMauiApp)
    {
        PageAlert.WaitForAnswer = true;
        try
        {
            var mauiApp = createMauiApp();
            Application = (Application)mauiApp.Services.GetService(typeof(IApplication))
                ?? throw new InvalidOperationException("MauiProgram registered no application (UseMauiApp<App>)");
            ((IApplication)Application).CreateWindow(null);
        }
        catch (Exception ex)
        {
            output.WriteLine($"error: the app did not start: {Describe(ex)}");
            return false;
        }
        context.Pump(Idle, Limit);
        return true;
    }

    /// <summary>Lets alerts answer themselves again (as without a host).</summary>
    public void Dispose() => PageAlert.WaitForAnswer = false;

    /// <summary>Runs one command line; false on quit.</summary>
    public bool Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith('#'))
            return true;
        output.WriteLine($"> {line}");
        var space = line.IndexOf(' ');
        var command = (space < 0 ? line : line[..space]).ToLowerInvariant();
        var rest = space < 0 ? "" : line[(space + 1)..].Trim();
        try
        {
            switch (command)
            {
                case "quit":
                case "exit":
                    return false;
                case "show":
                    Show();
                    break;
                case "menu":
                    Menu();
                    break;
                case "go":
                    Go(Unquote(rest));
                    break;
                case "tap":
                    Tap(rest);
                    break;
                case "press":
                    // A press holds the finger down for one second while the app keeps running,
                    // and a draw holds it for no time at all. After the hold, all the middle
                    // points and the release arrive one after another with no time between them. A
                    // real finger moves across the screen over time.
                    Touch(rest, TimeSpan.FromSeconds(1));
                    break;
                case "draw":
                    Touch(rest, TimeSpan.Zero);
                    break;
                case "slide":
                    Slide(rest);
                    break;
                case "type":
                    TypeText(rest);
                    break;
                case "pick":
                    Pick(rest);
                    break;
                case "check":
                    Check(rest);
                    break;
                case "date":
                    Date(rest);
                    break;
                case "file":
                    Microsoft.Maui.Storage.FilePicker.NextFile = Path.GetFullPath(Unquote(rest));
                    break;
                case "answer":
                    Answer(Unquote(rest));
                    break;
                case "back":
                    Back();
                    break;
                default:
                    throw new HostException($"unknown command \"{command}\" (show, menu, go, tap, press, draw, slide, type, pick, check, date, file, answer, back, quit)");
            }
        }
        catch (Exception ex)
        {
            output.WriteLine($"error: {Describe(ex)}");
        }
        context.Pump(Idle, Limit);
        return true;
    }

    // ---------------------------------------------------------------- the screen

    /// <summary>The page shown: the current page of the shell or navigation page.</summary>
    Page CurrentPage()
    {
        var main = Application.MainPage;
        var navigation = main?.Navigation;
        return main switch
        {
            Shell shell => shell.CurrentPage,
            _ when navigation?.NavigationStack.Count > 0 => navigation.NavigationStack[^1],
            _ => main,
        };
    }

    /// <summary>What is on top: an open SfPopup, else the top Mopups page, else the current page.</summary>
    Element Screen() =>
        (Element)Syncfusion.Maui.Popup.SfPopup.OpenPopups.LastOrDefault()
        ?? (Element)Mopups.Services.MopupService.Instance.PopupStack.LastOrDefault()
        ?? CurrentPage();

    void Show()
    {
        if (PageAlert.Current is { } alert)
        {
            output.WriteLine($"== Alert: {alert.Title}");
            if (!string.IsNullOrEmpty(alert.Message))
                output.WriteLine(alert.Message);
            output.WriteLine($"choices: {string.Join(" | ", alert.Choices)}");
            return;
        }
        var screen = Screen() ?? throw new HostException("nothing is shown");
        var title = screen is Page page ? page.Title : null;
        var where = screen is Page && Application.MainPage is Shell shell ? $"  {Regex.Replace(shell.CurrentState.ToString(), @"D_FAULT_(\w+?)\d+", "$1")}" : "";
        output.WriteLine($"== {screen.GetType().Name}{(string.IsNullOrEmpty(title) ? "" : $" \"{title}\"")}{where}");
        if (screen is Page p && p.ToolbarItems.Count > 0)
            output.WriteLine("toolbar: " + string.Join(" | ", p.ToolbarItems.Select(t => Named(t, t.Text ?? IconName(t.IconImageSource)))));
        if (screen is Page withBack && Shell.GetBackButtonBehavior(withBack) is { Command: not null })
            output.WriteLine("back: runs the page's back button command");
        Print(screen, "");
    }

    void Print(Element element, string indent)
    {
        foreach (var child in Children(element))
        {
            if (!IsVisible(child))
                continue;
            var value = Value(child);
            var name = NameOf(child);
            var items = Items(child);
            var shown = name != null || value != null || items != null || IsInput(child);
            if (shown)
                output.WriteLine($"{indent}{child.GetType().Name}{(name == null ? "" : " #" + name)}{(value == null ? "" : ": " + value)}");
            if (child is Label)
                continue;
            if (items != null)
            {
                var i = 0;
                foreach (var item in items)
                    output.WriteLine($"{indent}  [{i++}] {item}");
                continue;
            }
            Print(child, shown ? indent + "  " : indent);
        }
    }

    static IEnumerable<Element> Children(Element element) =>
        ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().Where(e => e is not Page || element is not Shell);

    static bool IsVisible(Element element) => element switch
    {
        VisualElement v => v.IsVisible,
        BaseShellItem s => s.IsVisible,
        _ => true,
    };

    static bool IsInput(Element element) =>
        element is Button or ImageButton or Entry or Editor or Picker or DatePicker or Switch || element.GetType().Name is "CheckBox" or "SearchBar";

    /// <summary>The value an element shows: its text (or placeholder), state, date, selection or image.</summary>
    static string Value(Element element)
    {
        var type = element.GetType();
        string Get(string property) => type.GetProperty(property, BindingFlags.Public | BindingFlags.Instance) is { CanRead: true } p && p.GetIndexParameters().Length == 0
            ? Format(p.GetValue(element)) : null;
        List<string> parts = [];
        var text = Get("Text");
        if (string.IsNullOrEmpty(text) && type.GetProperty("Header")?.GetValue(element) is string header)
            text = header;
        if (string.IsNullOrEmpty(text) && type.GetProperty("FormattedText")?.GetValue(element) is { } formatted)
            text = string.Concat(((IEnumerable)formatted.GetType().GetProperty("Spans")!.GetValue(formatted)!).Cast<object>().Select(s => s.GetType().GetProperty("Text")?.GetValue(s)));
        if (IsText(text))
            parts.Add(element is Entry { IsPassword: true } ? $"\"{new string('•', text.Length)}\"" : $"\"{text}\"");
        else if (Get("Placeholder") is { Length: > 0 } placeholder)
            parts.Add($"(empty; placeholder \"{placeholder}\")");
        else if (Get("Hint") is { Length: > 0 } hint)
            parts.Add($"(hint \"{hint}\")");
        foreach (var state in new[] { "IsToggled", "IsChecked", "IsExpanded" })
        {
            if (type.GetProperty(state)?.GetValue(element) is bool on)
                parts.Add($"{state}={(on ? "on" : "off")}");
        }
        if (type.GetProperty("Date")?.GetValue(element) is DateTime date)
            parts.Add(date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        if (type.GetProperty("Value")?.GetValue(element) is double number)
            parts.Add(number.ToString(CultureInfo.InvariantCulture));
        if (element is Picker picker)
            parts.Add($"selected: {(picker.SelectedIndex < 0 ? "none" : $"\"{picker.Items[picker.SelectedIndex]}\"")}");
        else if (type.GetProperty("SelectedItem")?.GetValue(element) is { } selected)
            parts.Add($"selected: {Display(element, selected)}");
        if (element is Image or ImageButton && Get("Source") is { Length: > 0 } source)
            parts.Add($"[{source}]");
        if (element is BaseShellItem shellItem && shellItem.Title is { Length: > 0 } title)
            parts.Add($"\"{title}\"");
        if (Colour(element) is { } colour)
            parts.Add(colour);
        if (element is WebView { Source: UrlWebViewSource { Url: { } url } })
            parts.Add($"[{url}]");
        else if (element is WebView { Source: HtmlWebViewSource { Html: { } html } })
            parts.Add($"HTML \"{System.Net.WebUtility.HtmlDecode(Regex.Match(html, "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups[1].Value)}\"");
        if (element is VisualElement { IsEnabled: false })
            parts.Add("(disabled)");
        return parts.Count == 0 ? null : string.Join(" ", parts);
    }

    /// <summary>The rows of a list or picker, one string each; null when the element holds no list.</summary>
    static List<string> Items(Element element)
    {
        if (element is Picker picker)
            return [.. picker.Items];
        if (element.GetType().GetProperty("ItemsSource")?.GetValue(element) is not IEnumerable source || source is string)
            return null;
        return [.. source.Cast<object>().Select(item => Display(element, item))];
    }

    /// <summary>How a list shows <paramref name="item"/>: the texts of its realized row, else its display member, else ToString.</summary>
    static string Display(Element list, object item)
    {
        var row = RowOf(list, item);
        if (row != null)
        {
            var texts = Texts(row).Where(t => !string.IsNullOrWhiteSpace(t)).Select(t => t.Length > 1 && t[0] == '"' && t[^1] == '"' ? t[1..^1] : t).ToList();
            if (texts.Count > 0)
                return string.Join(" | ", texts);
        }
        foreach (var member in new[] { "DisplayMemberPath", "TextMemberPath" })
        {
            if (list.GetType().GetProperty(member)?.GetValue(list) is string path && path.Length > 0 && item?.GetType().GetProperty(path) is { } property)
                return Format(property.GetValue(item));
        }
        return Format(item);
    }

    static IEnumerable<Element> Rows(Element list) => Descendants(list).Where(e => e.BindingContext != null && e.Parent?.BindingContext != e.BindingContext);

    static Element RowOf(Element list, object item) => Rows(list).FirstOrDefault(r => ReferenceEquals(r.BindingContext, item));

    static object ItemAt(Element list, int index) => ((IEnumerable)list.GetType().GetProperty("ItemsSource")!.GetValue(list)!).Cast<object>().ElementAt(index);

    /// <summary>The index of the row that <paramref name="wanted"/> names: its shown text, else its index, else a part of its text; -1 for none.</summary>
    static int RowIndex(List<string> items, string wanted)
    {
        var index = items.FindIndex(i => string.Equals(i, wanted, StringComparison.OrdinalIgnoreCase));
        if (index < 0 && int.TryParse(wanted, out var number))
            index = number < items.Count ? number : -1;
        else if (index < 0)
            index = items.FindIndex(i => i.Contains(wanted, StringComparison.OrdinalIgnoreCase));
        return index;
    }

    /// <summary>The shown row of the first list on the screen that holds a row <paramref name="wanted"/> names, as <c>pick</c> chooses it.</summary>
    Element Row(string wanted)
    {
        foreach (var list in VisibleDescendants(Screen() ?? throw new HostException("nothing is shown")).Where(e => e is not Picker))
        {
            var index = Items(list) is { } items ? RowIndex(items, wanted) : -1;
            if (index >= 0 && RowOf(list, ItemAt(list, index)) is { } row)
                return row;
        }
        throw new HostException($"no list on the screen holds a row \"{wanted}\"");
    }

    static IEnumerable<string> Texts(Element element)
    {
        if (!IsVisible(element))
            yield break;
        if (Value(element) is { } value && element is not Layout)
            yield return value;
        foreach (var child in Children(element))
        {
            foreach (var text in Texts(child))
                yield return text;
        }
    }

    static IEnumerable<Element> Descendants(Element element)
    {
        foreach (var child in Children(element))
        {
            yield return child;
            foreach (var below in Descendants(child))
                yield return below;
        }
    }

    void Menu()
    {
        if (Application.MainPage is not Shell shell)
            throw new HostException("the main page is no Shell");
        foreach (var item in shell.Items.Where(i => i.IsVisible))
        {
            var mark = ReferenceEquals(item, shell.CurrentItem) ? "*" : " ";
            var route = item.CurrentItem?.CurrentItem?.Route;
            output.WriteLine($"{mark} {item.Title ?? item.CurrentItem?.Title}{(route == null ? "" : $"  (go {route})")}");
        }
    }

    // ---------------------------------------------------------------- the finger

    void Go(string route)
    {
        if (route.Length == 0)
            throw new HostException("go ROUTE");
        if (Application.MainPage is not Shell shell)
            throw new HostException("the main page is no Shell");
        var target = route;
        if (!route.StartsWith('/') && !route.StartsWith('.'))
        {
            var item = shell.Items.FirstOrDefault(i => i.IsVisible && (Matches(i.Title, route) || i.CurrentItem?.CurrentItem?.Route == route));
            if (item?.CurrentItem?.CurrentItem?.Route is { } itemRoute)
                target = "//" + itemRoute;
        }
        shell.GoToAsync(target);
    }

    void Tap(string what)
    {
        if (SplitPoints(what).Points.Length > 0)
        {
            Touch(what, TimeSpan.Zero);
            return;
        }
        var (name, row) = Split(what);
        var target = Find(name, e => e is MenuItem || HasMethod(e, "SendClicked") || TapRecognizers(e).Any(), row.Length == 0 ? null : Row(row));
        if (target is MenuItem menuItem)
            menuItem.SendClicked();
        else if (HasMethod(target, "SendClicked"))
            Call(target, "SendClicked");
        else if (TapRecognizers(target).Any())
            SendTapped(target);
        else
            throw new HostException($"{target.GetType().Name} cannot be tapped");
    }

    /// <summary>Touches the element named in "NAME X,Y ..." (or its nearest ancestor that listens to touches): pressed at the
    /// first point, held for <paramref name="hold"/> while the app runs, moved through the middle points, released at the last.</summary>
    void Touch(string rest, TimeSpan hold)
    {
        var (name, points) = SplitPoints(rest);
        if (points.Length == 0)
            throw new HostException("NAME X,Y ... (points in the element's coordinates)");
        var listener = (ITouchListener)Find(name, e => e is ITouchListener);
        // Every touch here uses pointer id 0, so only one finger is ever down.
        listener.OnTouch(new(0, PointerActions.Pressed, points[0]));
        var release = DateTime.UtcNow + hold;
        while (DateTime.UtcNow < release) // the finger stays down for the whole hold, whether the app is busy or idle
            context.Pump(Idle, release - DateTime.UtcNow);
        foreach (var point in points.Skip(1).SkipLast(1))
            listener.OnTouch(new(0, PointerActions.Moved, point));
        listener.OnTouch(new(0, PointerActions.Released, points[^1]));
    }

    void Slide(string rest)
    {
        var (name, text) = Split(rest);
        if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
            throw new HostException("slide NAME VALUE");
        ((SfSlider)Find(name, e => e is SfSlider)).Drag(value);
    }

    void TypeText(string rest)
    {
        var (name, text) = Split(rest);
        // The text is typed only into elements with a writable Text property, and labels and
        // buttons are skipped even if their Text can be written.
        var target = Find(name, e => e.GetType().GetProperty("Text") is { CanWrite: true } && e is not Label and not Button);
        var visual = target as VisualElement;
        visual?.Focus();
        // The whole text replaces the field's content in one assignment. So TextChanged fires once
        // with the full new value, not once per keystroke as when typing on a phone. Any text
        // already in the field is replaced, not added to.
        target.GetType().GetProperty("Text")!.SetValue(target, text);
        if (HasMethod(target, "SendCompleted"))
            Call(target, "SendCompleted");
        visual?.Unfocus();
    }

    void Pick(string rest)
    {
        var (name, wanted) = Split(rest);
        var target = Find(name, e => e is Picker || e.GetType().GetProperty("ItemsSource") != null);
        var items = Items(target) ?? throw new HostException($"{target.GetType().Name} holds no list");
        var index = RowIndex(items, wanted);
        if (index < 0)
            throw new HostException($"\"{wanted}\" is none of: {string.Join(" | ", items)}");
        if (target is Picker picker)
        {
            // Setting SelectedIndex directly picks the item without opening the picker's list. If
            // the index equals the current one, no SelectedIndexChanged is raised.
            picker.SelectedIndex = index;
            return;
        }
        var item = ItemAt(target, index);
        var rowTap = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == "NotifyRowTapped" && m.GetParameters() is [{ ParameterType.Name: "Int32" }, ..]);
        var row = RowOf(target, item);
        var rowTapper = row == null ? null : new[] { row }.Concat(Ancestors(row).TakeWhile(e => !ReferenceEquals(e, target))).FirstOrDefault(e => TapRecognizers(e).Any());
        if (rowTap != null)
            rowTap.Invoke(target, [.. rowTap.GetParameters().Select((p, i) => i == 0 ? index : p.HasDefaultValue ? p.DefaultValue : null)]);
        else if (rowTapper != null)
            SendTapped(rowTapper);
        else if (target.GetType().GetProperty("SelectedItem") is { CanWrite: true } selected)
            selected.SetValue(target, item);
        else
            throw new HostException($"{target.GetType().Name} has no way to pick an item");
    }

    void Check(string rest)
    {
        var (name, state) = Split(rest);
        var on = state.ToLowerInvariant() switch
        {
            "on" or "true" or "yes" or "1" => true,
            "off" or "false" or "no" or "0" => false,
            _ => throw new HostException("check NAME on|off"),
        };
        var target = Find(name, e => e.GetType().GetProperty("IsToggled") != null || e.GetType().GetProperty("IsChecked") is { CanWrite: true });
        var property = target.GetType().GetProperty("IsToggled") ?? target.GetType().GetProperty("IsChecked")!;
        // The property is set to the asked state instead of being flipped like a tap. Asking for
        // the state the control already has raises no Toggled or CheckedChanged event, whereas a
        // tap on a phone always changes it.
        property.SetValue(target, on);
    }

    void Date(string rest)
    {
        var (name, text) = Split(rest);
        if (!DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
            throw new HostException("date NAME YYYY-MM-DD");
        ((DatePicker)Find(name, e => e is DatePicker)).Date = date;
    }

    void Answer(string text)
    {
        if (PageAlert.Current == null && Screen() is not Page)
        {
            Tap($"\"{text}\"");
            return;
        }
        var alert = PageAlert.Current ?? throw new HostException("no alert is open");
        var choice = alert.Choices.FirstOrDefault(c => string.Equals(c, text, StringComparison.OrdinalIgnoreCase)) ?? text;
        alert.Answer(choice);
    }

    void Back()
    {
        if (PageAlert.Current is { } alert)
        {
            alert.Answer(alert.Cancel);
            return;
        }
        if (Syncfusion.Maui.Popup.SfPopup.OpenPopups.LastOrDefault() is { } popup)
        {
            popup.IsOpen = false;
            return;
        }
        if (Mopups.Services.MopupService.Instance.PopupStack.LastOrDefault() is { } popupPage)
        {
            // A popup page may handle back itself. Only when its SendBackButtonPressed returns
            // false is the top page popped.
            if (!popupPage.SendBackButtonPressed())
                Mopups.Services.MopupService.Instance.PopAsync();
            return;
        }
        if (CurrentPage() is { } page && Shell.GetBackButtonBehavior(page) is { Command: { } command } behavior)
        {
            if (behavior.IsEnabled && command.CanExecute(behavior.CommandParameter))
                command.Execute(behavior.CommandParameter);
            return;
        }
        if (Application.MainPage?.SendBackButtonPressed() != true)
            output.WriteLine("(nothing to go back to: the phone would leave the app)");
    }

    /// <summary>The visible element of the screen named <paramref name="name"/> (x:Name), else the one whose text,
    /// placeholder, title or image is <paramref name="name"/>, else the first after an element showing <paramref name="name"/>
    /// with no other text between (a field after its label), else the one showing it in part, else the first of that type; among those
    /// <paramref name="fits"/> (or their ancestors); only inside <paramref name="within"/> (a list's row) when it is given.</summary>
    Element Find(string name, Func<Element, bool> fits, Element within = null)
    {
        if (string.IsNullOrEmpty(name))
            throw new HostException("name what to act on");
        var screen = within ?? Screen() ?? throw new HostException("nothing is shown");
        List<Element> all = [.. VisibleDescendants(screen)];
        if (screen is Page page && PageAlert.Current == null)
            all.AddRange(page.ToolbarItems);
        var byName = all.Where(e => NameOf(e) == name || e.AutomationId == name).ToList();
        var match = byName.FirstOrDefault(fits) ?? byName.Select(e => Ancestors(e).FirstOrDefault(fits)).FirstOrDefault(e => e != null);
        Element Showing(Func<string, bool> shows)
        {
            var showing = all.Where(e => OwnTexts(e).Any(shows)).ToList();
            return showing.FirstOrDefault(fits) ?? showing.Select(e => Ancestors(e).FirstOrDefault(fits)).FirstOrDefault(e => e != null);
        }
        if (byName.Count == 0)
        {
            match = Showing(t => Matches(t, name))
                ?? all.Select((label, index) => OwnTexts(label).Any(t => Matches(t, name)) ? all.Skip(index + 1).FirstOrDefault(e => fits(e) || OwnTexts(e).Any()) : null)
                    .FirstOrDefault(e => e != null && fits(e))
                ?? Showing(t => t.Contains(name, StringComparison.OrdinalIgnoreCase))
                ?? all.FirstOrDefault(e => e.GetType().Name == name && fits(e));
        }
        return match ?? throw new HostException(byName.Count > 0
            ? $"{name} is a {byName[0].GetType().Name}, which this command does not act on"
            : $"nothing named or showing \"{name}\" on the screen");
    }

    static IEnumerable<Element> VisibleDescendants(Element element)
    {
        foreach (var child in Children(element).Where(IsVisible))
        {
            yield return child;
            foreach (var below in VisibleDescendants(child))
                yield return below;
        }
    }

    static IEnumerable<string> OwnTexts(Element element)
    {
        foreach (var property in new[] { "Text", "Placeholder", "Title", "Hint", "Source", "IconImageSource", "Header" })
        {
            if (element.GetType().GetProperty(property)?.GetValue(element) is { } value && value is string or ImageSource && Format(value) is { Length: > 0 } text)
                yield return text;
        }
        if (Colour(element) is { } colour)
            yield return colour;
    }

    static IEnumerable<Element> Ancestors(Element element)
    {
        for (var e = element.Parent; e != null; e = e.Parent)
            yield return e;
    }

    /// <summary>The tap gesture recognizers of a view or span.</summary>
    static IEnumerable<object> TapRecognizers(Element element) =>
        ((element.GetType().GetProperty("GestureRecognizers")?.GetValue(element) as IEnumerable)?.Cast<object>() ?? [])
            .Where(g => g.GetType().Name == "TapGestureRecognizer");

    /// <summary>Taps <paramref name="element"/>: each of its tap gesture recognizers fires, as on a phone.</summary>
    static void SendTapped(Element element)
    {
        foreach (var recognizer in TapRecognizers(element).ToList())
        {
            var method = recognizer.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == "SendTapped")
                ?? throw new HostException("the tap gesture cannot be sent");
            var parameters = method.GetParameters();
            // Each tap gesture recognizer of the element fires once, whatever its
            // NumberOfTapsRequired or Buttons are. On a phone, a recognizer waiting for a double
            // tap would not fire on a single tap.
            method.Invoke(recognizer, [.. parameters.Select((p, i) => i == 0 && p.ParameterType.IsInstanceOfType(element) ? element : p.HasDefaultValue ? p.DefaultValue : null)]);
        }
    }

    /// <summary>The colour an unnamed tappable view without text (or with an icon glyph only) or image shows, e.g. "#FF0000"
    /// for a palette's colour cell; else null.</summary>
    static string Colour(Element element) =>
        NameOf(element) == null && (TapRecognizers(element).Any() || HasMethod(element, "SendClicked")) && element is VisualElement { BackgroundColor: { } colour } and not ImageButton
            && !IsText(element.GetType().GetProperty("Text")?.GetValue(element) as string) ? colour.ToArgbHex() : null;

    /// <summary>Whether <paramref name="text"/> is readable text, not empty or icon glyphs (private use characters) only.</summary>
    static bool IsText(string text) => !string.IsNullOrEmpty(text) && !text.All(c => char.GetUnicodeCategory(c) == UnicodeCategory.PrivateUse);

    static bool HasMethod(Element element, string name) =>
        element.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes) != null;

    static void Call(Element element, string name) =>
        element.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes)!.Invoke(element, null);

    static string NameOf(Element element) => NameScope.NameOf(element) ?? element.StyleId ?? element.AutomationId;

    static string Named(Element element, string text)
    {
        var name = NameOf(element);
        return name == null ? text ?? "?" : $"[{name}] {text}";
    }

    static string IconName(ImageSource source) => source?.ToString();

    static string Format(object value) => value switch
    {
        null => null,
        string s => s.Replace("\r", "").Replace("\n", "\\n"),
        DateTime d => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
        IFormattable f => f.ToString(null, CultureInfo.CurrentCulture),
        _ => value.ToString(),
    };

    static bool Matches(string text, string wanted) => string.Equals(text?.Trim(), wanted.Trim(), StringComparison.OrdinalIgnoreCase);

    static string Unquote(string text) => text.Length >= 2 && text[0] == '"' && text[^1] == '"' ? text[1..^1] : text;

    /// <summary>Splits "NAME REST" (NAME may be "quoted").</summary>
    static (string Name, string Value) Split(string text)
    {
        if (text.StartsWith('"') && text.IndexOf('"', 1) is var end and > 0)
            return (text[1..end], Unquote(text[(end + 1)..].Trim()));
        var space = text.IndexOf(' ');
        return space < 0 ? (text, "") : (text[..space], Unquote(text[(space + 1)..].Trim()));
    }

    /// <summary>Splits "NAME X,Y X,Y ..." into NAME (may be "quoted") and its trailing points (none when it ends in none).</summary>
    static (string Name, Point[] Points) SplitPoints(string text)
    {
        var match = Regex.Match(text, @"^(.*?)((?:\s+-?\d+(?:\.\d+)?,-?\d+(?:\.\d+)?)*)$");
        return (Unquote(match.Groups[1].Value.Trim()), [.. match.Groups[2].Value.Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Select(p => p.Split(',')).Select(xy => new Point(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture)))]);
    }

    static string Describe(Exception ex)
    {
        while (ex is TargetInvocationException { InnerException: { } inner })
            ex = inner;
        return ex is HostException ? ex.Message
            : $"{ex.GetType().Name}: {ex.Message}{(ex.TargetSite is { DeclaringType: { } type } site ? $" (in {type.Name}.{site.Name})" : "")}";
    }

    sealed class HostException(string message) : Exception(message);
}
