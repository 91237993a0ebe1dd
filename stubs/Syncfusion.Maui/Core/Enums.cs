// Stand-in for the Syncfusion.Maui.Core enums the app calls: ContainerType (SfTextInputLayout) and ImageFileFormat (SfSignaturePad).
namespace Syncfusion.Maui.Core;

/// <summary>How an <see cref="SfTextInputLayout"/> draws its container.</summary>
public enum ContainerType
{
    /// <summary>A filled box with an underline.</summary>
    Filled,

    /// <summary>An outlined box.</summary>
    Outlined,
}

/// <summary>The image format of a saved drawing.</summary>
public enum ImageFileFormat
{
    /// <summary>Portable Network Graphics.</summary>
    Png,
}
