// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Page, ContentPage, INavigation, MenuItem, ToolbarItem and ToolbarItemOrder,
// with the page alert (DisplayAlert) answered through PageAlert.
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Microsoft.Maui.Controls;

/// <summary>A screen: title, toolbar items, navigation, appearing/disappearing, back button and alerts.</summary>
public class Page : VisualElement
{
    /// <summary>Backs <see cref="Title"/>.</summary>
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page), null);
    /// <summary>Backs <see cref="IconImageSource"/>.</summary>
    public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(Page), null);
    /// <summary>Backs <see cref="IsBusy"/>.</summary>
    public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(Page), false);
    /// <summary>Backs <see cref="Padding"/>.</summary>
    public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page), default(Thickness));

    readonly ObservableCollection<ToolbarItem> toolbarItems = [];

    /// <summary>Creates a page.</summary>
    public Page()
    {
        toolbarItems.CollectionChanged += (s, e) =>
        {
            foreach (var item in e.OldItems?.OfType<ToolbarItem>() ?? [])
                item.Parent = null;
            foreach (var item in e.NewItems?.OfType<ToolbarItem>() ?? [])
                item.Parent = this;
        };
    }

    /// <summary>The title shown in the navigation bar.</summary>
    public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    /// <summary>The page's icon.</summary>
    public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
    /// <summary>Whether the page shows that it is busy.</summary>
    public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
    /// <summary>The space inside the page's edges.</summary>
    public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

    /// <summary>The items of the page's toolbar.</summary>
    public IList<ToolbarItem> ToolbarItems => toolbarItems;

    /// <summary>Whether the page is shown now (between Appearing and Disappearing).</summary>
    internal bool IsShown { get; private set; }

    /// <summary>Raised when the page is shown.</summary>
    public event EventHandler Appearing;

    /// <summary>Raised when the page is left.</summary>
    public event EventHandler Disappearing;

    /// <summary>Shows an alert with one button.</summary>
    public Task DisplayAlert(string title, string message, string cancel) => PageAlert.Show(title, message, cancel);

    /// <summary>The back button was pressed: true when the page handled it.</summary>
    public bool SendBackButtonPressed() => OnBackButtonPressed();

    /// <summary>Raises <see cref="Appearing"/> and calls <see cref="OnAppearing"/> (once per showing).</summary>
    public void SendAppearing()
    {
        if (IsShown)
            return;
        IsShown = true;
        Appearing?.Invoke(this, EventArgs.Empty);
        OnAppearing();
    }

    /// <summary>Calls <see cref="OnDisappearing"/> and raises <see cref="Disappearing"/> (once per showing).</summary>
    public void SendDisappearing()
    {
        if (!IsShown)
            return;
        IsShown = false;
        OnDisappearing();
        Disappearing?.Invoke(this, EventArgs.Empty);
    }

    /// <inheritdoc/>
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        foreach (var item in toolbarItems)
            SetInheritedBindingContext(item, BindingContext);
        if (Shell.GetBackButtonBehavior(this) is { } behavior)
            SetInheritedBindingContext(behavior, BindingContext);
    }

    /// <summary>Called when the page is shown.</summary>
    protected virtual void OnAppearing()
    {
    }

    /// <summary>Called when the page is left.</summary>
    protected virtual void OnDisappearing()
    {
    }

    /// <summary>Handles the back button; the default pops the page when it can, except in a Shell, which pops it itself, and
    /// outside the element tree (a page already removed), where it pops nothing.</summary>
    protected virtual bool OnBackButtonPressed()
    {
        if (Parent is null)
            return false;
        for (var parent = Parent; parent is not null; parent = parent.Parent)
            if (parent is Shell)
                return false;
        var navigation = Navigation;
        if (navigation?.NavigationStack.Count > 1)
        {
            navigation.PopAsync();
            return true;
        }
        return false;
    }
}

/// <summary>A page that shows one view.</summary>
[ContentProperty(nameof(Content))]
public class ContentPage : Page
{
    /// <summary>Backs <see cref="Content"/>.</summary>
    public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
        propertyChanged: (b, o, n) =>
        {
            var self = (ContentPage)b;
            self.RemoveLogicalChild(o as Element);
            self.AddLogicalChild(n as Element);
        });

    /// <summary>The view shown.</summary>
    public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
}

