namespace PortalApp.Models;

/// <summary>
/// A user remembered on this tablet, kept as JSON in the "SavedUsers" preference.
/// </summary>
public class SavedUser
{
    public string UserName { get; set; }
    public string Password { get; set; }
    public bool? Remembered { get; set; }
    public string ImagePath { get; set; }
}
