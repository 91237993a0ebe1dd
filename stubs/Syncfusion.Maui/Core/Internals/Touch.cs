// Stand-in for Syncfusion.Maui.Core.Internals touch types: ITouchListener, PointerEventArgs, PointerActions, DispatcherUtils.
namespace Syncfusion.Maui.Core.Internals;

/// <summary>What a pointer did.</summary>
public enum PointerActions
{
    /// <summary>Pressed down.</summary>
    Pressed,

    /// <summary>Moved while down or hovering.</summary>
    Moved,

    /// <summary>Lifted.</summary>
    Released,

    /// <summary>Cancelled by the system.</summary>
    Cancelled,

    /// <summary>Entered the view.</summary>
    Entered,

    /// <summary>Left the view.</summary>
    Exited,
}

/// <summary>One touch: which pointer, what it did, where.</summary>
public class PointerEventArgs : EventArgs
{
    /// <summary>Creates the touch data.</summary>
    public PointerEventArgs(long pointerId, PointerActions action, Point touchPoint)
    {
        PointerId = pointerId;
        Action = action;
        TouchPoint = touchPoint;
    }

    /// <summary>The pointer's id.</summary>
    public long PointerId { get; }

    /// <summary>What the pointer did.</summary>
    public PointerActions Action { get; }

    /// <summary>Where, in the view's coordinates.</summary>
    public Point TouchPoint { get; }
}

/// <summary>Receives the touches of a view.</summary>
public interface ITouchListener
{
    /// <summary>Called for each touch.</summary>
    void OnTouch(PointerEventArgs e);
}

/// <summary>Runs work on an element's dispatcher.</summary>
public static class DispatcherUtils
{
    /// <summary>Runs <paramref name="action"/> on <paramref name="bindable"/>'s dispatcher, or at once when it has none.</summary>
    public static void Dispatch(BindableObject bindable, Action action)
    {
        if (bindable?.Dispatcher is { } dispatcher)
            dispatcher.Dispatch(action);
        else
            action();
    }
}
