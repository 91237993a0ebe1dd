// Stand-in for Microsoft.Maui.Controls.Grid, its row and column definitions, their XAML type converters and GridExtensions.
// It holds its children with their cells; it does not measure them.
using System.Collections;
using System.ComponentModel;

namespace Microsoft.Maui.Controls;

/// <summary>A layout that places its children in the cells of rows and columns.</summary>
public class Grid : Layout
{
    /// <summary>The attached row of a child.</summary>
    public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0,
        validateValue: (_, value) => (int)value >= 0);

    /// <summary>The attached column of a child.</summary>
    public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0,
        validateValue: (_, value) => (int)value >= 0);

    /// <summary>The attached number of rows a child spans.</summary>
    public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1,
        validateValue: (_, value) => (int)value >= 1);

    /// <summary>The attached number of columns a child spans.</summary>
    public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1,
        validateValue: (_, value) => (int)value >= 1);

    /// <summary>Backs <see cref="RowSpacing"/>.</summary>
    public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create(nameof(RowSpacing), typeof(double), typeof(Grid), 0d);

    /// <summary>Backs <see cref="ColumnSpacing"/>.</summary>
    public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create(nameof(ColumnSpacing), typeof(double), typeof(Grid), 0d);

    /// <summary>Backs <see cref="RowDefinitions"/>.</summary>
    public static readonly BindableProperty RowDefinitionsProperty = BindableProperty.Create(nameof(RowDefinitions), typeof(RowDefinitionCollection), typeof(Grid), null,
        validateValue: (_, value) => value != null, defaultValueCreator: _ => new RowDefinitionCollection());

    /// <summary>Backs <see cref="ColumnDefinitions"/>.</summary>
    public static readonly BindableProperty ColumnDefinitionsProperty = BindableProperty.Create(nameof(ColumnDefinitions), typeof(ColumnDefinitionCollection), typeof(Grid), null,
        validateValue: (_, value) => value != null, defaultValueCreator: _ => new ColumnDefinitionCollection());

    /// <summary>The rows, from the top.</summary>
    [TypeConverter(typeof(RowDefinitionCollectionTypeConverter))]
    public RowDefinitionCollection RowDefinitions
    {
        get => (RowDefinitionCollection)GetValue(RowDefinitionsProperty);
        set => SetValue(RowDefinitionsProperty, value);
    }

    /// <summary>The columns, from the start.</summary>
    [TypeConverter(typeof(ColumnDefinitionCollectionTypeConverter))]
    public ColumnDefinitionCollection ColumnDefinitions
    {
        get => (ColumnDefinitionCollection)GetValue(ColumnDefinitionsProperty);
        set => SetValue(ColumnDefinitionsProperty, value);
    }

    /// <summary>The space between rows.</summary>
    public double RowSpacing
    {
        get => (double)GetValue(RowSpacingProperty);
        set => SetValue(RowSpacingProperty, value);
    }

    /// <summary>The space between columns.</summary>
    public double ColumnSpacing
    {
        get => (double)GetValue(ColumnSpacingProperty);
        set => SetValue(ColumnSpacingProperty, value);
    }

    /// <summary>The row of <paramref name="bindable"/>.</summary>
    public static int GetRow(BindableObject bindable) => (int)bindable.GetValue(RowProperty);

    /// <summary>Puts <paramref name="bindable"/> in row <paramref name="value"/>.</summary>
    public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);

    /// <summary>The column of <paramref name="bindable"/>.</summary>
    public static int GetColumn(BindableObject bindable) => (int)bindable.GetValue(ColumnProperty);

    /// <summary>Puts <paramref name="bindable"/> in column <paramref name="value"/>.</summary>
    public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);

    /// <summary>The number of rows <paramref name="bindable"/> spans.</summary>
    public static int GetRowSpan(BindableObject bindable) => (int)bindable.GetValue(RowSpanProperty);

    /// <summary>Lets <paramref name="bindable"/> span <paramref name="value"/> rows.</summary>
    public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);

    /// <summary>The number of columns <paramref name="bindable"/> spans.</summary>
    public static int GetColumnSpan(BindableObject bindable) => (int)bindable.GetValue(ColumnSpanProperty);

    /// <summary>Lets <paramref name="bindable"/> span <paramref name="value"/> columns.</summary>
    public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);

    /// <summary>Puts the child <paramref name="view"/> in row <paramref name="row"/>.</summary>
    public void SetRow(IView view, int row) => SetRow((BindableObject)view, row);

    /// <summary>Puts the child <paramref name="view"/> in column <paramref name="column"/>.</summary>
    public void SetColumn(IView view, int column) => SetColumn((BindableObject)view, column);
}

/// <summary>The rows or columns of a grid.</summary>
public class DefinitionCollection<T> : IList<T> where T : BindableObject
{
    readonly List<T> items;

