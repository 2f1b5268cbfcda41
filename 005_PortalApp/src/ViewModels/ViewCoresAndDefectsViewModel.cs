/*
 * Loads core-defect skids from the Warehouse database into a sorted picker list, then loads the
 * chosen skid's items and its opened and closed dates. InitializeAsync clears the view and fills
 * AllSkids and the cached _skids list. When SelectedSkid changes, OnSelectedSkidChanged either
 * queries that skid's items or clears the view again. GetSkidItems reads from _skids, so the list
 * must be loaded before a skid is selected.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Data.SqlClient;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Services;

namespace PortalApp.ViewModels;

public partial class ViewCoresAndDefectsViewModel : ObservableObject, IViewModel
{
    private readonly IDataService _dataService;
    /// <summary>
    /// Cache of the last skid query, used by GetSkidItems to look up the selected skid's dates.
    /// </summary>
    List<CoreDefectSkid> _skids;
    [ObservableProperty] ObservableCollection<ComboboxItem> allSkids;
    [ObservableProperty] string selectedSkid;
    [ObservableProperty] bool itemGridVisible;
    [ObservableProperty] ObservableCollection<CoreDefectItem> skidItems;

    private string User
    {
        get => Preferences.Get("User", string.Empty);
    }

    public ViewCoresAndDefectsViewModel(IDataService dataService)
    {
        _dataService = dataService;
    }

    [ObservableProperty] private string dateOpenedText = "Date Opened:";
    [ObservableProperty] private string dateClosedText = "Date Closed:";

    [RelayCommand]
    public async Task InitializeAsync()
    {
        ResetView();
        await GetSkidList();
        await Task.Yield();
    }
    private async Task GetSkidList()
    {
        _skids = await SqlDataProvider.GetListFromQueryStringAsync<CoreDefectSkid>(
            "USE warehouse; SELECT * FROM whsCoreDefectSkids",
            "Warehouse",
            Array.Empty<SqlParameter>());
            
        // For skid 12, return type "A", SameSize true and line "X", the text is "12A-W - X"; the
        // Value is the skid Id, which becomes SelectedSkid.
        AllSkids = new ObservableCollection<ComboboxItem>(
            _skids.OrderBy(i => i.SkidNumber)
            .ThenBy(i => i.ReturnType)
            .ThenBy(i => i.LineCode)
            .Select(s => new ComboboxItem
            {
                DisplayText = $"{s.SkidNumber}{s.ReturnType}{(s.SameSize ? "-W" : string.Empty)} - {s.LineCode}",
                Value = s.Id
            }).ToList());
    }
    private async Task GetSkidItems()
    {
        if(string.IsNullOrEmpty(SelectedSkid)) return;
        string queryString = "USE warehouse; SELECT * FROM whsCoreDefectItems WHERE skidId = @skidId"; 
        SqlParameter[] skidParams = { new SqlParameter("@skidId", SelectedSkid) };
        List<CoreDefectItem> items = await SqlDataProvider.GetListFromQueryStringAsync<CoreDefectItem>(queryString, "Warehouse", skidParams);
        // int.Parse throws on non-numeric text, and First throws when no cached skid has this Id.
        int skidId = int.Parse(SelectedSkid);
        var skid = _skids.First(s => s.Id == skidId);        

        SkidItems = new ObservableCollection<CoreDefectItem>(
            items.Where(i => i.SkidId == skidId)
            .ToList());
        DateOpenedText = $"Date Opened: {skid.DateOpened:MM/dd/yyyy}";
        // Stays "Date Closed: " when the skid is not closed or DateClosed is null.
        DateClosedText = $"Date Closed: {(skid.Closed ? skid.DateClosed?.ToString("MM/dd/yyyy") : string.Empty)}";
        ItemGridVisible = SkidItems.Count > 0;
    }
    private void ResetView()
    {
        // Setting this to null re-enters OnSelectedSkidChanged, which calls ResetView again; there
        // the value is already null, so the chain stops.
        SelectedSkid = null;
        _skids = null;
        AllSkids = null;
        SkidItems = null;
        ItemGridVisible = false;
    }

    /// <summary>
    /// Called by the toolkit-generated SelectedSkid setter after the value changes.
    /// </summary>
    async partial void OnSelectedSkidChanged(string? oldValue, string newValue)
    {
        if (!string.IsNullOrEmpty(newValue))
        {
            await GetSkidItems();
        }
        else ResetView();
    }

}
