// Stand-in for CommunityToolkit.Maui.Core's toast types (ToastDuration, IToast).
namespace CommunityToolkit.Maui.Core;

public enum ToastDuration
{
    Short,
    Long
}

public interface IToast
{
    Task Show(CancellationToken token = default);
}
