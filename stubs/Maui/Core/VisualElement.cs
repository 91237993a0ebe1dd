// Stand-in for .NET MAUI's Microsoft.Maui.Controls.NavigableElement, VisualElement, View, FocusEventArgs,
// IGestureRecognizer, Behavior and Behavior<T>: the properties views share, styles (explicit, implicit, class) and focus.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls;

/// <summary>An element that has navigation and styles.</summary>
public class NavigableElement : Element
{
    /// <summary>Backs <see cref="Style"/>.</summary>
    public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(NavigableElement), null,
        propertyChanged: (b, o, n) => ((NavigableElement)b).ApplyStyles());

    /// <summary>Backs <see cref="Navigation"/>.</summary>
    public static readonly BindableProperty NavigationProperty = BindableProperty.Create(nameof(Navigation), typeof(INavigation), typeof(NavigableElement), null);

    readonly List<(BindableObject Target, BindableProperty Property)> styled = [];
    readonly List<TriggerBase> styleTriggers = [];
    IList<string> styleClass;

    /// <summary>The style set on this element.</summary>
    public Style Style
    {
        get => (Style)GetValue(StyleProperty);
        set => SetValue(StyleProperty, value);
    }

    /// <summary>The style classes whose styles apply (Style.Class).</summary>
    [System.ComponentModel.TypeConverter(typeof(ListStringTypeConverter))]
    public IList<string> StyleClass
    {
        get => styleClass ??= [];
        set
        {
            styleClass = value;
            ApplyStyles();
        }
    }

    /// <summary>The same as <see cref="StyleClass"/>.</summary>
    [System.ComponentModel.TypeConverter(typeof(ListStringTypeConverter))]
    public IList<string> @class
    {
        get => StyleClass;
        set => StyleClass = value;
    }

    /// <summary>The navigation of the page this element belongs to.</summary>
    public INavigation Navigation
    {
        get
        {
            if (GetValue(NavigationProperty) is INavigation own)
                return own;
            for (var e = Parent; e != null; e = e.Parent)
            {
                if (e is NavigableElement n && n.GetValue(NavigationProperty) is INavigation nav)
                    return nav;
            }
            return Application.Current?.FallbackNavigation;
        }
        internal set => SetValue(NavigationProperty, value);
    }

    internal override void OnResourcesChangedCore() => ApplyStyles();

    /// <summary>Applies the explicit (or else implicit) style and the class styles: values at the style layer,
    /// and clears those a previous style set that no style sets now.</summary>
    internal void ApplyStyles()
    {
        List<Style> chain = [];
        var style = Style ?? ImplicitStyle();
        AddChain(style, chain);
        if (styleClass is { Count: > 0 })
        {
            foreach (var cls in styleClass)
            {
                if (TryGetResource(Controls.Style.StyleClassPrefix + cls, out var found))
                {
                    foreach (var s in found as IEnumerable<Style> ?? (found is Style one ? [one] : []))
                    {
                        if (s.TargetType.IsInstanceOfType(this))
                            AddChain(s, chain);
                    }
                }
            }
        }
        List<(BindableObject Target, BindableProperty Property)> now = [];
        foreach (var s in chain)
        {
            foreach (var setter in s.Setters)
            {
                var target = setter.TargetName == null ? this : FindByName(setter.TargetName) as BindableObject;
                if (target == null || setter.Property == null)
                    continue;
                target.SetLayer(setter.Property, setter.Value, Layer.Style);
                now.Add((target, setter.Property));
            }
        }
        foreach (var old in styled.Except(now).ToList())
            old.Target.ClearLayer(old.Property, Layer.Style);
        styled.Clear();
        styled.AddRange(now);
        foreach (var trigger in styleTriggers)
            trigger.DetachFrom(this);
        styleTriggers.Clear();
        foreach (var trigger in chain.SelectMany(s => s.Triggers))
        {
            trigger.AttachTo(this);
            styleTriggers.Add(trigger);
        }
    }

    void AddChain(Style style, List<Style> chain)
    {
        if (style == null || chain.Contains(style))
            return;
        var basedOn = style.BasedOn;
        if (basedOn == null && style.BaseResourceKey != null && TryGetResource(style.BaseResourceKey, out var found))
            basedOn = found as Style;
        AddChain(basedOn, chain);
        chain.Add(style);
    }

    Style ImplicitStyle()
    {
        for (var type = GetType(); type != null && type != typeof(NavigableElement); type = type.BaseType)
        {
            if (TryGetResource(type.FullName, out var found) && found is Style style && (type == GetType() || style.ApplyToDerivedTypes))
                return style;
        }
        return null;
    }
}