    /// <summary>A collection of the definitions given.</summary>
    protected DefinitionCollection(params T[] items) => this.items = [.. items];

    /// <inheritdoc/>
    public T this[int index] { get => items[index]; set => items[index] = value; }

    /// <inheritdoc/>
    public int Count => items.Count;

    /// <inheritdoc/>
    public bool IsReadOnly => false;

    /// <inheritdoc/>
    public void Add(T item) => items.Add(item);

    /// <inheritdoc/>
    public void Clear() => items.Clear();

    /// <inheritdoc/>
    public bool Contains(T item) => items.Contains(item);

    /// <inheritdoc/>
    public void CopyTo(T[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);

    /// <inheritdoc/>
    public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();

    /// <inheritdoc/>
    public int IndexOf(T item) => items.IndexOf(item);

    /// <inheritdoc/>
    public void Insert(int index, T item) => items.Insert(index, item);

    /// <inheritdoc/>
    public bool Remove(T item) => items.Remove(item);

    /// <inheritdoc/>
    public void RemoveAt(int index) => items.RemoveAt(index);
}

/// <summary>The rows of a grid.</summary>
public sealed class RowDefinitionCollection : DefinitionCollection<RowDefinition>
{
    /// <summary>A collection of the rows given.</summary>
    public RowDefinitionCollection(params RowDefinition[] definitions) : base(definitions) { }
}

/// <summary>The columns of a grid.</summary>
public sealed class ColumnDefinitionCollection : DefinitionCollection<ColumnDefinition>
{
    /// <summary>A collection of the columns given.</summary>
    public ColumnDefinitionCollection(params ColumnDefinition[] definitions) : base(definitions) { }
}

/// <summary>A row of a grid.</summary>
public sealed class RowDefinition : BindableObject
{
    /// <summary>Backs <see cref="Height"/>.</summary>
    public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(GridLength), typeof(RowDefinition), GridLength.Star);

    /// <summary>A row that takes one share of the space left.</summary>
    public RowDefinition() { }

    /// <summary>A row of the given height.</summary>
    public RowDefinition(GridLength height) => Height = height;

    /// <summary>The row's height.</summary>
    [TypeConverter(typeof(Converters.GridLengthTypeConverter))]
    public GridLength Height
    {
        get => (GridLength)GetValue(HeightProperty);
        set => SetValue(HeightProperty, value);
    }
}

/// <summary>A column of a grid.</summary>
public sealed class ColumnDefinition : BindableObject
{
    /// <summary>Backs <see cref="Width"/>.</summary>
    public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(GridLength), typeof(ColumnDefinition), GridLength.Star);

    /// <summary>A column that takes one share of the space left.</summary>
    public ColumnDefinition() { }

    /// <summary>A column of the given width.</summary>
    public ColumnDefinition(GridLength width) => Width = width;

    /// <summary>The column's width.</summary>
    [TypeConverter(typeof(Converters.GridLengthTypeConverter))]
    public GridLength Width
    {
        get => (GridLength)GetValue(WidthProperty);
        set => SetValue(WidthProperty, value);
    }
}

/// <summary>Converts "Auto,*,0.4*,53" to the rows of a grid.</summary>
public class RowDefinitionCollectionTypeConverter : Converters.StringTypeConverter
{
    /// <inheritdoc/>
    protected override object Convert(string text) =>
        ParseLengths(text) is { } lengths ? new RowDefinitionCollection([.. lengths.Select(l => new RowDefinition(l))]) : null;

    /// <summary>Reads a comma-separated list of grid lengths; null when one is none.</summary>
    internal static List<GridLength> ParseLengths(string text)
    {
        var lengths = new List<GridLength>();
        foreach (var part in text.Split(','))
        {
            if (Converters.GridLengthTypeConverter.Parse(part) is not { } length)
                return null;
            lengths.Add(length);
        }
        return lengths;
    }
}

/// <summary>Converts "Auto,*,0.4*,53" to the columns of a grid.</summary>
public class ColumnDefinitionCollectionTypeConverter : Converters.StringTypeConverter
{
    /// <inheritdoc/>
    protected override object Convert(string text) =>
        RowDefinitionCollectionTypeConverter.ParseLengths(text) is { } lengths ? new ColumnDefinitionCollection([.. lengths.Select(l => new ColumnDefinition(l))]) : null;
}

/// <summary>Adds children to a grid in a given cell.</summary>
public static class GridExtensions
{
    /// <summary>Adds <paramref name="view"/> to the grid in the cell at <paramref name="column"/> and <paramref name="row"/>.</summary>
    public static void Add(this Grid grid, IView view, int column = 0, int row = 0)
    {
        ArgumentNullException.ThrowIfNull(view);
        Grid.SetColumn((BindableObject)view, column);
        Grid.SetRow((BindableObject)view, row);
        grid.Add(view);
    }
}
