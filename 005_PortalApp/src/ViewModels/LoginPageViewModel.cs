using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.AspNet.Identity;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using PortalApp.Interfaces;
using PortalApp.Models;
using PortalApp.Views;

namespace PortalApp.ViewModels
{
    public partial class LoginPageViewModel : ObservableObject, IViewModel
    {
        //Services
        private IDataService _dataService;
        private ISocketService _socketService;

        //Variables
        private List<AppUser> _allUsers = new();
        private PasswordHasher Hasher;

        //Additional built-in users; like every user, each signs in only with a password that its hash verifies
        List<AppUser> extraUsers = new()
        {
            new AppUser {  UserName = "TOWERS1", PasswordHash = string.Empty, Roles = "Towers" },
            new AppUser {  UserName = "BULK1",   PasswordHash = string.Empty,  Roles = "Bulk" },
            new AppUser {  UserName = "TIRES1", PasswordHash = string.Empty, Roles = "Tires" },
            new AppUser {  UserName = "EXPRESS1", PasswordHash = string.Empty, Roles = "Express" },
            new AppUser {  UserName = "PACKING1", PasswordHash = string.Empty, Roles = "Shipping" },
            new AppUser {  UserName = "RETURNS1", PasswordHash = string.Empty, Roles = "Returns" },
            new AppUser {  UserName = "TRANSFER1", PasswordHash = string.Empty, Roles = "Transfers" },
        };

        [ObservableProperty]
        private bool _remembered;
        partial void OnRememberedChanged(bool oldValue, bool newValue)
        {
            if (SelectedUser.UserName != "Add User")
                PasswordTextboxVisible = !newValue;
        }

        [ObservableProperty]
        private string _userName;

        [ObservableProperty]
        private string _password;

        [ObservableProperty]
        private ObservableCollection<SavedUser> _savedUsers = new();

        [ObservableProperty]
        private SavedUser _selectedUser;
        partial void OnSelectedUserChanged(SavedUser oldValue, SavedUser newValue)
        {
            UserTextboxVisible = false;
            PasswordTextboxVisible = false;
            LoginDivVisible = false;
        }

        [ObservableProperty]
        private bool _loginDivVisible;

        [ObservableProperty]
        private bool _userTextboxVisible;

        [ObservableProperty]
        private bool _passwordTextboxVisible;

        [ObservableProperty]
        private bool _forgetUserVisible;

        [ObservableProperty]
        private int _peekValue = 20;

        public LoginPageViewModel(IDataService dataService, ISocketService socketService)
        {
            _dataService = dataService;
            _socketService = socketService;
        }

        [RelayCommand]
        public async Task InitializeAsync()
        {
            var orientation = DeviceDisplay.Current.MainDisplayInfo.Orientation;
            PeekValue = orientation == DisplayOrientation.Landscape ? 350 : 20;

            Preferences.Remove("User");
            Preferences.Remove("UserRoles");
            UserName = string.Empty;
            Password = string.Empty;
            Remembered = false;

            Hasher = new PasswordHasher();

            await GetUsers();
            await LoadPreferences();
        }

        #region Commands

        [RelayCommand]
        private async Task Login()
        {
            if (string.IsNullOrEmpty(UserName))
                return;

            var user = extraUsers.FirstOrDefault(e => e.UserName == UserName);
            if (user is not null && Hasher.VerifyHashedPassword(user.PasswordHash, Password ?? string.Empty) == PasswordVerificationResult.Success)
            {
                Preferences.Set("User", user.UserName);
                Preferences.Set("UserRoles", user.Roles);
                SaveUser(UserName, Password, Remembered);
                ((AppShell)Shell.Current).UpdateRoles();
                _socketService.InitializeAsync();
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    _socketService.Start();

                    await Shell.Current.GoToAsync("//dashboard");
                });

                return;
            }

            if (string.IsNullOrEmpty(Password))
                return;

            var username = UserName.ToUpper();
            var foundUser = _allUsers.FirstOrDefault(u => u.UserName == username);