/// <summary>An element that is drawn: visibility, size requests, colours, resources, behaviors and focus.</summary>
public partial class VisualElement : NavigableElement, IResourcesProvider
{
    /// <summary>Backs <see cref="IsVisible"/>.</summary>
    public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
    /// <summary>Backs <see cref="IsEnabled"/>.</summary>
    public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
    /// <summary>Backs <see cref="InputTransparent"/>.</summary>
    public static readonly BindableProperty InputTransparentProperty = BindableProperty.Create(nameof(InputTransparent), typeof(bool), typeof(VisualElement), false);
    /// <summary>Backs <see cref="Opacity"/>.</summary>
    public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1d,
        coerceValue: (b, v) => Math.Clamp((double)v, 0, 1));
    /// <summary>Backs <see cref="BackgroundColor"/>.</summary>
    public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), null);
    /// <summary>Backs <see cref="Background"/>.</summary>
    public static readonly BindableProperty BackgroundProperty = BindableProperty.Create(nameof(Background), typeof(Brush), typeof(VisualElement), null);
    /// <summary>Backs <see cref="WidthRequest"/>.</summary>
    public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d);
    /// <summary>Backs <see cref="HeightRequest"/>.</summary>
    public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);
    /// <summary>Backs <see cref="MinimumWidthRequest"/>.</summary>
    public static readonly BindableProperty MinimumWidthRequestProperty = BindableProperty.Create(nameof(MinimumWidthRequest), typeof(double), typeof(VisualElement), -1d);
    /// <summary>Backs <see cref="MinimumHeightRequest"/>.</summary>
    public static readonly BindableProperty MinimumHeightRequestProperty = BindableProperty.Create(nameof(MinimumHeightRequest), typeof(double), typeof(VisualElement), -1d);
    /// <summary>Backs <see cref="MaximumWidthRequest"/>.</summary>
    public static readonly BindableProperty MaximumWidthRequestProperty = BindableProperty.Create(nameof(MaximumWidthRequest), typeof(double), typeof(VisualElement), double.PositiveInfinity);
    /// <summary>Backs <see cref="MaximumHeightRequest"/>.</summary>
    public static readonly BindableProperty MaximumHeightRequestProperty = BindableProperty.Create(nameof(MaximumHeightRequest), typeof(double), typeof(VisualElement), double.PositiveInfinity);
    /// <summary>Backs <see cref="X"/>.</summary>
    public static readonly BindableProperty XProperty = BindableProperty.Create(nameof(X), typeof(double), typeof(VisualElement), 0d);
    /// <summary>Backs <see cref="Y"/>.</summary>
    public static readonly BindableProperty YProperty = BindableProperty.Create(nameof(Y), typeof(double), typeof(VisualElement), 0d);
    /// <summary>Backs <see cref="Width"/>.</summary>
    public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(double), typeof(VisualElement), -1d);
    /// <summary>Backs <see cref="Height"/>.</summary>
    public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(double), typeof(VisualElement), -1d);
    /// <summary>Backs <see cref="Scale"/>.</summary>
    public static readonly BindableProperty ScaleProperty = BindableProperty.Create(nameof(Scale), typeof(double), typeof(VisualElement), 1d);
    /// <summary>Backs <see cref="ScaleX"/>.</summary>
    public static readonly BindableProperty ScaleXProperty = BindableProperty.Create(nameof(ScaleX), typeof(double), typeof(VisualElement), 1d);
    /// <summary>Backs <see cref="ScaleY"/>.</summary>
    public static readonly BindableProperty ScaleYProperty = BindableProperty.Create(nameof(ScaleY), typeof(double), typeof(VisualElement), 1d);
    /// <summary>Backs <see cref="Rotation"/>.</summary>
    public static readonly BindableProperty RotationProperty = BindableProperty.Create(nameof(Rotation), typeof(double), typeof(VisualElement), 0d);
    /// <summary>Backs <see cref="TranslationX"/>.</summary>
    public static readonly BindableProperty TranslationXProperty = BindableProperty.Create(nameof(TranslationX), typeof(double), typeof(VisualElement), 0d);
    /// <summary>Backs <see cref="TranslationY"/>.</summary>
    public static readonly BindableProperty TranslationYProperty = BindableProperty.Create(nameof(TranslationY), typeof(double), typeof(VisualElement), 0d);
    /// <summary>Backs <see cref="ZIndex"/>.</summary>
    public static readonly BindableProperty ZIndexProperty = BindableProperty.Create(nameof(ZIndex), typeof(int), typeof(VisualElement), 0);
    /// <summary>Backs <see cref="FlowDirection"/>.</summary>
    public static readonly BindableProperty FlowDirectionProperty = BindableProperty.Create(nameof(FlowDirection), typeof(FlowDirection), typeof(VisualElement), FlowDirection.MatchParent);
    /// <summary>Backs <see cref="Shadow"/>.</summary>
    public static readonly BindableProperty ShadowProperty = BindableProperty.Create(nameof(Shadow), typeof(Shadow), typeof(VisualElement), null);
    /// <summary>Backs <see cref="IsFocused"/>.</summary>
    public static readonly BindableProperty IsFocusedProperty = BindableProperty.Create(nameof(IsFocused), typeof(bool), typeof(VisualElement), false);

    static VisualElement focused;
    ResourceDictionary resources;
    ObservableCollection<Behavior> behaviors;

    /// <summary>Whether the element is shown.</summary>
    public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
    /// <summary>Whether the element takes input.</summary>
    public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
    /// <summary>Whether touches pass through the element.</summary>
    public bool InputTransparent { get => (bool)GetValue(InputTransparentProperty); set => SetValue(InputTransparentProperty, value); }
    /// <summary>The opacity, 0 to 1.</summary>
    public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
    /// <summary>The background colour.</summary>
    public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
    /// <summary>The background brush.</summary>
    public Brush Background { get => (Brush)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }
    /// <summary>The requested width, -1 when none.</summary>
    public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
    /// <summary>The requested height, -1 when none.</summary>
    public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
    /// <summary>The requested minimum width.</summary>
    public double MinimumWidthRequest { get => (double)GetValue(MinimumWidthRequestProperty); set => SetValue(MinimumWidthRequestProperty, value); }
    /// <summary>The requested minimum height.</summary>
    public double MinimumHeightRequest { get => (double)GetValue(MinimumHeightRequestProperty); set => SetValue(MinimumHeightRequestProperty, value); }
    /// <summary>The requested maximum width.</summary>
    public double MaximumWidthRequest { get => (double)GetValue(MaximumWidthRequestProperty); set => SetValue(MaximumWidthRequestProperty, value); }
    /// <summary>The requested maximum height.</summary>
    public double MaximumHeightRequest { get => (double)GetValue(MaximumHeightRequestProperty); set => SetValue(MaximumHeightRequestProperty, value); }
    /// <summary>The left edge given by the layout.</summary>
    public double X => (double)GetValue(XProperty);
    /// <summary>The top edge given by the layout.</summary>
    public double Y => (double)GetValue(YProperty);
    /// <summary>The width given by the layout, -1 before layout.</summary>
    public double Width => (double)GetValue(WidthProperty);
    /// <summary>The height given by the layout, -1 before layout.</summary>
    public double Height => (double)GetValue(HeightProperty);
    /// <summary>The bounds given by the layout.</summary>
    public Rect Bounds => new(X, Y, Width, Height);
    /// <summary>The scale.</summary>
    public double Scale { get => (double)GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }
    /// <summary>The horizontal scale.</summary>
    public double ScaleX { get => (double)GetValue(ScaleXProperty); set => SetValue(ScaleXProperty, value); }
    /// <summary>The vertical scale.</summary>
    public double ScaleY { get => (double)GetValue(ScaleYProperty); set => SetValue(ScaleYProperty, value); }
    /// <summary>The rotation in degrees.</summary>
    public double Rotation { get => (double)GetValue(RotationProperty); set => SetValue(RotationProperty, value); }
    /// <summary>The horizontal offset.</summary>
    public double TranslationX { get => (double)GetValue(TranslationXProperty); set => SetValue(TranslationXProperty, value); }
    /// <summary>The vertical offset.</summary>
    public double TranslationY { get => (double)GetValue(TranslationYProperty); set => SetValue(TranslationYProperty, value); }
    /// <summary>The drawing order among siblings.</summary>
    public int ZIndex { get => (int)GetValue(ZIndexProperty); set => SetValue(ZIndexProperty, value); }
    /// <summary>The flow direction.</summary>
    public FlowDirection FlowDirection { get => (FlowDirection)GetValue(FlowDirectionProperty); set => SetValue(FlowDirectionProperty, value); }
    /// <summary>The shadow.</summary>
    public Shadow Shadow { get => (Shadow)GetValue(ShadowProperty); set => SetValue(ShadowProperty, value); }
    /// <summary>Whether the element has the focus.</summary>
    public bool IsFocused => (bool)GetValue(IsFocusedProperty);

    /// <summary>The element's own resources.</summary>
    public ResourceDictionary Resources
    {
        get => resources ??= NewResources();
        set
        {
            resources = value;
            if (value != null)
                value.ValuesChanged += (s, e) => OnResourcesChanged();
            OnResourcesChanged();
        }
    }

    bool IResourcesProvider.IsResourcesCreated => resources != null;

    /// <summary>The behaviors attached to this element; one is attached when added and detached when removed.</summary>
    public IList<Behavior> Behaviors => behaviors ??= Attached<Behavior>(b => b.AttachTo(this), b => b.DetachFrom(this));

    /// <summary>Raised when the element got the focus.</summary>
    public event EventHandler<FocusEventArgs> Focused;

    /// <summary>Raised when the element lost the focus.</summary>
    public event EventHandler<FocusEventArgs> Unfocused;

    /// <summary>Gives the element the focus (taking it from the element that had it).</summary>
    public bool Focus()
    {
        if (IsFocused)
            return true;
        if (!IsEnabled)
            return false;
        // In this stub, focus is a single static field shared by every element, so taking it
        // always unfocuses the last holder first. MAUI instead asks the platform view through the
        // element's handler, and nothing here reaches a platform.
        focused?.Unfocus();
        focused = this;
        SetValue(IsFocusedProperty, true);
        Focused?.Invoke(this, new(this, true));
        return true;
    }

    /// <summary>Takes the focus away.</summary>
    public void Unfocus()
    {
        if (!IsFocused)
            return;
        if (ReferenceEquals(focused, this))
            focused = null;
        SetValue(IsFocusedProperty, false);
        Unfocused?.Invoke(this, new(this, false));
    }

    ResourceDictionary NewResources()
    {
        var dictionary = new ResourceDictionary();
        dictionary.ValuesChanged += (s, e) => OnResourcesChanged();
        return dictionary;
    }

    static ObservableCollection<T> Attached<T>(Action<T> attach, Action<T> detach)
    {
        ObservableCollection<T> list = [];
        List<T> shadow = [];
        list.CollectionChanged += (s, e) =>
        {
            foreach (var gone in shadow.Except(list).ToList())
            {
                shadow.Remove(gone);
                detach(gone);
            }
            foreach (var item in list.Except(shadow).ToList())
            {
                shadow.Add(item);
                attach(item);
            }
        };
        return list;
    }
}

