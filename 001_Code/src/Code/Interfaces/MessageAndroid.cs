/*
 * Shows a CommunityToolkit toast with text size 14, long or short; Show isn't awaited, so both
 * methods return at once, and the never-cancelled token lets each toast run its full duration.
 */
using CommunityToolkit.Maui.Alerts;

namespace ResumeManagerApp.Code.Interfaces;

public static class MessageAndroid
{
    public static void LongAlert(string message)
    {
        CancellationTokenSource cancellationTokenSource = new();
        var toast = Toast.Make(message, CommunityToolkit.Maui.Core.ToastDuration.Long, 14);
        toast.Show(cancellationTokenSource.Token);
    }

    public static void ShortAlert(string message)
    {
        CancellationTokenSource cancellationTokenSource = new();
        var toast = Toast.Make(message, CommunityToolkit.Maui.Core.ToastDuration.Short, 14);
        toast.Show(cancellationTokenSource.Token);
    }
}
