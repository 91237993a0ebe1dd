// Stand-in for .NET MAUI Shell: Microsoft.Maui.Controls.Shell, BaseShellItem, ShellGroupItem, ShellItem, FlyoutItem, TabBar,
// ShellSection, ShellContent, Routing, ShellNavigationState, BackButtonBehavior and IQueryAttributable: flyout items,
// one page stack, GoToAsync with routes and query parameters.
using System.Collections;
using System.Collections.ObjectModel;
using System.Net;
using System.Reflection;
using System.Windows.Input;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls;

/// <summary>A page or view model that takes navigation query parameters.</summary>
public interface IQueryAttributable
{
    /// <summary>Receives the parameters (values from the URI are not URL-decoded).</summary>
    void ApplyQueryAttributes(IDictionary<string, object> query);
}

/// <summary>What the navigation bar's back button does on a page.</summary>
public class BackButtonBehavior : BindableObject
{
    /// <summary>Backs <see cref="Command"/>.</summary>
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(BackButtonBehavior), null);
    /// <summary>Backs <see cref="CommandParameter"/>.</summary>
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(BackButtonBehavior), null);
    /// <summary>Backs <see cref="IsEnabled"/>.</summary>
    public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(BackButtonBehavior), true);
    /// <summary>Backs <see cref="IsVisible"/>.</summary>
    public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(BackButtonBehavior), true);

    /// <summary>The command run instead of going back.</summary>
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    /// <summary>The parameter of <see cref="Command"/>.</summary>
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    /// <summary>Whether the button works.</summary>
    public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
    /// <summary>Whether the button is shown.</summary>
    public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
}

/// <summary>The routes that GoToAsync can push, and the route of shell elements.</summary>
public static class Routing
{
    static readonly Dictionary<string, Type> routes = [];
    static int generated;

    /// <summary>The route of a shell element.</summary>
    public static readonly BindableProperty RouteProperty = BindableProperty.CreateAttached("Route", typeof(string), typeof(Routing), null,
        defaultValueCreator: b => $"D_FAULT_{b.GetType().Name}{Interlocked.Increment(ref generated)}");

    /// <summary>Registers a page type under <paramref name="route"/>; a route can name only one type.</summary>
    public static void RegisterRoute(string route, Type type)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(route);
        ArgumentNullException.ThrowIfNull(type);
        route = route.Trim('/');
        if (routes.TryGetValue(route, out var existing) && existing != type)
            throw new ArgumentException($"Duplicated Route: \"{route}\"");
        routes[route] = type;
    }

    /// <summary>The route of <paramref name="obj"/>.</summary>
    public static string GetRoute(BindableObject obj) => (string)obj.GetValue(RouteProperty);

    /// <summary>Sets the route of <paramref name="obj"/>.</summary>
    public static void SetRoute(BindableObject obj, string value) => obj.SetValue(RouteProperty, value);

    /// <summary>The registered routes.</summary>
    internal static IReadOnlyDictionary<string, Type> Routes => routes;

    /// <summary>Whether <paramref name="route"/> was made up by the stand-in (the element has no route of its own).</summary>
    internal static bool IsImplicit(string route) => route.StartsWith("D_FAULT_", StringComparison.Ordinal);
}

/// <summary>A navigation target: "//Route", "Route", "..", "Route?key=value".</summary>
public class ShellNavigationState
{
    /// <summary>Creates an empty state.</summary>
    public ShellNavigationState()
    {
    }

    /// <summary>Creates a state for <paramref name="location"/>.</summary>
    public ShellNavigationState(string location) => Location = new(location, UriKind.RelativeOrAbsolute);

    /// <summary>Creates a state for <paramref name="location"/>.</summary>
    public ShellNavigationState(Uri location) => Location = location;

    /// <summary>The location.</summary>
    public Uri Location { get; set; }

    /// <summary>A state from a string.</summary>
    public static implicit operator ShellNavigationState(string value) => new(value);

    /// <summary>A state from a URI.</summary>
    public static implicit operator ShellNavigationState(Uri uri) => new(uri);

    /// <inheritdoc/>
    public override string ToString() => Location?.OriginalString;
}

