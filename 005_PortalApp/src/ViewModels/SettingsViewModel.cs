/*
 * Loads the user's settings from Preferences and the saved-user list, and writes each change
 * straight back through the generated property-changed hooks. Sync health comes from the sync
 * service and the local sync queue. On load, the theme, fullscreen and navigation values are set
 * through their backing fields, so loading does not re-run those hooks. The picture is copied into
 * app data, and its path is stored in the JSON list of saved users. A password change checks the
 * old hash on the local user record. Update checks and download progress belong to the injected
 * start page view model, whose property changes are relayed here.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.AspNet.Identity;
using PortalApp.Interfaces;
using PortalApp.Models;
using System.Collections.ObjectModel;
using System.Text.Json;

namespace PortalApp.ViewModels;

/// <summary>
/// The signed-in user's picture and password, the app's theme, fullscreen and navigation
/// preferences, and the version and sync state of this tablet.
/// </summary>
public partial class SettingsViewModel : ObservableObject, IViewModel
{
    private readonly IDataService _dataService;
    private readonly IDataSyncService _syncService;
    private readonly StartupPageViewModel _startup;

    /// <summary>
    /// Raised when the navigation preference changes, so the page can reformat itself.
    /// </summary>
    public event EventHandler NavModeChanged;

    public List<string> ThemeList { get; } = ["Light", "Dark"];
    public List<string> FullscreenModes { get; } = ["On", "Off"];
    public List<string> NavigationModes { get; } = ["Tabbed Nav", "Side Nav"];

    [ObservableProperty] private string user;
    [ObservableProperty] private string userImagePath;
    [ObservableProperty] private string currentTheme;
    [ObservableProperty] private string fullscreenMode;
    [ObservableProperty] private string navMode;
    [ObservableProperty] private string appVersion;
    [ObservableProperty] private string appBuild;
    [ObservableProperty] private string lastSyncTime;
    [ObservableProperty] private string syncStatusText;
    [ObservableProperty] private Color statusColor;
    [ObservableProperty] private int pendingSyncCount;
    [ObservableProperty] private bool isRefreshing;
    [ObservableProperty] private bool passwordPopupOpen;
    [ObservableProperty] private string currentPassword;
    [ObservableProperty] private string newPassword;
    [ObservableProperty] private string newPasswordConfirm;

    // The update check and download are the start page's; their progress shows here too.
    public bool PopupOpen => _startup.PopupOpen;
    public double DownloadProgress => _startup.DownloadProgress;
    public string DownloadProgressText => _startup.DownloadProgressText;

    public SettingsViewModel(IDataService dataService, IDataSyncService syncService, StartupPageViewModel startup)
    {
        _dataService = dataService;
        _syncService = syncService;
        _startup = startup;
        // Every property name from the start page is re-raised unchanged, so bindings to this view
        // model's PopupOpen and download properties refresh.
        _startup.PropertyChanged += (_, e) => OnPropertyChanged(e.PropertyName);
    }

    [RelayCommand]
    public async Task InitializeAsync()
    {
        User = Preferences.Get("User", string.Empty);
        // Null when the user is not in the saved list, which leaves the default picture.
        UserImagePath = SavedUsers().FirstOrDefault(u => string.Equals(u.UserName, User, StringComparison.OrdinalIgnoreCase))?.ImagePath;
        // Backing fields are set directly so the Changed hooks below do not fire on load; firing
        // them would write the preferences back, reapply the theme and raise NavModeChanged. The
        // three notifications that follow update the pickers instead.
        currentTheme = Preferences.Get("app_theme", "Light");
        // The stored flag defaults to true, which is shown as "On".
        fullscreenMode = Preferences.Get("Fullscreen", true) ? "On" : "Off";
        navMode = Preferences.Get("NavPreference", "Tabbed Nav");
        OnPropertyChanged(nameof(CurrentTheme));
        OnPropertyChanged(nameof(FullscreenMode));
        OnPropertyChanged(nameof(NavMode));
        AppVersion = AppInfo.Current.VersionString;
        AppBuild = AppInfo.Current.BuildString;
        await RefreshSyncState();
    }

    [RelayCommand]
    private async Task RefreshPage()
    {
        await RefreshSyncState();
        IsRefreshing = false;
    }

    private async Task RefreshSyncState()
    {
        var ticks = Preferences.Get("LastSyncTime", 0L);
        // A stored value of 0 means no sync has been recorded; otherwise the ticks are shown in
        // the culture's short date and time form.
        LastSyncTime = ticks == 0 ? "Never" : new DateTime(ticks).ToString("g");
        var status = _syncService.GetSyncStatus();
        SyncStatusText = status.ToString();
        // Healthy is green, Delayed is orange, and any other status is red.
        StatusColor = status switch { SyncStatus.Healthy => Colors.Green, SyncStatus.Delayed => Colors.Orange, _ => Colors.Red };
        // The pending count is the number of rows in the local sync queue table.
        PendingSyncCount = (await _dataService.GetLocalTableAsync<SyncQueue>()).Count;
    }

    partial void OnCurrentThemeChanged(string value)
    {
        // Values that do not parse as an AppTheme are neither saved nor applied; "Light" and
        // "Dark" from ThemeList map to the matching members.
        if (!Enum.TryParse<AppTheme>(value, out var theme))
            return;
        Preferences.Set("app_theme", value);
        Application.Current.UserAppTheme = theme;
    }

    // Read by the Android activity when it starts.
    partial void OnFullscreenModeChanged(string value) => Preferences.Set("Fullscreen", value == "On");

    partial void OnNavModeChanged(string value)
    {
        // The preference is saved before the event is raised, so a handler that reads it sees the
        // new value.
        Preferences.Set("NavPreference", value);
        NavModeChanged?.Invoke(this, EventArgs.Empty);
    }

    [RelayCommand]
    private async Task BrowseImages() => await SetImage(await MediaPicker.Default.PickPhotoAsync());

    [RelayCommand]
    private async Task TakePicture() => await SetImage(await MediaPicker.Default.CapturePhotoAsync());

    [RelayCommand]
    private void DefaultImage() => SaveImagePath(null);

    /// <summary>
    /// The picture is copied into the app's data folder, so it stays when the source is removed.
    /// </summary>
    private async Task SetImage(FileResult file)
    {
        // A null result, as when the picker is cancelled, leaves the picture unchanged.
        if (file is null)
            return;
        // The file is named after the user with the source file's extension: user ABC and
        // photo.jpg give ABC.jpg in the app data folder. File.Create overwrites an earlier picture
        // with that name.
        var path = Path.Combine(FileSystem.AppDataDirectory, $"{User}{Path.GetExtension(file.FileName)}");
        using (var source = await file.OpenReadAsync())
        using (var target = File.Create(path))
            await source.CopyToAsync(target);
        // Both streams are closed by this point, so the saved path points at a complete file.
        SaveImagePath(path);
    }

    private void SaveImagePath(string path)
    {
        var users = SavedUsers();
        var saved = users.FirstOrDefault(u => string.Equals(u.UserName, User, StringComparison.OrdinalIgnoreCase));
        // For a user missing from the saved list, nothing is stored and the shown picture does not
        // change.
        if (saved is null)
            return;
        saved.ImagePath = path;
        // The whole list is serialized back, which keeps the other users' entries.
        Preferences.Set("SavedUsers", JsonSerializer.Serialize(users));
        UserImagePath = path;
    }

    private static List<SavedUser> SavedUsers()
    {
        var json = Preferences.Get("SavedUsers", string.Empty);
        // An empty preference yields an empty list without attempting to deserialize.
        return string.IsNullOrEmpty(json) ? new() : JsonSerializer.Deserialize<List<SavedUser>>(json);
    }

    [RelayCommand]
    private void OpenPasswordPopup() => PasswordPopupOpen = true;

    [RelayCommand]
    private void CancelNewPassword()
    {
        // Also run after a successful change, so the fields do not keep a typed password.
        CurrentPassword = NewPassword = NewPasswordConfirm = string.Empty;
        PasswordPopupOpen = false;
    }

    /// <summary>
    /// The current password must verify against the stored hash and the new one be typed twice;
    /// the new hash is saved on the user's local record.
    /// </summary>
    [RelayCommand]
    private async Task SavePassword()
    {
        var page = Application.Current.Windows[0].Page;
        // The stored user name is matched exactly against the upper-cased preference value.
        var appUser = (await _dataService.GetLocalTableAsync<AppUser>(u => u.UserName == User.ToUpper())).FirstOrDefault();
        var hasher = new PasswordHasher();
        // A missing user and a wrong password get the same message. Any result other than Success
        // is rejected, and a null entry is checked as an empty string.
        if (appUser is null || hasher.VerifyHashedPassword(appUser.PasswordHash, CurrentPassword ?? string.Empty) != PasswordVerificationResult.Success)
        {
            await page.DisplayAlert("Password", "Current password does not match.", "Okay");
            return;
        }
        // An empty new password is rejected, as are two entries that differ.
        if (string.IsNullOrEmpty(NewPassword) || NewPassword != NewPasswordConfirm)
        {
            await page.DisplayAlert("Password", "New passwords do not match.", "Okay");
            return;
        }
        appUser.PasswordHash = hasher.HashPassword(NewPassword);
        await _dataService.UpdateLocalAsync(appUser, false);
        CancelNewPassword();
        await page.DisplayAlert("Password", "Password changed.", "Okay");
    }

    [RelayCommand]
    private Task CheckForUpdates() => _startup.CheckVersion();
}