/// <summary>The page stack of a navigation container.</summary>
public interface INavigation
{
    /// <summary>The pages, the root first and the shown page last.</summary>
    IReadOnlyList<Page> NavigationStack { get; }

    /// <summary>Pops the shown page.</summary>
    Task<Page> PopAsync();

    /// <summary>Shows <paramref name="page"/> on top of the stack.</summary>
    Task PushAsync(Page page);

    /// <summary>Removes <paramref name="page"/> from the stack (the shown page is popped).</summary>
    void RemovePage(Page page);
}

/// <summary>A stack of pages owned by a container (Shell, NavigationPage or the application): pushing shows a page,
/// popping shows the one below; pages left get Disappearing, pages shown get Appearing.</summary>
sealed class PageStack : INavigation
{
    readonly Element owner;
    readonly List<Page> stack = [];

    public PageStack(Element owner) => this.owner = owner;

    /// <summary>Raised after the shown page changed.</summary>
    public event EventHandler Changed;

    /// <summary>Whether the container is on screen (its pages are sent Appearing).</summary>
    public bool IsActive { get; set; } = true;

    public IReadOnlyList<Page> NavigationStack => stack;

    /// <summary>The shown page: the top of the stack.</summary>
    public Page Top => stack.Count > 0 ? stack[^1] : null;

    /// <summary>Makes <paramref name="root"/> the only page of the stack.</summary>
    public void Reset(Page root, bool notify = true)
    {
        var before = Top;
        foreach (var page in stack.Where(p => !ReferenceEquals(p, root)))
            Detach(page);
        stack.Clear();
        if (root != null)
        {
            stack.Add(root);
            Attach(root);
        }
        if (notify)
            Switch(before);
    }

    public Task<Page> PopAsync()
    {
        if (stack.Count <= 1)
            return Task.FromResult<Page>(null);
        var before = Top;
        var page = stack[^1];
        stack.RemoveAt(stack.Count - 1);
        Switch(before);
        Detach(page);
        return Task.FromResult(page);
    }

    public Task PushAsync(Page page)
    {
        ArgumentNullException.ThrowIfNull(page);
        if (stack.Contains(page))
            throw new InvalidOperationException("Page must not already have a parent.");
        var before = Top;
        stack.Add(page);
        Attach(page);
        Switch(before);
        return Task.CompletedTask;
    }

    public void RemovePage(Page page)
    {
        if (ReferenceEquals(page, Top))
        {
            PopAsync();
            return;
        }
        if (ReferenceEquals(stack.FirstOrDefault(), page) && stack.Count == 1)
            throw new InvalidOperationException("Cannot remove root page when it is also the currently displayed page.");
        if (stack.Remove(page))
            Detach(page);
    }

    /// <summary>Sends Disappearing to the page that was shown and Appearing to the one shown now.</summary>
    public void Switch(Page before)
    {
        var now = Top;
        if (ReferenceEquals(before, now))
            return;
        before?.SendDisappearing();
        if (IsActive)
            now?.SendAppearing();
        Changed?.Invoke(this, EventArgs.Empty);
    }

    void Attach(Page page)
    {
        if (page.Parent == null)
            owner.AddLogicalChild(page);
    }

    void Detach(Page page)
    {
        if (ReferenceEquals(page.Parent, owner))
            owner.RemoveLogicalChild(page);
    }
}

/// <summary>Where a toolbar item is shown.</summary>
public enum ToolbarItemOrder
{
    /// <summary>The platform decides.</summary>
    Default,
    /// <summary>In the bar.</summary>
    Primary,
    /// <summary>In the overflow menu.</summary>
    Secondary,
}

