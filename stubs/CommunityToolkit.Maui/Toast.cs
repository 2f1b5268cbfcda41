// Stand-in for CommunityToolkit.Maui.Alerts.Toast: there is no screen to float it on, so showing a
// toast prints its text.
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Alerts;

public class Toast : IToast
{
    public string Text { get; init; } = string.Empty;
    public ToastDuration Duration { get; init; }
    public double TextSize { get; init; }

    public static IToast Make(string message, ToastDuration duration = ToastDuration.Short, double textSize = 14) =>
        new Toast { Text = message, Duration = duration, TextSize = textSize };

    public Task Show(CancellationToken token = default)
    {
        Console.WriteLine($"[toast] {Text}");
        return Task.CompletedTask;
    }
}
