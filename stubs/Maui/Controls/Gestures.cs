// Stand-in for Microsoft.Maui.Controls.GestureRecognizer and TapGestureRecognizer: SendTapped() taps, as a finger does
// (Tapped fires, then Command runs when it can execute).
using System.Windows.Input;

namespace Microsoft.Maui.Controls;

/// <summary>The base of gesture recognizers.</summary>
public class GestureRecognizer : Element, IGestureRecognizer
{
}

/// <summary>Recognizes taps on the view or span it belongs to.</summary>
public sealed class TapGestureRecognizer : GestureRecognizer
{
    /// <summary>Backs <see cref="Command"/>.</summary>
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TapGestureRecognizer), null);

    /// <summary>Backs <see cref="CommandParameter"/>.</summary>
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TapGestureRecognizer), null);

    /// <summary>Run on a tap when it can execute.</summary>
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

    /// <summary>Passed to <see cref="Command"/> and in <see cref="TappedEventArgs.Parameter"/>.</summary>
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

    /// <summary>Raised on a tap.</summary>
    public event EventHandler<TappedEventArgs> Tapped;

    /// <summary>Taps: raises <see cref="Tapped"/> with <paramref name="sender"/> (the tapped view), then runs <see cref="Command"/>
    /// when it can execute. A tap on a disabled view does nothing.</summary>
    public void SendTapped(View sender)
    {
        if (sender is { IsEnabled: false })
            return;
        var parameter = CommandParameter;
        Tapped?.Invoke(sender ?? (object)Parent, new(parameter));
        if (Command?.CanExecute(parameter) == true)
            Command.Execute(parameter);
    }
}
