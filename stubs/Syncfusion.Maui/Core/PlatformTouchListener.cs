// Stand-in for Syncfusion.Maui.Core.PlatformTouchListener: hands a view's touches to an ITouchListener.
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Core;

/// <summary>Listens to the touches of one view and passes them to <see cref="Listener"/>.</summary>
public class PlatformTouchListener
{
    /// <summary>Creates a listener for <paramref name="view"/>.</summary>
    public PlatformTouchListener(IView view) => View = view;

    /// <summary>The view whose touches are passed on.</summary>
    public IView View { get; private set; }

    /// <summary>The receiver of the touches.</summary>
    public ITouchListener Listener { get; set; }

    /// <summary>Starts listening to <paramref name="view"/>.</summary>
    public void RegisterTouchEvent(IView view) => View = view;
}
