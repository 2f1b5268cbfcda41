using CommunityToolkit.Mvvm.ComponentModel;

namespace PortalApp.Models;

/// <summary>
/// One section marker of an inspection form; IsActive marks the section on screen.
/// </summary>
public partial class SectionIndicator(int index, bool isActive) : ObservableObject
{
    public int Index { get; } = index;

    [ObservableProperty]
    private bool isActive = isActive;
}
