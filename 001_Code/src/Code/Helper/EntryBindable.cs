namespace ResumeManagerApp.Code.Helper;

/// <summary>
/// Erzeugt für die übergebene Entry ein Bindbares Property
/// </summary>
public class EntryBindable : BindableObject
{
    /// <summary>
    /// Gibt den Namen der von der Entry repräsentierten Property an
    /// </summary>
    public string EntryName
    {
        // Change notifications carry the registered name "EntryName", so it must match this
        // property's name. The default is null and the mode is OneWay.
        get => (string)GetValue(EntryNameProperty);
        set => SetValue(EntryNameProperty, value);
    }

    /// <summary>
    /// Definiert ein Bindbares Property
    /// </summary>
    public static readonly BindableProperty EntryNameProperty =
        BindableProperty.Create("EntryName", typeof(string), typeof(EntryBindable), null, BindingMode.OneWay);
}