/// <summary>The base of shell elements: title, icon, route, visibility.</summary>
public class BaseShellItem : NavigableElement
{
    /// <summary>Backs <see cref="Title"/>.</summary>
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(BaseShellItem), null);
    /// <summary>Backs <see cref="Icon"/>.</summary>
    public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(BaseShellItem), null);
    /// <summary>Backs <see cref="IsVisible"/>.</summary>
    public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(BaseShellItem), true);
    /// <summary>Backs <see cref="IsEnabled"/>.</summary>
    public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(BaseShellItem), true);

    /// <summary>The title.</summary>
    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    /// <summary>The icon.</summary>
    public ImageSource Icon { get => (ImageSource)GetValue(IconProperty); set => SetValue(IconProperty, value); }
    /// <summary>Whether the element is shown in the flyout.</summary>
    public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
    /// <summary>Whether the element can be chosen.</summary>
    public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }

    /// <summary>The route.</summary>
    public string Route { get => Routing.GetRoute(this); set => Routing.SetRoute(this, value); }
}

/// <summary>A shell element with children.</summary>
public class ShellGroupItem : BaseShellItem
{
}

/// <summary>A list of shell elements that takes the implicit conversions MAUI's XAML uses
/// (a ShellContent added where a ShellSection or ShellItem is expected is wrapped).</summary>
public sealed class ShellElementCollection<T> : ObservableCollection<T>, IList where T : Element
{
    readonly Func<object, T> wrap;

    internal ShellElementCollection(Element owner, Func<object, T> wrap)
    {
        this.wrap = wrap;
        CollectionChanged += (s, e) =>
        {
            foreach (var item in e.OldItems?.OfType<Element>() ?? [])
                owner.RemoveLogicalChild(item);
            foreach (var item in e.NewItems?.OfType<Element>() ?? [])
                owner.AddLogicalChild(item);
        };
    }

    int IList.Add(object value)
    {
        Add(value as T ?? wrap(value) ?? throw new ArgumentException($"{value?.GetType().Name} cannot be added to {typeof(T).Name} items."));
        return Count - 1;
    }
}

/// <summary>A flyout entry or tab bar: a group of sections.</summary>
[ContentProperty(nameof(Items))]
public class ShellItem : ShellGroupItem
{
    ShellSection currentItem;

    /// <summary>Creates an item.</summary>
    public ShellItem() => Items = new ShellElementCollection<ShellSection>(this, ShellSection.Wrap);

    /// <summary>The sections.</summary>
    public IList<ShellSection> Items { get; }

    /// <summary>The section shown.</summary>
    public ShellSection CurrentItem
    {
        get => currentItem ?? Items.FirstOrDefault(s => s.IsVisible);
        set => currentItem = value;
    }

    /// <summary>An item holding one section.</summary>
    public static implicit operator ShellItem(ShellSection shellSection)
    {
        ShellItem item = new();
        item.Items.Add(shellSection);
        item.Route = shellSection.Route;
        return item;
    }

    /// <summary>An item holding one content.</summary>
    public static implicit operator ShellItem(ShellContent shellContent) => (ShellSection)shellContent;

    /// <summary>An item showing one page.</summary>
    public static implicit operator ShellItem(TemplatedPage page) => (ShellSection)(ShellContent)page;

    internal static ShellItem Wrap(object value) => value switch
    {
        ShellSection s => s,
        ShellContent c => c,
        TemplatedPage p => p,
        _ => null,
    };
}

/// <summary>A shell item shown in the flyout.</summary>
public class FlyoutItem : ShellItem
{
}

/// <summary>A shell item shown as a tab bar.</summary>
public class TabBar : ShellItem
{
}

/// <summary>A group of contents (tabs at the top).</summary>
[ContentProperty(nameof(Items))]
public class ShellSection : ShellGroupItem
{
    ShellContent currentItem;

    /// <summary>Creates a section.</summary>
    public ShellSection() => Items = new ShellElementCollection<ShellContent>(this, v => v is TemplatedPage p ? p : null);

    /// <summary>The contents.</summary>
    public IList<ShellContent> Items { get; }

    /// <summary>The content shown.</summary>
    public ShellContent CurrentItem
    {
        get => currentItem ?? Items.FirstOrDefault(c => c.IsVisible);
        set => currentItem = value;
    }

    /// <summary>A section holding one content.</summary>
    public static implicit operator ShellSection(ShellContent shellContent)
    {
        ShellSection section = new();
        section.Items.Add(shellContent);
        section.Route = shellContent.Route;
        section.SetBinding(TitleProperty, new Binding(nameof(Title), BindingMode.OneWay, source: shellContent));
        section.SetBinding(IconProperty, new Binding(nameof(Icon), BindingMode.OneWay, source: shellContent));
        return section;
    }

