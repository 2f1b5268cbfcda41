/*
 * Maps a safety item's inspection check-off for one month and year to an SQLite table, keyed by
 * the inherited sync identifier as text; only Inspected raises change notifications.
 */
using SQLite;
using System.ComponentModel;
using System.Runtime.CompilerServices;


namespace PortalApp.Models;

[Table("SafetyInspectionCheckoffs")]
public class SafetyItemCheckoff : SyncObject, INotifyPropertyChanged
{
    private bool inspected;

    public int Id { get; set; }
    /// <summary>
    /// Setting this parses the string into the inherited identifier, so a null or malformed GUID
    /// throws instead of being stored.
    /// </summary>
    [PrimaryKey]
    public string SyncId
    {
        get => base.SyncId.ToString();
        set => base.SyncId = Guid.Parse(value);
    }
    public int FloorId { get; set; }
    public string Location { get; set; }
    public string ItemType { get; set; }
    public int InspectionMonth { get; set; }
    public int InspectionYear { get; set; }

    public bool Inspected
    {
        get => inspected;
        set => SetProperty(ref inspected, value);
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Returns false and skips notifying when the value is unchanged, so repeated identical
    /// assignments raise no events.
    /// </summary>
    protected bool SetProperty<T>(ref T backingField, T value, [CallerMemberName] string propertyName = "")
    {
        if (EqualityComparer<T>.Default.Equals(backingField, value))
            return false;

        backingField = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        return true;
    }
}

public class GuidServerSyncDto
{
    public string SyncId { get; set; }
    public Guid Id { get; set; }
}
