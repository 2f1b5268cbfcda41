/*
 * Declares async initialization and an asynchronous check of a user's role.
 */
namespace PortalApp.Interfaces
{
    public interface IUserManager
    {
        Task InitializeAsync();
        Task<bool> UserHasRole(string username, string role);
    }
}
