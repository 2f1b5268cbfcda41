using CommunityToolkit.Mvvm.ComponentModel;

namespace PortalApp.Models;

/// <summary>
/// One entry of a check list; Checked notifies so "select all" shows at once.
/// </summary>
public partial class CheckListItem : ObservableObject
{
    public string DisplayText { get; set; }
    public object Value { get; set; }

    [ObservableProperty]
    private bool @checked;
}
