// Stand-in for .NET MAUI's element tree: Microsoft.Maui.IElement/IVisualTreeElement/IElementHandler,
// Microsoft.Maui.Controls.Element (parent, logical children, resources lookup, dynamic resources, names),
// Internals.NameScope and NameScopeExtensions.
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls.Internals;

namespace Microsoft.Maui
{
    /// <summary>A node of the element tree.</summary>
    public interface IElement
    {
        /// <summary>The platform handler; the stand-in has none.</summary>
        IElementHandler Handler { get; set; }

        /// <summary>The parent node.</summary>
        IElement Parent { get; }
    }

    /// <summary>A view of the element tree.</summary>
    public interface IView : IElement
    {
        /// <summary>The id that UI automation finds the view by.</summary>
        string AutomationId { get; }
    }

    /// <summary>Ties an element to its platform view.</summary>
    public interface IElementHandler
    {
        /// <summary>Detaches the handler from its views.</summary>
        void DisconnectHandler();
    }

    /// <summary>The tree that tools walk.</summary>
    public interface IVisualTreeElement
    {
        /// <summary>The children.</summary>
        IReadOnlyList<IVisualTreeElement> GetVisualChildren();

        /// <summary>The parent.</summary>
        IVisualTreeElement GetVisualParent();
    }
}

namespace Microsoft.Maui.Controls.Internals
{
    /// <summary>A scope of x:Name names.</summary>
    public interface INameScope
    {
        /// <summary>The object registered as <paramref name="name"/>, or null.</summary>
        object FindByName(string name);

        /// <summary>Registers <paramref name="scopedElement"/> as <paramref name="name"/>.</summary>
        void RegisterName(string name, object scopedElement);

        /// <summary>Removes <paramref name="name"/>.</summary>
        void UnregisterName(string name);
    }

    /// <summary>The x:Name names of one XAML root (or one DataTemplate instance).</summary>
    public class NameScope : INameScope
    {
        /// <summary>The attached property holding an element's scope.</summary>
        public static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope), null);

        readonly Dictionary<string, object> names = [];

        /// <summary>The names and their objects, in registration order.</summary>
        public IReadOnlyDictionary<string, object> Names => names;

        /// <inheritdoc/>
        public object FindByName(string name) => names.TryGetValue(name, out var value) ? value : null;

        /// <inheritdoc/>
        public void RegisterName(string name, object scopedElement)
        {
            if (!names.TryAdd(name, scopedElement))
                throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope", nameof(name));
        }

        /// <inheritdoc/>
        public void UnregisterName(string name) => names.Remove(name);

        /// <summary>The scope set on <paramref name="bindable"/>.</summary>
        public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);

        /// <summary>Sets the scope of <paramref name="bindable"/>.</summary>
        public static void SetNameScope(BindableObject bindable, INameScope value)
        {
            if (bindable.GetValue(NameScopeProperty) == null)
                bindable.SetValue(NameScopeProperty, value);
        }

        /// <summary>The x:Name of <paramref name="element"/> in the nearest scope up its tree, or null.</summary>
        public static string NameOf(Element element)
        {
            for (var e = element; e != null; e = e.Parent)
            {
                if (GetNameScope(e) is NameScope scope)
                {
                    foreach (var (name, value) in scope.names)
                    {
                        if (ReferenceEquals(value, element))
                            return name;
                    }
                }
            }
            return null;
        }
    }
}

namespace Microsoft.Maui.Controls
{
    /// <summary>An object that holds resources for the elements under it.</summary>
    interface IResourcesProvider
    {
        bool IsResourcesCreated { get; }

        ResourceDictionary Resources { get; }
    }

    /// <summary>A node of the element tree.</summary>
    public abstract class Element : BindableObject, IElement, IVisualTreeElement
    {
        /// <summary>The automation id.</summary>
        public static readonly BindableProperty AutomationIdProperty = BindableProperty.Create(nameof(AutomationId), typeof(string), typeof(Element), null);

        /// <summary>The class id.</summary>
        public static readonly BindableProperty ClassIdProperty = BindableProperty.Create(nameof(ClassId), typeof(string), typeof(Element), null);

        readonly List<Element> logicalChildren = [];
        IElementHandler handler;
        Element parent;

        /// <summary>A unique id of this element.</summary>
        public Guid Id { get; } = Guid.NewGuid();

        /// <summary>The automation id.</summary>
        public string AutomationId
        {
            get => (string)GetValue(AutomationIdProperty);
            set => SetValue(AutomationIdProperty, value);
        }

        /// <summary>The class id.</summary>
        public string ClassId
        {
            get => (string)GetValue(ClassIdProperty);
            set => SetValue(ClassIdProperty, value);
        }

        /// <summary>A user-set id.</summary>
        public string StyleId { get; set; }

