// Stand-in for CommunityToolkit.Maui.Core.StatusBarStyle: the colour of the system bar's icons.
namespace CommunityToolkit.Maui.Core;

public enum StatusBarStyle
{
    Default,
    LightContent,
    DarkContent
}
