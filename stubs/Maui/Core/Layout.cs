// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Layout (children as IList<IView>, padding), TemplatedView and ContentView.
using System.Collections;

namespace Microsoft.Maui.Controls;

/// <summary>A view that holds child views.</summary>
[ContentProperty(nameof(Children))]
public abstract class Layout : View, IList<IView>
{
    /// <summary>Backs <see cref="Padding"/>.</summary>
    public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout), default(Thickness));

    /// <summary>Backs <see cref="IsClippedToBounds"/>.</summary>
    public static readonly BindableProperty IsClippedToBoundsProperty = BindableProperty.Create(nameof(IsClippedToBounds), typeof(bool), typeof(Layout), false);

    readonly List<IView> children = [];

    /// <summary>The child views.</summary>
    public IList<IView> Children => this;

    /// <summary>The space inside the layout's edges.</summary>
    public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

    /// <summary>Whether children are clipped to the layout's bounds.</summary>
    public bool IsClippedToBounds { get => (bool)GetValue(IsClippedToBoundsProperty); set => SetValue(IsClippedToBoundsProperty, value); }

    /// <summary>The number of children.</summary>
    public int Count => children.Count;

    /// <summary>False: children can be added and removed.</summary>
    public bool IsReadOnly => false;

    /// <summary>The child at <paramref name="index"/>.</summary>
    public IView this[int index]
    {
        get => children[index];
        set
        {
            RemoveAt(index);
            Insert(index, value);
        }
    }

    /// <summary>Adds a child.</summary>
    public void Add(IView child) => Insert(children.Count, child);

    /// <summary>Inserts a child at <paramref name="index"/>.</summary>
    public void Insert(int index, IView child)
    {
        ArgumentNullException.ThrowIfNull(child);
        children.Insert(index, child);
        if (child is Element element)
            InsertLogicalChild(LogicalIndex(index), element);
        OnAdd(index, child);
    }

    /// <summary>Removes a child.</summary>
    public bool Remove(IView child)
    {
        var index = children.IndexOf(child);
        if (index < 0)
            return false;
        RemoveAt(index);
        return true;
    }

    /// <summary>Removes the child at <paramref name="index"/>.</summary>
    public void RemoveAt(int index)
    {
        var child = children[index];
        children.RemoveAt(index);
        if (child is Element element)
            RemoveLogicalChild(element);
        OnRemove(index, child);
    }

    /// <summary>Removes every child.</summary>
    public void Clear()
    {
        for (var i = children.Count - 1; i >= 0; i--)
            RemoveAt(i);
        OnClear();
    }

    /// <summary>Whether <paramref name="child"/> is a child.</summary>
    public bool Contains(IView child) => children.Contains(child);

    /// <summary>The index of <paramref name="child"/>, or -1.</summary>
    public int IndexOf(IView child) => children.IndexOf(child);

    /// <inheritdoc/>
    public void CopyTo(IView[] array, int arrayIndex) => children.CopyTo(array, arrayIndex);

    /// <inheritdoc/>
    public IEnumerator<IView> GetEnumerator() => children.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>Called after a child was added.</summary>
    protected virtual void OnAdd(int index, IView view)
    {
    }

    /// <summary>Called after a child was removed.</summary>
    protected virtual void OnRemove(int index, IView view)
    {
    }

    /// <summary>Called after the children were cleared.</summary>
    protected virtual void OnClear()
    {
    }

    int LogicalIndex(int index)
    {
        var logical = 0;
        for (var i = 0; i < index; i++)
        {
            if (children[i] is Element)
                logical++;
        }
        return Math.Min(logical, LogicalChildren.Count);
    }
}

/// <summary>A view whose look a control template may give (the stand-in has no templates): padding.</summary>
public class TemplatedView : View
{
    /// <summary>Backs <see cref="Padding"/>.</summary>
    public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(TemplatedView), default(Thickness));

    /// <summary>The space inside the view's edges.</summary>
    public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
}

/// <summary>A view with one child, <see cref="Content"/>.</summary>
[ContentProperty(nameof(Content))]
public class ContentView : TemplatedView
{
    /// <summary>Backs <see cref="Content"/>.</summary>
    public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView), null,
        propertyChanged: (b, o, n) =>
        {
            var self = (ContentView)b;
            self.RemoveLogicalChild(o as Element);
            self.AddLogicalChild(n as Element);
        });

    /// <summary>The child view.</summary>
    public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
}
