using System.Net;
using System.Net.Sockets;

namespace PortalApp.Helpers;

/// <summary>
/// Who this tablet is: its device name (the server's @userId for every push and pull), its
/// address on the network and the user signed in on it.
/// </summary>
public static class DeviceManager
{
    /// <summary>
    /// The device's name; starts on one machine add their AppConfig.LocalAddress to tell themselves apart.
    /// </summary>
    public static string DeviceName => AppConfig.LocalAddress is null ? DeviceInfo.Current.Name : $"{DeviceInfo.Current.Name}@{AppConfig.LocalAddress}";

    /// <summary>
    /// Starts as AppConfig.LocalAddress, else the host's first IPv4 address; the UDP listener sets it
    /// to the address its own handshake arrives from.
    /// </summary>
    public static string IpAddress { get; set; } = AppConfig.LocalAddress ??
        (Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? IPAddress.Loopback).ToString();

    public static string User => Preferences.Get("User", string.Empty);
}
