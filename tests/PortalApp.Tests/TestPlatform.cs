using System.Reflection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace PortalApp.Tests;

/// <summary>
/// The device's part for the tests, as the host gives it: Essentials' platform hooks are internal,
/// so they are set by reflection. Files live under a temp folder, preferences in memory, and the
/// network counts as connected. SQL Server entries point at a closed local port.
/// </summary>
public static class TestPlatform
{
    // The Android stand-in keeps shared storage beside the data folder, so both go in one temp folder.
    public static readonly string DataDirectory = Directory.CreateDirectory(Path.Combine(Directory.CreateTempSubdirectory("portalapp-tests").FullName, "appdata")).FullName;
    public static readonly MemoryPreferences Preferences = new();

    static TestPlatform()
    {
        Hook(typeof(FileSystem), "SetCurrent", new TempFileSystem());
        Hook(typeof(Microsoft.Maui.Storage.Preferences), "SetDefault", Preferences);
        Hook(typeof(DeviceInfo), "SetCurrent", new TestDevice());
        Hook(typeof(Connectivity), "SetCurrent", new Online());
        SQLitePCL.Batteries_V2.Init();
        foreach (var name in AppConfig.ConnectionStrings.Keys.ToList())
            AppConfig.ConnectionStrings[name] = "Server=tcp:127.0.0.1,1;Database=test;User ID=u;Password=p;Encrypt=False;Connect Timeout=2;ConnectRetryCount=0";
        AppConfig.BroadcastAddress = "127.0.0.1";
    }

    public static void Init() { }

    static void Hook(Type type, string method, object impl) =>
        type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!.Invoke(null, [impl]);

    public sealed class MemoryPreferences : IPreferences
    {
        readonly Dictionary<string, object> _values = new();
        public bool ContainsKey(string key, string sharedName = null) => _values.ContainsKey(key);
        public void Remove(string key, string sharedName = null) => _values.Remove(key);
        public void Clear(string sharedName = null) => _values.Clear();
        public void Set<T>(string key, T value, string sharedName = null) => _values[key] = value;
        public T Get<T>(string key, T defaultValue, string sharedName = null) => _values.TryGetValue(key, out var v) ? (T)v : defaultValue;
    }

    sealed class TempFileSystem : IFileSystem
    {
        public string CacheDirectory => DataDirectory;
        public string AppDataDirectory => DataDirectory;
        public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(Path.Combine(DataDirectory, filename)));
        public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(Path.Combine(DataDirectory, filename)));
    }

    sealed class TestDevice : IDeviceInfo
    {
        public string Model => "Test";
        public string Manufacturer => "Test";
        public string Name => "Whs-Tab99";
        public string VersionString => "1.0";
        public Version Version => new(1, 0);
        public DevicePlatform Platform => DevicePlatform.Android;
        public DeviceIdiom Idiom => DeviceIdiom.Tablet;
        public DeviceType DeviceType => DeviceType.Virtual;
    }

    /// <summary>What the network reports; the sync tests take the tablet offline.</summary>
    public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;

    sealed class Online : IConnectivity
    {
        public IEnumerable<ConnectionProfile> ConnectionProfiles => [ConnectionProfile.WiFi];
        public NetworkAccess NetworkAccess => TestPlatform.NetworkAccess;
        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
    }
}
