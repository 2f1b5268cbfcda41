/*
 * Runs the startup screen. It clears the saved user and checks a remote version file. It then
 * either downloads and installs an APK, or starts the data services and goes to the login route.
 * CheckVersion sets the updating flag, and InitializeAsync reads that flag afterward to decide
 * whether to continue. Any failure in the check or the download resets the flag, so startup goes
 * on offline. The page binds the observable properties, which are fed by the service progress
 * reporter and, during a download, by main-thread callbacks.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.ViewModels
{
    public partial class StartupPageViewModel : ObservableObject, IViewModel
    {
        /// <summary>
        /// The toolkit generates a public Progress property from this field that raises change
        /// notifications. The code assigns the generated properties, such as Progress and
        /// StatusText, rather than the fields.
        /// </summary>
        [ObservableProperty]
        private double progress = 0.0;

        [ObservableProperty]
        private string statusText = "Initializing...";

        [ObservableProperty]
        private string sectionText = "Initializing...";

        [ObservableProperty]
        private string labelText;

        [ObservableProperty]
        private bool progressBarsVisible = true;

        /// <summary>
        /// This is a fraction from 0 to 1, while DownloadProgressText holds the same value as a
        /// percentage.
        /// </summary>
        [ObservableProperty]
        private double downloadProgress = 0;

        [ObservableProperty]
        private string downloadProgressText = "0%";

        [ObservableProperty]
        private bool popupOpen;

        /// <summary>
        /// Set only once the user accepts an update. While it stays true, InitializeAsync neither
        /// starts services nor navigates away.
        /// </summary>
        private bool updating;

        private readonly string JsonUrl = "https://www.portal-updates.example/portal/App/version.json";

        private readonly IDataService dataService;
        private readonly IDataSyncService syncService;
        private readonly ISyncStateService syncStateService;

        public StartupPageViewModel(IDataService dataService, IDataSyncService syncService, ISyncStateService syncStateService)
        {
            this.dataService = dataService;
            this.syncService = syncService;
            this.syncStateService = syncStateService;
        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            // Yield makes the rest run asynchronously, so the caller of the command is not blocked
            // synchronously.
            await Task.Yield();

            Preferences.Remove("User");

            await CheckVersion();

            // If an update was launched, the app stays on this page. If the download failed, the
            // catch in CheckVersion has already reset updating to false.
            if (!updating)
            {
                await StartServicesAsync();
                await Task.Delay(500);
                await Shell.Current.GoToAsync("//login");
            }
        }

        // -----------------------------------------------------------------------
        // Version Check + Update Flow
        // -----------------------------------------------------------------------
        internal async Task CheckVersion()
        {
            try
            {
                using var client = new HttpClient();
                var json = await client.GetStringAsync(JsonUrl);
                var info = JsonSerializer.Deserialize<AppVersionInfo>(json);

                int remote = info.VersionCode;
                // A build string that is not numeric becomes 0, so any remote VersionCode above 0
                // offers an update.
                int local = Int32.TryParse(AppInfo.Current.BuildString, out int buildValue) ? buildValue : 0;

                if (local < remote)
                {
                    // For example, local 40 with MinBuild 41 is required and offers Update/Cancel.
                    // Local 41 with MinBuild 41 is optional and offers Update/Later.
                    bool isRequired = local < info.MinBuild;

                    bool shouldUpdate = isRequired
                        ? await Application.Current.Windows[0].Page.DisplayAlert(
                            "Update Available",
                            "An update is required to continue using the app, please update.",
                            "Update",
                            "Cancel")
                        : await Application.Current.Windows[0].Page.DisplayAlert(
                            "Update Available",
                            "An optional update is available for Portal App.",
                            "Update",
                            "Later");

                    if (shouldUpdate)
                    {
                        updating = true;
                        ProgressBarsVisible = false;

                        string apkPath = await DownloadApkAsync(info.ApkUrl, "PortalApp");
                        LaunchApk(apkPath);
                    }
                    else if (isRequired)
                    {
                        // Declining a required update closes the app instead of continuing to
                        // login.
                        Application.Current.Quit();
                    }
                }
            }
            catch (Exception)
            {
                // Silent fail — offline mode allowed
                updating = false;
                PopupOpen = false;
                ProgressBarsVisible = true;
            }
        }

        // -----------------------------------------------------------------------
        // APK Downloader
        // -----------------------------------------------------------------------
        private async Task<string> DownloadApkAsync(string url, string fileName)
        {
            try
            {
                await Task.Delay(100);
                PopupOpen = true;
                DownloadProgress = 0;

                using var client = new HttpClient();

                // ResponseHeadersRead returns once the headers arrive, so the APK body is streamed
                // to disk rather than buffered whole in memory.
                using var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
                response.EnsureSuccessStatusCode();

                // A missing Content-Length gives -1, which turns off progress reporting. Only the
                // final 1.0 is then shown.
                long totalBytes = response.Content.Headers.ContentLength ?? -1;
                bool canReportProgress = totalBytes > 0;
                string filePath = Path.Combine(FileSystem.AppDataDirectory, fileName);

                await using var download = await response.Content.ReadAsStreamAsync();
                await using var output = File.Create(filePath);

                byte[] buffer = new byte[131072];
                long totalRead = 0;
                int bytesRead;
                DateTime lastUpdateTime = DateTime.Now;
                double lastPercent = 0;

                while ((bytesRead = await download.ReadAsync(buffer.AsMemory())) > 0)
                {
                    await output.WriteAsync(buffer.AsMemory(0, bytesRead));
                    totalRead += bytesRead;

                    if (canReportProgress)
                    {
                        double percent = (double)totalRead / totalBytes * 100.0;
                        // Throttles UI updates. With 10,000,000 total bytes and 2,000,000 read,
                        // percent is 20.0. It is posted only if over 150 ms have passed or it is
                        // at least one point above the last posted value.
                        if ((DateTime.Now - lastUpdateTime).TotalMilliseconds > 150 || (percent - lastPercent) >= 1.0)
                        {
                            lastUpdateTime = DateTime.Now;
                            lastPercent = percent;

                            // The loop continues on whatever thread the awaits resume on, so bound
                            // properties are set on the main thread.
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                DownloadProgress = percent / 100.0;
                                DownloadProgressText = percent.ToString("f1") + "%";
                            });
                        }
                    }
                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    DownloadProgress = 1.0;
                    PopupOpen = false;
                });

                return filePath;
            }
            catch (Exception)
            {
                // The exception reaches the catch in CheckVersion, which resets the update state.
                throw;
            }
        }

        // -----------------------------------------------------------------------
        // APK Installer
        // -----------------------------------------------------------------------
        public void LaunchApk(string filePath)
        {
            var context = Android.App.Application.Context;
            var javaFile = new Java.IO.File(filePath);

            // A missing file ends the method silently, and the app stays on the startup page.
            if (!javaFile.Exists())
                return;

            // The authority must match the one the FileProvider is registered under, or
            // GetUriForFile throws.
            var apkUri = AndroidX.Core.Content.FileProvider.GetUriForFile(
                context,
                context.PackageName + ".fileprovider",
                javaFile);

            var intent = new Android.Content.Intent(Android.Content.Intent.ActionInstallPackage);
            intent.SetDataAndType(apkUri, "application/vnd.android.package-archive");
            // NewTask is needed because the activity is started from the application context
            // rather than an Activity.
            intent.AddFlags(Android.Content.ActivityFlags.NewTask);
            // This lets the package installer read the content URI returned by the FileProvider.
            intent.AddFlags(Android.Content.ActivityFlags.GrantReadUriPermission);

            context.StartActivity(intent);
        }

        private async Task StartServicesAsync()
        {
            // Progress<T> posts reports to the context it was created on, so these property sets
            // reach the UI thread.
            var progressReporter = new Progress<(double, string, string)>(report =>
            {
                Progress = report.Item1;
                SectionText = report.Item2;
                StatusText = report.Item3;
            });

            // Initialize services
            Progress = await dataService.InitializeAsync(progressReporter, Progress, 0.25);
            // Each service receives the running Progress value and a 0.25 share. Its returned
            // value becomes the starting point for the next call.
            Progress = await syncStateService.InitializeAsync(progressReporter, Progress, 0.25);
            try
            {
                Progress = await syncService.InitializeAsync(progressReporter, Progress, 0.25);
            }
            catch (Exception ex)
            {
                // The server could not be reached: the tablet goes on with its local data.
                StatusText = ex.Message;
            }
            // This runs even when the sync initialization above failed.
            Progress = await syncService.StartSyncServices(progressReporter, Progress, 0.25);

            SectionText = "";
            StatusText = "Starting...";
        }
    }

}
