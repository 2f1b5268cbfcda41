/*
 * Answers role checks by reading the local AppUser table on every call and matching against the
 * user's comma-separated Roles.
 */
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.Services
{
    public class UserManager
    {
        private List<AppUser> AllUsers { get; set; }
        private readonly IDataService _dataService;

        public UserManager(IDataService dataService)
        {
            this._dataService = dataService;
        }

        public async Task<bool> UserHasRole(string username, string role)
        {
            try
            {
                AppUser? aUser = (await this._dataService.GetLocalTableAsync<AppUser>()).Where(u => u.UserName == username).FirstOrDefault();

                if (aUser == null)
                    return false;

                // Matching is exact and untrimmed: Roles "Admin, User" yields " User", which does
                // not equal "User". A null Roles value or any exception gives false.
                return aUser.Roles?.Split(',').ToList().Contains(role) ?? false;

            }
            catch (Exception)
            {
                return false;
            }
        }

    }
}
