// Stand-in for .NET MAUI's Microsoft.Maui.IApplication/IWindow/IActivationState and Microsoft.Maui.Controls.Application
// and Window: the current application, its resources, theme, main page and window.
using Microsoft.Maui.ApplicationModel;

namespace Microsoft.Maui
{
    /// <summary>The application as the platform sees it.</summary>
    public interface IApplication : IElement
    {
        /// <summary>Creates the application's window.</summary>
        IWindow CreateWindow(IActivationState activationState);
    }

    /// <summary>A window as the platform sees it.</summary>
    public interface IWindow : IElement
    {
    }

    /// <summary>What the platform hands over when it makes a window.</summary>
    public interface IActivationState
    {
    }
}

namespace Microsoft.Maui.Controls
{
    /// <summary>The application: main page, resources and theme.</summary>
    public class Application : Element, IResourcesProvider, IApplication
    {
        readonly List<Window> windows = [];
        ResourceDictionary resources;
        Page mainPage;
        AppTheme userAppTheme;

        /// <summary>Creates the application and makes it <see cref="Current"/>.</summary>
        public Application()
        {
            Current = this;
            SetValue(NavigableElement.NavigationProperty, new PageStack(this));
        }

        /// <summary>The running application.</summary>
        public static Application Current { get; set; }

        /// <summary>The page shown by the application's window.</summary>
        public Page MainPage
        {
            get => windows.Count > 0 ? windows[0].Page : mainPage;
            set
            {
                if (windows.Count > 0)
                    windows[0].Page = value;
                else
                    SetMainPage(value);
            }
        }

        /// <summary>The application's windows (one once the platform made it).</summary>
        public IReadOnlyList<Window> Windows => windows;

        /// <summary>The resources every element can reach.</summary>
        public ResourceDictionary Resources
        {
            get
            {
                if (resources == null)
                    Resources = new();
                return resources;
            }
            set
            {
                resources = value;
                if (value != null)
                    value.ValuesChanged += (s, e) => OnResourcesChanged();
                OnResourcesChanged();
            }
        }

        bool IResourcesProvider.IsResourcesCreated => resources != null;

        /// <summary>The theme the user chose; Unspecified follows the system.</summary>
        public AppTheme UserAppTheme
        {
            get => userAppTheme;
            set => userAppTheme = value;
        }

        /// <summary>The theme in force: the user's choice, else the system's (light here).</summary>
        public AppTheme RequestedTheme => userAppTheme == AppTheme.Unspecified ? AppTheme.Light : userAppTheme;

        IWindow IApplication.CreateWindow(IActivationState activationState)
        {
            var window = CreateWindow(activationState);
            windows.Add(window);
            window.Parent = this;
            if (window.Page == null && mainPage != null)
                window.Page = mainPage;
            OnStart();
            window.Page?.SendAppearing();
            return window;
        }

        /// <summary>Creates the window; the default shows <see cref="MainPage"/>.</summary>
        protected virtual Window CreateWindow(IActivationState activationState) => new(mainPage);

        /// <summary>Called when the application starts.</summary>
        protected virtual void OnStart()
        {
        }

        internal void SetMainPage(Page page)
        {
            if (mainPage != null && ReferenceEquals(mainPage.Parent, this))
                RemoveLogicalChild(mainPage);
            mainPage = page;
            if (page != null && page.Parent == null)
                AddLogicalChild(page);
            ((PageStack)GetValue(NavigableElement.NavigationProperty)).Reset(page, notify: false);
            OnPropertyChanged(nameof(MainPage));
        }

        /// <inheritdoc/>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (mainPage != null)
                SetInheritedBindingContext(mainPage, BindingContext);
        }

        /// <summary>The navigation of an element outside any navigation container: the main page's, else the application's stack.</summary>
        internal INavigation FallbackNavigation =>
            mainPage?.GetValue(NavigableElement.NavigationProperty) as INavigation ?? (INavigation)GetValue(NavigableElement.NavigationProperty);
    }

    /// <summary>A window showing one page.</summary>
    public class Window : NavigableElement, IWindow
    {
        /// <summary>Backs <see cref="Page"/>.</summary>
        public static readonly BindableProperty PageProperty = BindableProperty.Create(nameof(Page), typeof(Page), typeof(Window), null,
            propertyChanged: (b, o, n) => ((Window)b).OnPageChanged((Page)o, (Page)n));

        /// <summary>Backs <see cref="Title"/>.</summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Window), null);

        /// <summary>Creates an empty window.</summary>
        public Window()
        {
        }

        /// <summary>Creates a window showing <paramref name="page"/>.</summary>
        public Window(Page page) => Page = page;

        /// <summary>The page shown.</summary>
        public Page Page { get => (Page)GetValue(PageProperty); set => SetValue(PageProperty, value); }

        /// <summary>The window's title.</summary>
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }

        void OnPageChanged(Page old, Page page)
        {
            var created = Parent is Application;
            if (created)
                old?.SendDisappearing();
            if (Parent is Application app)
                app.SetMainPage(page);
            else if (page != null && page.Parent == null)
                page.Parent = this;
            if (created)
                page?.SendAppearing();
        }

        /// <inheritdoc/>
        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent is Application app && Page != null)
                app.SetMainPage(Page);
        }
    }
}