            if (foundUser is not null)
            {
                PasswordVerificationResult result = Hasher.VerifyHashedPassword(foundUser.PasswordHash, Password);
                if (result == PasswordVerificationResult.Success)
                {
                    SaveUser(UserName, Password, Remembered);
                    Preferences.Set("User", username);
                    Preferences.Set("UserRoles", foundUser.Roles);
                    ((AppShell)Shell.Current).UpdateRoles();
                    _socketService.InitializeAsync();
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        _socketService.Start();

                        Shell.Current.GoToAsync("//dashboard");
                    });
                }
                else if (result == PasswordVerificationResult.Failed)
                {
                    Application.Current.Windows[0].Page.DisplayAlert("Login Error", "Password does not match, please try again.", "Okay");
                    PasswordTextboxVisible = true;
                }
            }
            else
            {
                Application.Current.Windows[0].Page.DisplayAlert("Login Error", "User could not be found.", "Okay");
                UserName = string.Empty;
                Password = string.Empty;
            }
        }

        [RelayCommand]
        private async Task ForgotPassword()
        {
            await Task.Yield();
        }

        [RelayCommand]
        private async Task UserTapped(SavedUser user)
        {
            if (SelectedUser == user && LoginDivVisible)
            {
                await Login();
                return;
            }

            SelectedUser = user;
            ForgetUserVisible = user.UserName != "Add User";

            if (user.UserName == "Add User")
            {
                // Logic for adding a user
                UserName = string.Empty;
                Password = string.Empty;
                Remembered = false;
                UserTextboxVisible = true;
                PasswordTextboxVisible = true;
                LoginDivVisible = true;
            }
            else
            {
                UserName = user.UserName;
                // A card saved before passwords moved to secure storage still holds its own.
                Password = await SecureStorage.Default.GetAsync(user.UserName) ?? user.Password;
                Remembered = user.Remembered!.Value;
                UserTextboxVisible = false;
                PasswordTextboxVisible = !user.Remembered.Value;
                LoginDivVisible = true;
            }
        }

        [RelayCommand]
        private async void ForgetUser()
        {
            if (SelectedUser is null) return;

            bool confirm = await Application.Current.MainPage.DisplayAlert(
                "Confirm Removal",
                $"Remove user {SelectedUser.UserName}?",
                "Yes",
                "No");

            if (confirm)
            {
                // Load SavedUsers from Preferences
                var savedUsersJson = Preferences.Get("SavedUsers", String.Empty);
                var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(savedUsersJson) ?? new List<SavedUser>();

                var existingUser = savedUsers.FirstOrDefault(u => u.UserName == SelectedUser.UserName);
                
                savedUsers.RemoveAll(u => u.UserName == SelectedUser.UserName);
                SecureStorage.Default.Remove(SelectedUser.UserName);
                Preferences.Set("SavedUsers", JsonSerializer.Serialize(savedUsers));

                await LoadPreferences();
            }
        }

        #endregion

        private async Task GetUsers()
        {
            try
            {
                _allUsers = await _dataService.GetLocalTableAsync<AppUser>(null!);
                _allUsers.AddRange(extraUsers);
            }
            catch (Exception e)
            {
                #if DEBUG
                Debug.WriteLine($"Local user retrieval failed: {e.Message}");
                #endif
            }
        }

        // Method to load SavedUsers from Preferences
        private async Task LoadPreferences()
        {
            SavedUsers.Clear();

            var savedUsersJson = Preferences.Get("SavedUsers", String.Empty);
            if (!string.IsNullOrEmpty(savedUsersJson))
            {
                var users = JsonSerializer.Deserialize<List<SavedUser>>(savedUsersJson);

                // Remove the AddUser item stored in preferences
                if (users?.FirstOrDefault(u => u.UserName == "Add User") is not null)
                    users.Remove(users.First(u => u.UserName is "Add User"));

                foreach (var user in users!)
                {
                    if (user.Remembered is null)
                    {
                        user.Remembered = user.Password != string.Empty;
                        SaveUser(user);
                    }
                    SavedUsers.Add(user);
                }
            }

            // Force AddUser item to be last in the collection
            var addUser = new SavedUser { UserName = "Add User", ImagePath = "add.png" };
            SavedUsers.Add(addUser);

            await Task.Yield();
        }

        // Method to save (or update) a SavedUser in Preferences
        private void SaveUser(SavedUser user)
        {
            // Load existing Users
            var savedUsersJson = Preferences.Get("SavedUsers", String.Empty);

            if (String.IsNullOrEmpty(savedUsersJson))
            {
                // No users saved yet
                var list = new List<SavedUser> { user };
                Preferences.Set("SavedUsers", JsonSerializer.Serialize(list));
            }
            else
            {
                var list = JsonSerializer.Deserialize<List<SavedUser>>(savedUsersJson);
                var existingUser = list.FirstOrDefault(u => u.UserName == user.UserName);

                if (existingUser is not null)
                {
                    // Update
                    existingUser.Password = (user.Remembered.Value) ? user.Password : String.Empty;
                    existingUser.Remembered = user.Remembered;
                }
                else
                {
                    // Add new user, but keep 'AddUser' at the end
                    list.Insert(list.Count - 1, user);
                }

                Preferences.Set("SavedUsers", JsonSerializer.Serialize(list));
            }
        }

        // Method to save the username, password and if the user wants to be remembered
        private void SaveUser(string username, string password, bool remember)
        {
            // A remembered password is kept in the device's secure storage, not in the preferences' plain text.
            if (remember) SecureStorage.Default.SetAsync(username.ToUpper(), password); else SecureStorage.Default.Remove(username.ToUpper());

            // Load existing Users
            var savedUsersJson = Preferences.Get("SavedUsers", String.Empty);

            if (String.IsNullOrEmpty(savedUsersJson))
            {
                // No users saved yet
                var user = new SavedUser { UserName = username.ToUpper(), Password = string.Empty, Remembered = remember };
                var list = new List<SavedUser> { user };
                Preferences.Set("SavedUsers", JsonSerializer.Serialize(list));
            }
            else
            {
                var list = JsonSerializer.Deserialize<List<SavedUser>>(savedUsersJson);
                var existingUser = list.FirstOrDefault(u => u.UserName == username.ToUpper());

                if (existingUser is null)
                {
                    // Add new user
                    var user = new SavedUser { UserName = username.ToUpper(), Password = string.Empty, Remembered = remember };
                    list.Add(user);
                    Preferences.Set("SavedUsers", JsonSerializer.Serialize(list));
                }
                else
                {
                    // Update
                    existingUser.Password = String.Empty;
                    existingUser.Remembered = remember;
                    Preferences.Set("SavedUsers", JsonSerializer.Serialize(list));
                }
            }
        }

        public void HandleOrientationChange(DisplayOrientation orientation)
        {
            PeekValue = orientation == DisplayOrientation.Landscape ? 350 : 20;
        }
    }
}
