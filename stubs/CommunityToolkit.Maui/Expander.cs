// Stand-in for CommunityToolkit.Maui.Views.Expander and CommunityToolkit.Maui.Core.ExpandedChangedEventArgs: a header
// that, tapped, shows or hides the content below it, raising ExpandedChanged. The toggle's tap sits on the header view
// itself, as in the toolkit, so a view inside the header with a tap handler of its own takes the touch first.
namespace CommunityToolkit.Maui.Core
{
    /// <summary>Data of <see cref="Views.Expander.ExpandedChanged"/>.</summary>
    public class ExpandedChangedEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public ExpandedChangedEventArgs(bool isExpanded) => IsExpanded = isExpanded;

        /// <summary>Whether the expander is expanded now.</summary>
        public bool IsExpanded { get; }
    }
}

namespace CommunityToolkit.Maui.Views
{
    using CommunityToolkit.Maui.Core;

    /// <summary>A header with content that a tap on the header shows or hides.</summary>
    [ContentProperty(nameof(Content))]
    public class Expander : VerticalStackLayout
    {
        /// <summary>Bindable property of <see cref="Header"/>.</summary>
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(IView), typeof(Expander), null,
            propertyChanged: (b, o, n) => ((Expander)b).OnHeaderChanged((View)o, (View)n));

        /// <summary>Bindable property of <see cref="Content"/>.</summary>
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(IView), typeof(Expander), null,
            propertyChanged: (b, o, n) => ((Expander)b).Arrange());

        /// <summary>Bindable property of <see cref="IsExpanded"/>.</summary>
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Expander)b).OnIsExpandedChanged((bool)n));

        readonly TapGestureRecognizer headerTap = new();

        /// <summary>Creates a collapsed expander.</summary>
        public Expander() => headerTap.Tapped += (_, _) => IsExpanded = !IsExpanded;

        /// <summary>The always visible header; tapping it toggles <see cref="IsExpanded"/>.</summary>
        public IView Header
        {
            get => (IView)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        /// <summary>The content shown while expanded.</summary>
        public IView Content
        {
            get => (IView)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        /// <summary>Whether the content is shown.</summary>
        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        /// <summary>Raised when <see cref="IsExpanded"/> changed.</summary>
        public event EventHandler<ExpandedChangedEventArgs> ExpandedChanged;

        void OnHeaderChanged(View oldHeader, View newHeader)
        {
            oldHeader?.GestureRecognizers.Remove(headerTap);
            newHeader?.GestureRecognizers.Add(headerTap);
            Arrange();
        }

        void OnIsExpandedChanged(bool isExpanded)
        {
            Arrange();
            ExpandedChanged?.Invoke(this, new(isExpanded));
        }

        void Arrange()
        {
            Clear();
            if (Header != null)
                Add(Header);
            if (IsExpanded && Content != null)
                Add(Content);
        }
    }
}