        /// <summary>The platform handler; null in the stand-in until code sets one.</summary>
        public IElementHandler Handler
        {
            get => handler;
            set
            {
                if (ReferenceEquals(handler, value))
                    return;
                handler = value;
                HandlerChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Raised after <see cref="Handler"/> changed.</summary>
        public event EventHandler HandlerChanged;

        /// <summary>The parent element.</summary>
        public Element Parent
        {
            get => parent;
            set
            {
                if (ReferenceEquals(parent, value))
                    return;
                parent = value;
                OnParentSet();
                OnParentChanged();
            }
        }

        IElement IElement.Parent => Parent;

        /// <summary>The logical children.</summary>
        public IReadOnlyList<Element> LogicalChildren => new ReadOnlyCollection<Element>(logicalChildren);

        /// <summary>Raised when the parent changed.</summary>
        public event EventHandler ParentChanged;

        /// <summary>Adds a logical child and makes this its parent.</summary>
        public void AddLogicalChild(Element element) => InsertLogicalChild(logicalChildren.Count, element);

        /// <summary>Inserts a logical child and makes this its parent.</summary>
        public void InsertLogicalChild(int index, Element element)
        {
            if (element == null)
                return;
            logicalChildren.Insert(index, element);
            element.Parent = this;
            OnChildAdded(element);
        }

        /// <summary>Removes a logical child.</summary>
        public bool RemoveLogicalChild(Element element)
        {
            if (element == null || !logicalChildren.Remove(element))
                return false;
            if (ReferenceEquals(element.Parent, this))
                element.Parent = null;
            OnChildRemoved(element, logicalChildren.Count);
            return true;
        }

        /// <summary>Removes every logical child.</summary>
        public void ClearLogicalChildren()
        {
            foreach (var child in logicalChildren.ToList())
                RemoveLogicalChild(child);
        }

        /// <summary>The element registered as <paramref name="name"/> in the nearest name scope up the tree.</summary>
        public object FindByName(string name)
        {
            for (var e = this; e != null; e = e.Parent)
            {
                if (NameScope.GetNameScope(e) is { } scope)
                    return scope.FindByName(name);
            }
            return null;
        }

        /// <summary>Sets <paramref name="property"/> from the resource <paramref name="key"/>, now and whenever the tree changes.</summary>
        public void SetDynamicResource(BindableProperty property, string key)
        {
            var slot = SlotOf(property);
            slot.Binding?.Unapply();
            slot.Binding = null;
            slot.DynamicResourceKey = key;
            ResolveDynamicResource(property, key);
        }

        /// <summary>Stops following the resource set on <paramref name="property"/>.</summary>
        public void RemoveDynamicResource(BindableProperty property)
        {
            if (TryGetSlot(property, out var slot))
                slot.DynamicResourceKey = null;
        }

        /// <summary>Looks a resource up: this element's resources, then each parent's, then the application's.</summary>
        internal bool TryGetResource(string key, out object value)
        {
            for (var e = this; e != null; e = e.Parent)
            {
                if (e is IResourcesProvider { IsResourcesCreated: true } provider && provider.Resources.TryGetValue(key, out value))
                    return true;
            }
            if (Application.Current is IResourcesProvider { IsResourcesCreated: true } app && !ReferenceEquals(app, this) && app.Resources.TryGetValue(key, out value))
                return true;
            value = null;
            return false;
        }

        IReadOnlyList<IVisualTreeElement> IVisualTreeElement.GetVisualChildren() => logicalChildren;

        IVisualTreeElement IVisualTreeElement.GetVisualParent() => Parent;

        /// <summary>Called after the parent was set: the binding context is inherited, resources are looked up again.</summary>
        protected virtual void OnParentSet()
        {
            if (parent != null)
                SetInheritedBindingContext(this, parent.BindingContext);
            OnResourcesChanged();
        }

        /// <summary>Raises <see cref="ParentChanged"/>.</summary>
        protected virtual void OnParentChanged() => ParentChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>Called after a child was added.</summary>
        protected virtual void OnChildAdded(Element child)
        {
        }

        /// <summary>Called after a child was removed.</summary>
        protected virtual void OnChildRemoved(Element child, int oldLogicalIndex)
        {
        }

        /// <inheritdoc/>
        protected override void OnBindingContextChanged()
        {
            foreach (var child in logicalChildren.ToList())
                SetInheritedBindingContext(child, BindingContext);
            base.OnBindingContextChanged();
        }

        /// <summary>Looks dynamic resources and implicit styles up again, here and below.</summary>
        internal void OnResourcesChanged()
        {
            foreach (var property in SetProperties.ToList())
            {
                if (TryGetSlot(property, out var slot) && slot.DynamicResourceKey is { } key)
                    ResolveDynamicResource(property, key);
            }
            OnResourcesChangedCore();
            foreach (var child in logicalChildren.ToList())
                child.OnResourcesChanged();
        }

        /// <summary>Lets a derived element react to a resource change (implicit styles).</summary>
        internal virtual void OnResourcesChangedCore()
        {
        }

        void ResolveDynamicResource(BindableProperty property, string key)
        {
            if (TryGetResource(key, out var value))
                SetLayer(property, value, Layer.Local);
        }
    }

    /// <summary>Typed look-up of x:Name names.</summary>
    public static class NameScopeExtensions
    {
        /// <summary>The element named <paramref name="name"/> in the nearest name scope, as <typeparamref name="T"/>.</summary>
        public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
    }
}
