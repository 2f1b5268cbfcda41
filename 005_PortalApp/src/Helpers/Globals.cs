namespace PortalApp.Helpers;

public static class Globals
{
    /// <summary>The warehouse site this tablet works for, shown in the flyout's header.</summary>
    public static string CurrentHomeSite { get; set; } = string.Empty;
}