    /// <summary>A section showing one page.</summary>
    public static implicit operator ShellSection(TemplatedPage page) => (ShellContent)page;

    internal static ShellSection Wrap(object value) => value switch
    {
        ShellContent c => c,
        TemplatedPage p => p,
        _ => null,
    };
}

/// <summary>A page of the shell: given directly or made from <see cref="ContentTemplate"/> when first shown.</summary>
[ContentProperty(nameof(Content))]
public class ShellContent : BaseShellItem
{
    /// <summary>Backs <see cref="Content"/>.</summary>
    public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(object), typeof(ShellContent), null,
        propertyChanged: (b, o, n) =>
        {
            var self = (ShellContent)b;
            self.RemoveLogicalChild(o as Element);
            self.AddLogicalChild(n as Element);
        });

    /// <summary>Backs <see cref="ContentTemplate"/>.</summary>
    public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(ShellContent), null);

    /// <summary>The page, once made.</summary>
    public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

    /// <summary>The template that makes the page.</summary>
    public DataTemplate ContentTemplate { get => (DataTemplate)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }

    /// <summary>A content showing <paramref name="page"/>.</summary>
    public static implicit operator ShellContent(TemplatedPage page)
    {
        ShellContent content = new() { Content = page, Title = page.Title };
        if (Routing.GetRoute(page) is { } route && !Routing.IsImplicit(route))
            content.Route = route;
        return content;
    }

    /// <summary>The page: <see cref="Content"/>, else one made from <see cref="ContentTemplate"/> and kept.</summary>
    internal Page GetOrCreateContent()
    {
        if (Content is Page page)
            return page;
        if (ContentTemplate?.CreateContent() is Page made)
        {
            Content = made;
            return made;
        }
        return null;
    }
}

/// <summary>A page with a control template (the base of ContentPage in MAUI).</summary>
public class TemplatedPage : Page
{
}