/// <summary>A visual element that a layout places: margin, alignment and gesture recognizers.</summary>
public partial class View : VisualElement, IView
{
    /// <summary>Backs <see cref="Margin"/>.</summary>
    public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));
    /// <summary>Backs <see cref="HorizontalOptions"/>.</summary>
    public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
    /// <summary>Backs <see cref="VerticalOptions"/>.</summary>
    public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);

    ObservableCollection<IGestureRecognizer> gestureRecognizers;

    /// <summary>The space around the view.</summary>
    public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
    /// <summary>The horizontal placement.</summary>
    public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
    /// <summary>The vertical placement.</summary>
    public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }

    /// <summary>The gesture recognizers of the view; each gets the view as its parent.</summary>
    public IList<IGestureRecognizer> GestureRecognizers
    {
        get
        {
            if (gestureRecognizers == null)
            {
                gestureRecognizers = [];
                gestureRecognizers.CollectionChanged += (s, e) =>
                {
                    foreach (var item in e.OldItems?.OfType<Element>() ?? [])
                        item.Parent = null;
                    foreach (var item in e.NewItems?.OfType<Element>() ?? [])
                        item.Parent = this;
                };
            }
            return gestureRecognizers;
        }
    }
}

/// <summary>A recognizer of a gesture on a view.</summary>
public interface IGestureRecognizer
{
}

