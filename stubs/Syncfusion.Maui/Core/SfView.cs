// Stand-in for Syncfusion.Maui.Core.SfView, the base of Syncfusion's .NET MAUI controls: a view that holds child views.
namespace Syncfusion.Maui.Core;

/// <summary>A Syncfusion control: a view whose <see cref="Layout.Children"/> are its parts.</summary>
public abstract class SfView : Layout
{
}
