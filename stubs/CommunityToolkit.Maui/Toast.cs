// Stand-in for CommunityToolkit.Maui.Alerts.Toast (IToast, CommunityToolkit.Maui.Core.ToastDuration): the short
// message the phone shows at the bottom of the screen is printed on standard output as "toast: text".
namespace CommunityToolkit.Maui.Core
{
    /// <summary>How long a toast stays.</summary>
    public enum ToastDuration
    {
        /// <summary>About two seconds.</summary>
        Short,

        /// <summary>About three and a half seconds.</summary>
        Long,
    }

    /// <summary>A short message shown over the app.</summary>
    public interface IToast
    {
        /// <summary>Shows the message.</summary>
        Task Show(CancellationToken token = default);
    }
}

namespace CommunityToolkit.Maui.Alerts
{
    using CommunityToolkit.Maui.Core;

    /// <summary>A short message shown over the app.</summary>
    public class Toast : IToast
    {
        /// <summary>The message.</summary>
        public string Text { get; init; } = string.Empty;

        /// <summary>How long it stays.</summary>
        public ToastDuration Duration { get; init; }

        /// <summary>The text size.</summary>
        public double TextSize { get; init; }

        /// <summary>Creates a toast.</summary>
        public static IToast Make(string message, ToastDuration duration = ToastDuration.Short, double textSize = 14) =>
            new Toast { Text = message, Duration = duration, TextSize = textSize };

        /// <summary>Shows the message: prints "toast: text" on standard output.</summary>
        public Task Show(CancellationToken token = default)
        {
            token.ThrowIfCancellationRequested();
            Console.WriteLine($"toast: {Text}");
            return Task.CompletedTask;
        }
    }
}