/// <summary>The element whose focus changed.</summary>
public class FocusEventArgs : EventArgs
{
    /// <summary>Creates the arguments.</summary>
    public FocusEventArgs(VisualElement visualElement, bool isFocused)
    {
        VisualElement = visualElement;
        IsFocused = isFocused;
    }

    /// <summary>Whether the element has the focus now.</summary>
    public bool IsFocused { get; }

    /// <summary>The element.</summary>
    public VisualElement VisualElement { get; }
}

/// <summary>An object attached to a bindable object that adds behaviour to it.</summary>
public interface IAttachedObject
{
    /// <summary>Attaches to <paramref name="bindable"/>.</summary>
    void AttachTo(BindableObject bindable);

    /// <summary>Detaches from <paramref name="bindable"/>.</summary>
    void DetachFrom(BindableObject bindable);
}

/// <summary>Behaviour added to a view through <see cref="VisualElement.Behaviors"/>.</summary>
public abstract class Behavior : BindableObject, IAttachedObject
{
    /// <summary>Creates a behavior for objects of <paramref name="associatedType"/>.</summary>
    protected Behavior(Type associatedType) => AssociatedType = associatedType;

    /// <summary>Creates a behavior for any bindable object.</summary>
    protected Behavior() : this(typeof(BindableObject))
    {
    }

