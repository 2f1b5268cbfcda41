namespace PortalApp.Helpers;

/// <summary>
/// The screen orientation the page on screen asks the device for; Unknown leaves it to the device.
/// </summary>
public static class OrientationService
{
    public static DisplayOrientation Requested { get; private set; }

    public static void SetLandscape() => Requested = DisplayOrientation.Landscape;

    public static void Reset() => Requested = DisplayOrientation.Unknown;
}
