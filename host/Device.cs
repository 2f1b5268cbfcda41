// The device's part of MAUI Essentials on this machine, as Android gives it to the app:
// preferences and secure storage kept in files, the app's folders, the display, the device, the network, and the main thread.
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace PortalApp.Host
{
    static class Device
    {
        // Essentials' hooks for a platform are internal: call them by reflection.
        public static void Setup(string dataDir, MainLoop loop)
        {
            // Setup runs this first so that the folder exists before anything writes into it:
            // FilePreferences creates its file there on its first Save, and File.WriteAllText
            // would fail without the folder.
            Directory.CreateDirectory(dataDir);
            Hook(typeof(Preferences), "SetDefault", new FilePreferences(Path.Combine(dataDir, "preferences.json")));
            // Secure storage reuses the preferences machinery but keeps its own JSON file. It
            // stores everything under the null shared name.
            Hook(typeof(SecureStorage), "SetDefault", new FileSecureStorage(new FilePreferences(Path.Combine(dataDir, "securestorage.json"))));
            Hook(typeof(FileSystem), "SetCurrent", new HostFileSystem(dataDir));
            // The same HostDevice object answers for the display, device info, connectivity and
            // app info.
            var device = new HostDevice();
            Hook(typeof(DeviceDisplay), "SetCurrent", device);
            Hook(typeof(DeviceInfo), "SetCurrent", device);
            Hook(typeof(Connectivity), "SetCurrent", device);
            Hook(typeof(Microsoft.Maui.ApplicationModel.AppInfo), "SetCurrent", device);
            // The first delegate reports whether the caller is already on the loop's thread. The
            // second queues the action on that loop.
            Hook(typeof(Microsoft.Maui.ApplicationModel.MainThread), "SetCustomImplementation",
                new Func<bool>(() => !loop.IsDispatchRequired), new Action<Action>(a => loop.Dispatch(a)));
            DispatcherProvider.SetCurrent(loop);
            DependencyService.Register<Microsoft.Maui.Controls.Internals.IFontNamedSizeService, FontSizes>();
        }

        /// <summary>
        /// The method is looked up by name alone among static non-public methods. The args are
        /// passed positionally, so they must match its parameters in order.
        /// </summary>
        static void Hook(Type type, string method, params object[] args) =>
            type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
    }

    /// <summary>
    /// Every shared-name group is loaded once at construction and held in memory. The whole file is
    /// rewritten after each change. Values are stored as invariant-culture strings, so a file reads
    /// back the same whatever the current culture is.
    /// </summary>
    sealed class FilePreferences : IPreferences
    {
        readonly string file;
        /// <summary>
        /// The outer key is the shared name, with "" for null, and the inner key is the preference
        /// key. The same dictionary also serves as the lock for every member.
        /// </summary>
        readonly Dictionary<string, Dictionary<string, string>> all;

        public FilePreferences(string file)
        {
            this.file = file;
            // A missing file gives an empty store. The file only appears at the first Save.
            all = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(file)) : new();
        }

        /// <summary>
        /// Callers hold the lock. A group that is asked for and missing is created and added to
        /// all, so even ContainsKey on an unknown name adds an empty group, which is written at the
        /// next Save.
        /// </summary>
        Dictionary<string, string> Shared(string name) => all.TryGetValue(name ?? "", out var d) ? d : all[name ?? ""] = new();

        public bool ContainsKey(string key, string sharedName) { lock (all) return Shared(sharedName).ContainsKey(key); }

        public void Remove(string key, string sharedName) { lock (all) { Shared(sharedName).Remove(key); Save(); } }

        public void Clear(string sharedName) { lock (all) { Shared(sharedName).Clear(); Save(); } }

        public void Set<T>(string key, T value, string sharedName)
        {
            lock (all)
            {
                // Setting null removes the key, so a later Get returns its defaultValue. A
                // DateTime is stored as its ToBinary long, which keeps its Kind. A DateTimeOffset
                // uses the round-trip "O" form. Anything else goes through Convert.ToString, so
                // 1.5 is stored as "1.5" and true as "True".
                if (value is null)
                    Shared(sharedName).Remove(key);
                else
                    Shared(sharedName)[key] = value switch
                    {
                        DateTime d => d.ToBinary().ToString(CultureInfo.InvariantCulture),
                        DateTimeOffset o => o.ToString("O"),
                        _ => Convert.ToString(value, CultureInfo.InvariantCulture),
                    };
                // Saving inside the lock stops two writers from interleaving their file writes.
                Save();
            }
        }

        public T Get<T>(string key, T defaultValue, string sharedName)
        {
            lock (all)
            {
                // A present key always wins. defaultValue is used only when the key is absent.
                if (!Shared(sharedName).TryGetValue(key, out var s))
                    return defaultValue;
                if (typeof(T) == typeof(DateTime))
                    return (T)(object)DateTime.FromBinary(long.Parse(s, CultureInfo.InvariantCulture));
                if (typeof(T) == typeof(DateTimeOffset))
                    return (T)(object)DateTimeOffset.Parse(s, CultureInfo.InvariantCulture);
                // This mirrors Set. ChangeType with the invariant culture turns "1.5" back into a
                // double 1.5 and "True" into a bool. For T string, it hands back the stored text.
                return (T)Convert.ChangeType(s, typeof(T), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The whole dictionary is serialized on every call, including when Remove found nothing to
        /// remove.
        /// </summary>
        void Save() => File.WriteAllText(file, JsonSerializer.Serialize(all));
    }

    // Android encrypts secure storage with a key in its keystore; this machine has none, so it is a file of its own.
    sealed class FileSecureStorage(FilePreferences store) : ISecureStorage
    {
        /// <summary>
        /// A missing key comes back as null.
        /// </summary>
        public Task<string> GetAsync(string key) => Task.FromResult(store.Get<string>(key, null, null));

        public Task SetAsync(string key, string value) { store.Set(key, value, null); return Task.CompletedTask; }

        /// <summary>
        /// It reports whether the key was there, checked before removing it. The check and the
        /// removal are two separately locked calls.
        /// </summary>
        public bool Remove(string key) { var had = store.ContainsKey(key, null); store.Remove(key, null); return had; }

        /// <summary>
        /// Clearing the null group removes every key that SetAsync has stored.
        /// </summary>
        public void RemoveAll() => store.Clear(null);
    }

    sealed class HostFileSystem(string dataDir) : IFileSystem
    {
        /// <summary>
        /// CreateDirectory also accepts a folder that already exists. Both full paths are resolved
        /// once, when the object is built.
        /// </summary>
        public string AppDataDirectory { get; } = Directory.CreateDirectory(Path.Combine(dataDir, "files")).FullName;
        public string CacheDirectory { get; } = Directory.CreateDirectory(Path.Combine(dataDir, "cache")).FullName;

        // The app package's files are those copied beside the program.
        public Task<Stream> OpenAppPackageFileAsync(string filename) =>
            Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

        /// <summary>
        /// Package files are looked up relative to the program's base directory.
        /// </summary>
        public Task<bool> AppPackageFileExistsAsync(string filename) =>
            Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
    }

    // A landscape Android tablet on the warehouse's network, with the app installed as its assembly's version.
    sealed class HostDevice : IDeviceDisplay, IDeviceInfo, IConnectivity, Microsoft.Maui.ApplicationModel.IAppInfo
    {
        /// <summary>
        /// The name and version come from the assembly that holds MauiProgram, read once.
        /// </summary>
        static readonly AssemblyName App = typeof(PortalApp.MauiProgram).Assembly.GetName();
        public string PackageName => App.Name;
        /// <summary>
        /// These are implemented explicitly because IDeviceInfo also declares Name, Version and
        /// VersionString. The same property names then give the app's values through IAppInfo and
        /// the machine's values through IDeviceInfo.
        /// </summary>
        string Microsoft.Maui.ApplicationModel.IAppInfo.Name => App.Name;
        string Microsoft.Maui.ApplicationModel.IAppInfo.VersionString => App.Version.ToString(3);
        Version Microsoft.Maui.ApplicationModel.IAppInfo.Version => App.Version;
        public string BuildString => App.Version.Revision.ToString(CultureInfo.InvariantCulture);
        public void ShowSettingsUI() { }
        public AppTheme RequestedTheme => AppTheme.Light;
        public Microsoft.Maui.ApplicationModel.AppPackagingModel PackagingModel => Microsoft.Maui.ApplicationModel.AppPackagingModel.Packaged;
        public Microsoft.Maui.ApplicationModel.LayoutDirection RequestedLayoutDirection => Microsoft.Maui.ApplicationModel.LayoutDirection.LeftToRight;

        public bool KeepScreenOn { get; set; }
        /// <summary>
        /// The display is 1920 by 1200 at density 1 and 60 Hz. It never changes, and
        /// MainDisplayInfoChanged is never raised.
        /// </summary>
        public DisplayInfo MainDisplayInfo { get; } = new(1920, 1200, 1, DisplayOrientation.Landscape, DisplayRotation.Rotation0, 60);
        public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged;

        public string Model => "host";
        public string Manufacturer => "host";
        public string Name => Environment.MachineName;
        public string VersionString => Environment.OSVersion.VersionString;
        public Version Version => Environment.OSVersion.Version;
        /// <summary>
        /// Code that branches on DeviceInfo.Platform takes its Android branch, even though Name and
        /// Version describe the host machine.
        /// </summary>
        public DevicePlatform Platform => DevicePlatform.Android;
        public DeviceIdiom Idiom => DeviceIdiom.Tablet;
        public DeviceType DeviceType => DeviceType.Virtual;

        /// <summary>
        /// The network always reports Internet over WiFi, and ConnectivityChanged is never raised.
        /// </summary>
        public NetworkAccess NetworkAccess => NetworkAccess.Internet;
        public IEnumerable<ConnectionProfile> ConnectionProfiles { get; } = new[] { ConnectionProfile.WiFi };
        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }

    // Android's sizes for the named font sizes (Small, Large ...) that the XAML sets.
    sealed class FontSizes : Microsoft.Maui.Controls.Internals.IFontNamedSizeService
    {
        /// <summary>
        /// targetElementType and useOldSizes are ignored. Default and Small fall through to 14.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Body or NamedSize.Subtitle => 16,
            NamedSize.Title => 24,
            NamedSize.Header => 96,
            NamedSize.Caption => 12,
            _ => 14,
        };
    }

    // The main thread: one thread that runs posted work in turn, as Android's main looper does.
    sealed class MainLoop : SynchronizationContext, IDispatcher, IDispatcherProvider
    {
        /// <summary>
        /// Any thread may add work to this first-in, first-out queue, but only the loop thread
        /// takes it off.
        /// </summary>
        readonly BlockingCollection<Action> queue = new();
        readonly Thread thread;
        /// <summary>
        /// Starting at construction time means IsIdle waits quietMs after start-up even when no
        /// work has come.
        /// </summary>
        long lastRun = Environment.TickCount64;
        bool running;

        // Runs after each piece of work, as the platform draws after each message.
        public Action Render;

        public MainLoop()
        {
            // As a background thread, it does not keep the process alive once the input loop has
            // ended.
            thread = new Thread(Loop) { Name = "main", IsBackground = true };
            thread.Start();
        }

        void Loop()
        {
            // With this context installed on its own thread, an await started there resumes
            // through Post, back on this queue.
            SetSynchronizationContext(this);
            foreach (var work in queue.GetConsumingEnumerable())
            {
                running = true;
                // Render runs only when the work succeeds. An exception skips Render, is printed
                // to standard error, and the loop goes on to the next item.
                try { work(); Render?.Invoke(); }
                catch (Exception e) { Console.Error.WriteLine(e); }
                running = false;
                lastRun = Environment.TickCount64;
            }
        }

        // No work waits or ran in the last quietMs.
        public bool IsIdle(int quietMs) => queue.Count == 0 && !running && Environment.TickCount64 - lastRun >= quietMs;

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        public bool IsDispatchRequired => Thread.CurrentThread != thread;

        /// <summary>
        /// Work is queued even when the caller is already on the loop thread. It runs after
        /// everything already waiting.
        /// </summary>
        public bool Dispatch(Action action) { queue.Add(action); return true; }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            // The delay runs off the loop, so the loop keeps working meanwhile. The action is
            // queued only when the delay ends.
            Task.Delay(delay).ContinueWith(_ => queue.Add(action));
            return true;
        }

        public IDispatcherTimer CreateTimer() => new LoopTimer(this);

        public IDispatcher GetForCurrentThread() => this;
    }

    /// <summary>
    /// A thread-pool timer fires, and each tick is sent through the loop so that Tick handlers run
    /// on the main thread.
    /// </summary>
    sealed class LoopTimer(MainLoop loop) : IDispatcherTimer
    {
        Timer timer;
        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => timer != null;
        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            // Interval is read only here, so a later change needs a restart. For example, 500 ms
            // repeating gives a first tick at 500 ms and then one every 500 ms. A one-shot timer
            // gets an infinite period.
            timer = new Timer(_ => loop.Dispatch(OnTick), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }

        void OnTick()
        {
            // A tick already queued when Stop ran is dropped here.
            if (timer == null)
                return;
            // A one-shot timer stops before raising Tick, so IsRunning is false inside the
            // handler, and the handler may call Start again.
            if (!IsRepeating)
                Stop();
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}
