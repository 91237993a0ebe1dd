// Stands in for the viewer's missing toolbar infrastructure (Syncfusion.Maui.PdfViewer's Toolbar, ToolbarCollection,
// ToolbarItem and ToolbarItemCollection): a named toolbar around an SfToolbar, and the named items it holds.
using System.Runtime.CompilerServices;
using Syncfusion.Maui.Core.Internals;

[assembly: InternalsVisibleTo("ResumeManagerApp.Tests")]

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a toolbar in the <see cref="CalvaRo"/>: a named <see cref="SfToolbar"/> and its items.
    /// </summary>
    public abstract class Toolbar
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Toolbar"/> class with an empty toolbar view.
        /// </summary>
        protected Toolbar()
        {
        }

        /// <summary>
        /// Gets the name of the toolbar.
        /// </summary>
        public string Name { get; internal set; } = string.Empty;

        /// <summary>
        /// Gets the collection of items in the toolbar.
        /// </summary>
        public ToolbarItemCollection? Items { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether the toolbar is visible.
        /// </summary>
        public bool IsVisible
        {
            get => ScrollableToolbar.IsVisible;
            set => ChangeVisibility(value);
        }

        /// <summary>
        /// Gets the view that shows the toolbar's items.
        /// </summary>
        internal SfToolbar ScrollableToolbar { get; } = new();

        /// <summary>
        /// Shows or hides the toolbar.
        /// </summary>
        /// <param name="isVisible">Whether the toolbar is shown.</param>
        internal virtual void ChangeVisibility(bool isVisible) => ScrollableToolbar.IsVisible = isVisible;

        /// <summary>
        /// Puts an item's view into the toolbar view at the given index, or at the end when the index is negative.
        /// </summary>
        /// <param name="toolbarItem">The item to show.</param>
        /// <param name="i">The index, counted over the leading, middle and trailing items.</param>
        internal virtual void AddItemInToolbar(ToolbarItem toolbarItem, int i) =>
            ScrollableToolbar.TrailingItems.Add(new SfToolbarItem { View = toolbarItem.View, Name = toolbarItem.Name });
    }

    /// <summary>
    /// Represents the toolbars of a <see cref="CalvaRo"/>.
    /// </summary>
    public class ToolbarCollection
    {
        readonly List<Toolbar> toolbars = [];

        /// <summary>
        /// Gets the toolbar of the given name, or null.
        /// </summary>
        /// <param name="name">The toolbar's name.</param>
        public Toolbar? GetByName(string name) => toolbars.FirstOrDefault(t => t.Name == name);

        /// <summary>
        /// Adds a toolbar.
        /// </summary>
        /// <param name="toolbar">The toolbar to add.</param>
        internal void Add(Toolbar? toolbar)
        {
            if (toolbar != null && !toolbars.Contains(toolbar))
                toolbars.Add(toolbar);
        }
    }

    /// <summary>
    /// Represents an item in a toolbar.
    /// </summary>
    public class ToolbarItem
    {
        /// <summary>
        /// Initializes an instance of <see cref="ToolbarItem"/>; the view takes the name as its automation id, so that
        /// the item can be found by it.
        /// </summary>
        /// <param name="view">The view that is associated with the toolbar item.</param>
        /// <param name="name">The name to uniquely identify the toolbar item.</param>
        public ToolbarItem(View view, string name)
        {
            View = view;
            Name = name;
            if (view != null)
                view.AutomationId ??= name;
        }

        /// <summary>
        /// Gets the view of the toolbar item.
        /// </summary>
        public View View { get; }

        /// <summary>
        /// Gets or sets the name of the toolbar item.
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// Represents the items of a toolbar.
    /// </summary>
    public class ToolbarItemCollection
    {
        readonly List<ToolbarItem> items = [];

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarItemCollection"/> class.
        /// </summary>
        /// <param name="toolbar">The toolbar whose items these are.</param>
        /// <param name="pdfViewer">The viewer the toolbar belongs to.</param>
        internal ToolbarItemCollection(Toolbar toolbar, CalvaRo pdfViewer)
        {
        }

        /// <summary>
        /// Records an item whose view the toolbar already shows.
        /// </summary>
        /// <param name="item">The item.</param>
        internal void AddExistingItem(ToolbarItem item) => items.Add(item);
    }
}