    /// <summary>The type of object it attaches to.</summary>
    protected Type AssociatedType { get; }

    void IAttachedObject.AttachTo(BindableObject bindable) => AttachTo(bindable);

    void IAttachedObject.DetachFrom(BindableObject bindable) => DetachFrom(bindable);

    internal void AttachTo(BindableObject bindable)
    {
        ArgumentNullException.ThrowIfNull(bindable);
        if (!AssociatedType.IsInstanceOfType(bindable))
            throw new InvalidOperationException("bindable not an instance of AssociatedType");
        OnAttachedTo(bindable);
    }

    internal void DetachFrom(BindableObject bindable) => OnDetachingFrom(bindable);

    /// <summary>Called after the behavior was attached.</summary>
    protected virtual void OnAttachedTo(BindableObject bindable)
    {
    }

    /// <summary>Called before the behavior is detached.</summary>
    protected virtual void OnDetachingFrom(BindableObject bindable)
    {
    }
}

/// <summary>A behavior for objects of type <typeparamref name="T"/>.</summary>
public abstract class Behavior<T> : Behavior where T : BindableObject
{
    /// <summary>Creates the behavior.</summary>
    protected Behavior() : base(typeof(T))
    {
    }

    /// <inheritdoc/>
    protected override void OnAttachedTo(BindableObject bindable)
    {
        base.OnAttachedTo(bindable);
        OnAttachedTo((T)bindable);
    }

    /// <inheritdoc/>
    protected override void OnDetachingFrom(BindableObject bindable)
    {
        OnDetachingFrom((T)bindable);
        base.OnDetachingFrom(bindable);
    }

    /// <summary>Called after the behavior was attached.</summary>
    protected virtual void OnAttachedTo(T bindable)
    {
    }

    /// <summary>Called before the behavior is detached.</summary>
    protected virtual void OnDetachingFrom(T bindable)
    {
    }
}