/// <summary>The app's frame: flyout items, one page stack per shell, and URI navigation.</summary>
[ContentProperty(nameof(Items))]
public class Shell : Page
{
    /// <summary>Backs the attached NavBarIsVisible.</summary>
    public static readonly BindableProperty NavBarIsVisibleProperty = BindableProperty.CreateAttached("NavBarIsVisible", typeof(bool), typeof(Shell), true);
    /// <summary>Backs the attached TitleView.</summary>
    public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(Shell), null,
        propertyChanged: (b, o, n) =>
        {
            if (b is Element owner)
            {
                owner.RemoveLogicalChild(o as Element);
                owner.AddLogicalChild(n as Element);
            }
        });
    /// <summary>Backs the attached BackButtonBehavior.</summary>
    public static readonly BindableProperty BackButtonBehaviorProperty = BindableProperty.CreateAttached("BackButtonBehavior", typeof(BackButtonBehavior), typeof(Shell), null,
        propertyChanged: (b, o, n) =>
        {
            if (n is BindableObject behavior)
                SetInheritedBindingContext(behavior, b.BindingContext);
        });
    /// <summary>Backs the attached BackgroundColor.</summary>
    public static readonly new BindableProperty BackgroundColorProperty = BindableProperty.CreateAttached("BackgroundColor", typeof(Color), typeof(Shell), null);
    /// <summary>Backs the attached ForegroundColor.</summary>
    public static readonly BindableProperty ForegroundColorProperty = BindableProperty.CreateAttached("ForegroundColor", typeof(Color), typeof(Shell), null);
    /// <summary>Backs the attached TitleColor.</summary>
    public static readonly BindableProperty TitleColorProperty = BindableProperty.CreateAttached("TitleColor", typeof(Color), typeof(Shell), null);
    /// <summary>Backs the attached DisabledColor.</summary>
    public static readonly BindableProperty DisabledColorProperty = BindableProperty.CreateAttached("DisabledColor", typeof(Color), typeof(Shell), null);
    /// <summary>Backs the attached UnselectedColor.</summary>
    public static readonly BindableProperty UnselectedColorProperty = BindableProperty.CreateAttached("UnselectedColor", typeof(Color), typeof(Shell), null);
    /// <summary>Backs the attached TabBarBackgroundColor.</summary>
    public static readonly BindableProperty TabBarBackgroundColorProperty = BindableProperty.CreateAttached("TabBarBackgroundColor", typeof(Color), typeof(Shell), null);
    /// <summary>Backs the attached TabBarForegroundColor.</summary>
    public static readonly BindableProperty TabBarForegroundColorProperty = BindableProperty.CreateAttached("TabBarForegroundColor", typeof(Color), typeof(Shell), null);
    /// <summary>Backs the attached TabBarUnselectedColor.</summary>
    public static readonly BindableProperty TabBarUnselectedColorProperty = BindableProperty.CreateAttached("TabBarUnselectedColor", typeof(Color), typeof(Shell), null);
    /// <summary>Backs the attached TabBarTitleColor.</summary>
    public static readonly BindableProperty TabBarTitleColorProperty = BindableProperty.CreateAttached("TabBarTitleColor", typeof(Color), typeof(Shell), null);
    /// <summary>Backs <see cref="FlyoutFooterTemplate"/>.</summary>
    public static readonly BindableProperty FlyoutFooterTemplateProperty = BindableProperty.Create(nameof(FlyoutFooterTemplate), typeof(DataTemplate), typeof(Shell), null);

    readonly PageStack stack;
    ShellItem currentItem;
    ShellContent currentContent;

    /// <summary>Creates the shell.</summary>
    public Shell()
    {
        Items = new ShellElementCollection<ShellItem>(this, ShellItem.Wrap);
        stack = new(this) { IsActive = false };
        stack.Changed += (s, e) => OnPropertyChanged(nameof(CurrentPage));
        SetValue(NavigationProperty, stack);
    }

    /// <summary>The shell shown by the application, or null.</summary>
    public static Shell Current => Application.Current?.MainPage as Shell;

    /// <summary>The flyout items and tab bars.</summary>
    public IList<ShellItem> Items { get; }

    /// <summary>The item shown.</summary>
    public ShellItem CurrentItem
    {
        get => currentItem ?? Items.FirstOrDefault(i => i.IsVisible);
        set => ShowContent(value?.CurrentItem?.CurrentItem);
    }

    /// <summary>The page shown: the top of the stack (made from the current item on first use).</summary>
    public Page CurrentPage
    {
        get
        {
            EnsurePage();
            return stack.Top;
        }
    }

    /// <summary>Where the shell is: "//route/route...".</summary>
    public ShellNavigationState CurrentState => new("//" + string.Join("/", StateRoutes()));

    /// <summary>The template of the flyout footer.</summary>
    public DataTemplate FlyoutFooterTemplate { get => (DataTemplate)GetValue(FlyoutFooterTemplateProperty); set => SetValue(FlyoutFooterTemplateProperty, value); }

    /// <summary>Navigates to <paramref name="state"/>.</summary>
    public Task GoToAsync(ShellNavigationState state) => GoToAsync(state, true, null);

    /// <summary>Navigates to <paramref name="state"/>.</summary>
    public Task GoToAsync(ShellNavigationState state, bool animate) => GoToAsync(state, animate, null);

    /// <summary>Navigates to <paramref name="state"/> handing <paramref name="parameters"/> to the page shown.</summary>
    public Task GoToAsync(ShellNavigationState state, IDictionary<string, object> parameters) => GoToAsync(state, true, parameters);

    /// <summary>Navigates: "//route" shows a flyout item (its stack reset), "route" pushes a registered route (or shows the
    /// shell element of that route), ".." pops; "?key=value" parameters and <paramref name="parameters"/> go to the page shown
    /// (IQueryAttributable, [QueryProperty]).</summary>
    public Task GoToAsync(ShellNavigationState state, bool animate, IDictionary<string, object> parameters)
    {
        ArgumentNullException.ThrowIfNull(state?.Location);
        var text = state.Location.OriginalString;
        Dictionary<string, object> query = [];
        var mark = text.IndexOf('?');
        if (mark >= 0)
        {
            foreach (var pair in text[(mark + 1)..].Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var eq = pair.IndexOf('=');
                query[eq < 0 ? pair : pair[..eq]] = eq < 0 ? "" : pair[(eq + 1)..];
            }
            text = text[..mark];
        }
        foreach (var (key, value) in parameters ?? new Dictionary<string, object>())
            query[key] = value;
        var absolute = text.StartsWith("//", StringComparison.Ordinal);
        var segments = text.Split('/', StringSplitOptions.RemoveEmptyEntries);
        var i = 0;
        if (absolute)
        {
            if (segments.Length == 0)
                throw new ArgumentException($"unable to figure out route for: {text}", nameof(state));
            var content = FindContent(segments[0]) ?? throw new ArgumentException($"unable to figure out route for: {text}", nameof(state));
            ShowContent(content);
            i = 1;
        }
        EnsurePage();
        for (; i < segments.Length; i++)
        {
            var segment = segments[i];
            if (segment == "..")
            {
                stack.PopAsync();
            }
            else if (Routing.Routes.TryGetValue(segment, out var type))
            {
                var page = (Page)Activator.CreateInstance(type);
                Routing.SetRoute(page, segment);
                stack.PushAsync(page);
            }
            else if (!absolute && i == 0 && FindContent(segment) is { } content)
            {
                ShowContent(content);
            }
            else
                throw new ArgumentException($"Global routes currently cannot be the only page on the stack, so absolute routing to global routes is not supported. For now, just navigate to: {segment}", nameof(state));
        }
        if (query.Count > 0 && stack.Top is { } top)
            ApplyQueryAttributes(top, query);
        return Task.CompletedTask;
    }

    /// <summary>Sets the view shown as the title of <paramref name="obj"/>.</summary>
    public static void SetTitleView(BindableObject obj, View value) => obj.SetValue(TitleViewProperty, value);
    /// <summary>The back button behavior of <paramref name="obj"/>.</summary>
    public static BackButtonBehavior GetBackButtonBehavior(BindableObject obj) => (BackButtonBehavior)obj.GetValue(BackButtonBehaviorProperty);
    /// <summary>Sets the back button behavior of <paramref name="obj"/>.</summary>
    public static void SetBackButtonBehavior(BindableObject obj, BackButtonBehavior behavior) => obj.SetValue(BackButtonBehaviorProperty, behavior);

    /// <summary>Shows the current page when the shell is shown.</summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
        stack.IsActive = true;
        EnsurePage();
        stack.Top?.SendAppearing();
    }

    /// <summary>Leaves the current page when the shell is left.</summary>
    protected override void OnDisappearing()
    {
        stack.IsActive = false;
        stack.Top?.SendDisappearing();
        base.OnDisappearing();
    }

    /// <summary>The back button: the shown page may handle it; else the stack is popped.</summary>
    protected override bool OnBackButtonPressed()
    {
        if (stack.Top is { } page && page.SendBackButtonPressed())
            return true;
        if (stack.NavigationStack.Count > 1)
        {
            stack.PopAsync();
            return true;
        }
        return false;
    }

    /// <inheritdoc/>
    protected override void OnChildAdded(Element child)
    {
        base.OnChildAdded(child);
        if (child is ShellItem)
            OnPropertyChanged(nameof(CurrentItem));
    }

    void EnsurePage()
    {
        if (stack.NavigationStack.Count == 0 && CurrentItem?.CurrentItem?.CurrentItem is { } content)
            ShowContent(content);
    }

    void ShowContent(ShellContent content)
    {
        if (content == null)
            return;
        var page = content.GetOrCreateContent();
        var section = content.Parent as ShellSection;
        var item = section?.Parent as ShellItem;
        currentContent = content;
        currentItem = item;
        if (section != null)
            section.CurrentItem = content;
        if (item != null)
            item.CurrentItem = section;
        stack.Reset(page);
        OnPropertyChanged(nameof(CurrentItem));
    }

    ShellContent FindContent(string route)
    {
        foreach (var item in Items)
        {
            foreach (var section in item.Items)
            {
                foreach (var content in section.Items)
                {
                    if (item.Route == route || section.Route == route || content.Route == route)
                        return content;
                }
            }
        }
        return null;
    }

    IEnumerable<string> StateRoutes()
    {
        if (currentContent == null)
            yield break;
        yield return currentContent.Route;
        foreach (var page in stack.NavigationStack.Skip(1))
            yield return Routing.GetRoute(page);
    }

    static void ApplyQueryAttributes(object content, IDictionary<string, object> query)
    {
        if (content is IQueryAttributable attributable)
            attributable.ApplyQueryAttributes(query);
        if (content is BindableObject { BindingContext: { } context } && !ReferenceEquals(context, content))
            ApplyQueryAttributes(context, query);
        var type = content.GetType();
        foreach (var attribute in type.GetCustomAttributes<QueryPropertyAttribute>(true))
        {
            if (!query.TryGetValue(attribute.QueryId, out var value))
                continue;
            var property = type.GetRuntimeProperty(attribute.Name);
            if (property is not { CanWrite: true } || property.SetMethod?.IsPublic != true)
                continue;
            if (property.PropertyType == typeof(string))
                property.SetValue(content, value == null ? null : WebUtility.UrlDecode(value.ToString()));
            else
                property.SetValue(content, Convert.ChangeType(value, property.PropertyType));
        }
    }
}
