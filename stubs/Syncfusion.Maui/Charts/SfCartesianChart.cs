// Stand-in for Syncfusion.Maui.Charts (SfCartesianChart, its axes and ColumnSeries): a chart whose series read their
// points from ItemsSource through XBindingPath/YBindingPath. The chart shows each point as a label "x: y".
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Charts;

/// <summary>An axis of a chart.</summary>
public abstract class ChartAxis : Element
{
}

/// <summary>An axis of categories (the x values as they are).</summary>
public class CategoryAxis : ChartAxis
{
}

/// <summary>An axis over a range of numbers.</summary>
public abstract class RangeAxisBase : ChartAxis
{
}

/// <summary>An axis of numbers.</summary>
public class NumericalAxis : RangeAxisBase
{
    /// <summary>The step between the axis labels.</summary>
    public double Interval { get; set; }
}

/// <summary>A series of points of a chart.</summary>
public abstract class ChartSeries : Element
{
    /// <summary>Bindable property of <see cref="ItemsSource"/>.</summary>
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(ChartSeries), null,
        propertyChanged: (b, o, n) => ((ChartSeries)b).OnItemsSourceChanged(o as INotifyCollectionChanged, n as INotifyCollectionChanged));

    /// <summary>The data items, one point each.</summary>
    public object ItemsSource
    {
        get => GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    /// <summary>Raised when the points changed.</summary>
    internal event EventHandler PointsChanged;

    /// <summary>The points, as x and y.</summary>
    internal abstract IEnumerable<(object X, double Y)> Points();

    void OnItemsSourceChanged(INotifyCollectionChanged oldItems, INotifyCollectionChanged newItems)
    {
        if (oldItems != null)
            oldItems.CollectionChanged -= OnCollectionChanged;
        if (newItems != null)
            newItems.CollectionChanged += OnCollectionChanged;
        PointsChanged?.Invoke(this, EventArgs.Empty);
    }

    void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => PointsChanged?.Invoke(this, EventArgs.Empty);
}

/// <summary>A series on x and y axes.</summary>
public abstract class CartesianSeries : ChartSeries
{
    /// <summary>The item member that gives the x value.</summary>
    public string XBindingPath { get; set; }

    /// <summary>The item member that gives the y value.</summary>
    public string YBindingPath { get; set; }

    internal override IEnumerable<(object X, double Y)> Points() =>
        (ItemsSource as IEnumerable)?.Cast<object>().Select(i => (Member(i, XBindingPath), Convert.ToDouble(Member(i, YBindingPath) ?? 0, CultureInfo.InvariantCulture))) ?? [];

    static object Member(object item, string path) =>
        string.IsNullOrEmpty(path) ? item : item?.GetType().GetProperty(path)?.GetValue(item);
}

/// <summary>A series drawn as columns.</summary>
public class ColumnSeries : CartesianSeries
{
}

/// <summary>A chart on x and y axes; it shows its series' points as labels.</summary>
[ContentProperty(nameof(Series))]
public class SfCartesianChart : SfView
{
    /// <summary>Creates an empty chart.</summary>
    public SfCartesianChart() => Series.CollectionChanged += OnSeriesChanged;

    /// <summary>The x axes.</summary>
    public ObservableCollection<ChartAxis> XAxes { get; } = [];

    /// <summary>The y axes.</summary>
    public ObservableCollection<RangeAxisBase> YAxes { get; } = [];

    /// <summary>The series shown.</summary>
    public ObservableCollection<CartesianSeries> Series { get; } = [];

    void OnSeriesChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        foreach (var series in e.OldItems?.Cast<CartesianSeries>() ?? [])
        {
            series.PointsChanged -= OnPointsChanged;
            series.Parent = null;
        }
        foreach (var series in e.NewItems?.Cast<CartesianSeries>() ?? [])
        {
            series.PointsChanged += OnPointsChanged;
            series.Parent = this;
        }
        ShowPoints();
    }

    /// <inheritdoc/>
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        foreach (var series in Series)
            SetInheritedBindingContext(series, BindingContext);
    }

    void OnPointsChanged(object sender, EventArgs e) => ShowPoints();

    void ShowPoints()
    {
        Clear();
        foreach (var (x, y) in Series.SelectMany(s => s.Points()))
            Add(new Label { Text = $"{x}: {y.ToString(CultureInfo.InvariantCulture)}" });
    }
}