/// <summary>A menu entry: text, icon, command and Clicked.</summary>
public class MenuItem : BaseMenuItem
{
    /// <summary>Backs <see cref="Text"/>.</summary>
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MenuItem), null);
    /// <summary>Backs <see cref="IconImageSource"/>.</summary>
    public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(MenuItem), null);
    /// <summary>Backs <see cref="Command"/>.</summary>
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(MenuItem), null);
    /// <summary>Backs <see cref="CommandParameter"/>.</summary>
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(MenuItem), null);
    /// <summary>Backs <see cref="IsEnabled"/>.</summary>
    public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(MenuItem), true);

    /// <summary>The text.</summary>
    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    /// <summary>The icon.</summary>
    public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
    /// <summary>The command run when clicked.</summary>
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    /// <summary>The parameter of <see cref="Command"/>.</summary>
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    /// <summary>Whether the item can be clicked.</summary>
    public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }

    /// <summary>Raised when the item is clicked.</summary>
    public event EventHandler Clicked;

    /// <summary>Clicks the item: raises <see cref="Clicked"/> and runs <see cref="Command"/> when it can execute.</summary>
    public void SendClicked()
    {
        if (!IsEnabled)
            return;
        Clicked?.Invoke(this, EventArgs.Empty);
        if (Command?.CanExecute(CommandParameter) == true)
            Command.Execute(CommandParameter);
    }
}

/// <summary>The base of menu entries.</summary>
public abstract class BaseMenuItem : NavigableElement
{
}

/// <summary>An item of a page's toolbar.</summary>
public class ToolbarItem : MenuItem
{
    /// <summary>Creates an item.</summary>
    public ToolbarItem()
    {
    }

    /// <summary>Creates an item with text, icon, action, order and priority.</summary>
    public ToolbarItem(string name, string icon, Action activated, ToolbarItemOrder order = ToolbarItemOrder.Default, int priority = 0)
    {
        Text = name;
        if (!string.IsNullOrEmpty(icon))
            IconImageSource = icon;
        if (activated != null)
            Clicked += (s, e) => activated();
        Order = order;
        Priority = priority;
    }

    /// <summary>Where the item is shown.</summary>
    public ToolbarItemOrder Order { get; set; }

    /// <summary>The order among items.</summary>
    public int Priority { get; set; }
}

/// <summary>An alert a page shows (the stand-in's screen for it).
/// When <see cref="WaitForAnswer"/> is false (no host attached, e.g. in tests) an alert is answered at once with its
/// button. When the host sets <see cref="WaitForAnswer"/>, the alert stays <see cref="Current"/> until <see cref="Answer"/>
/// is called.</summary>
public sealed class PageAlert
{
    readonly TaskCompletionSource<string> answer = new(TaskCreationOptions.RunContinuationsAsynchronously);

    PageAlert()
    {
    }

    /// <summary>The alerts waiting for an answer, the newest last.</summary>
    public static IList<PageAlert> Open { get; } = [];

    /// <summary>The newest alert waiting for an answer, or null.</summary>
    public static PageAlert Current => Open.Count > 0 ? Open[^1] : null;

    static bool waitForAnswer;
    static SynchronizationContext answeringContext;

    /// <summary>True when a host answers alerts; false answers each at once with its cancel choice. Setting it true ties it
    /// to the calling thread's SynchronizationContext (the host's UI thread): alerts shown under another context (or none,
    /// once the host has gone) are answered at once.</summary>
    public static bool WaitForAnswer
    {
        get => waitForAnswer && ReferenceEquals(SynchronizationContext.Current, answeringContext);
        set
        {
            waitForAnswer = value;
            answeringContext = value ? SynchronizationContext.Current : null;
        }
    }

    /// <summary>The title.</summary>
    public string Title { get; private init; }
    /// <summary>The message.</summary>
    public string Message { get; private init; }
    /// <summary>The button's text.</summary>
    public string Cancel { get; private init; }
    /// <summary>Whether the alert was answered.</summary>
    public bool IsAnswered => answer.Task.IsCompleted;

    /// <summary>The choices a user can make: the button.</summary>
    public IEnumerable<string> Choices => new[] { Cancel }.Where(c => !string.IsNullOrEmpty(c));

    /// <summary>Answers the alert with one of its buttons' texts.</summary>
    public void Answer(string text)
    {
        if (IsAnswered)
            throw new InvalidOperationException("The alert is already answered.");
        if (!Choices.Contains(text))
            throw new ArgumentException($"\"{text}\" is none of: {string.Join(", ", Choices)}", nameof(text));
        Open.Remove(this);
        answer.SetResult(text);
    }

    internal static Task<string> Show(string title, string message, string cancel)
    {
        PageAlert alert = new() { Title = title, Message = message, Cancel = cancel };
        Open.Add(alert);
        if (!WaitForAnswer && !alert.IsAnswered)
        {
            alert.Answer(alert.Cancel);
        }
        return alert.answer.Task;
    }
}
