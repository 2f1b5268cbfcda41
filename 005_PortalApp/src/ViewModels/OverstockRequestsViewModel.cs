/*
 * Keeps a sorted list of today's overstock requests from local storage and plays a chime when they
 * change or while some stay unfulfilled. The list loads on initialize, on manual refresh, on sync
 * and data-service events, and from a 30-second timer. All of these share LastNotified, which
 * every non-empty load resets. Tapping a request saves it, pushes sync and messages its employee.
 * UnloadListeners detaches the handlers and stops the timer.
 */
using PortalApp.Extensions;
using System.Collections.ObjectModel;
using System.Text.Json;
using System.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using Plugin.Maui.Audio;
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.ViewModels;

public partial class OverstockRequestsViewModel : ObservableObject, IViewModel
{
    private string User => Preferences.Get("User", string.Empty);
    private readonly IDataService _dataService;
    private readonly IDataSyncService _syncService;
    private readonly ISocketService _socketService;
    private readonly IAudioManager _audioManager;
    [ObservableProperty]
    private ObservableCollection<OverstockRequest> _requestData = new();
    [ObservableProperty]
    private bool _isRefreshing;
    private List<OverstockRequest> AllRequests { get; set; }
    private Timer? _backgroundTimer;
    private DateTime LastNotified { get; set; }
    public OverstockRequestsViewModel(IDataService dataService, ISocketService socketService, IAudioManager audioManager, IDataSyncService syncService)
    {
        _dataService = dataService;
        _syncService = syncService;
        _audioManager = audioManager;
        _socketService = socketService;
        _syncService.SyncUpdate += OnSyncUpdate;
        _dataService.OverstockUpdated += ReceiveOverstockRequest;
    }

    [RelayCommand]
    public async Task InitializeAsync()
    {
        await Task.Yield();
        await GetOverstockRequests();
        // The first tick fires at once, then every 30 seconds on a thread-pool thread, so Callback
        // marshals its work to the main thread.
        _backgroundTimer = new System.Threading.Timer(Callback, null, TimeSpan.Zero, TimeSpan.FromSeconds(30));
    }

    [RelayCommand]
    private void UnloadListeners()
    {
        // Detaching the handlers and stopping the timer stops reloads and chimes after unload.
        _syncService.SyncUpdate -= OnSyncUpdate;
        _dataService.OverstockUpdated -= ReceiveOverstockRequest;
        _backgroundTimer?.Dispose();
    }
    
    [RelayCommand]
    private async Task Refresh()
    {
        IsRefreshing = true;
        await GetOverstockRequests();
        IsRefreshing = false;
    }
    
    private async Task GetOverstockRequests()
    {
        // Only requests whose DateRequested falls on today's date are loaded.
        AllRequests = await _dataService.GetLocalTableAsync<OverstockRequest>(x => x.DateRequested.Date == DateTime.Today.Date);
        // With no requests today, RequestData and LastNotified are left unchanged.
        if (!AllRequests.Any())
        {
            return;
        }
        // Unfulfilled requests come first because false sorts before true, then higher priority,
        // then older. For example, open requests with priorities 2 and 5 show the 5 above the 2.
        RequestData = new ObservableCollection<OverstockRequest>(AllRequests.OrderBy(r => r.IsFulfilled).ThenByDescending(r => r.Priority).ThenBy(r => r.DateRequested));
        LastNotified = DateTime.Now;
    }
    
    public async void HandleTap(OverstockRequest request)
    {
        if (request != null)
        {
            // A second tap reopens the request and clears DateFulfilled.
            request.IsFulfilled = !request.IsFulfilled;
            request.DateFulfilled = (request.IsFulfilled) ? DateTime.Now : null;
            request.IsDirty = true;
            await _dataService.UpdateLocalAsync(request, true);
            _syncService.PushPendingChanges("");
            TcpMessage message = new()
            {
                Type = TcpMessageType.OverstockUpdate,
                Payload = JsonSerializer.Serialize(request)
            };
            await _socketService.SendMessageToUser(request.Employee, message);
            await GetOverstockRequests();
        }
    }

    private void Callback(object? state)
    {
        // Any load within the last 20 seconds skips this tick. A load 10 seconds before a tick
        // pushes the chime to the next tick. Each timer load resets LastNotified, so the chime
        // repeats every 30 seconds while unfulfilled requests remain.
        if ((DateTime.Now - LastNotified).TotalSeconds >= 20)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await GetOverstockRequests();
                if (RequestData.Any(r => !r.IsFulfilled))
                {
                    await _audioManager.PlayChimeAsync();
                }
            });
        }
    }
    
    private async void OnSyncUpdate(object? sender, SyncUpdateEventArgs e)
    {
        // Only sync updates whose data is OverstockRequest reload and chime.
        if (e.Data.ToString() == "OverstockRequest")
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await GetOverstockRequests();
                await _audioManager.PlayChimeAsync();
            });
        }
    }
    
    private async void ReceiveOverstockRequest(object? sender, EventArgs e)
    {
        // Unlike the timer, this chimes whether or not any request is unfulfilled.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            await GetOverstockRequests();
            await _audioManager.PlayChimeAsync();
        });
    }
}
