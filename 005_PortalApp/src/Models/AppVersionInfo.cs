namespace PortalApp.Models;

/// <summary>
/// The published app version, as the update server's version.json gives it.
/// </summary>
public class AppVersionInfo
{
    public int VersionCode { get; set; }
    public int MinBuild { get; set; }
    public string ApkUrl { get; set; }
}
