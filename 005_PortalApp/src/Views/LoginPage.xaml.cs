/*
 * Login page that binds its XAML to the injected view model, forwards app orientation changes to
 * it, and asks for confirmation before quitting.
 */
using System;
using Microsoft.Maui.Controls;
using PortalApp.ViewModels;
using PortalApp.Behaviors;
using DevExpress.Maui.Core;
using DevExpress.Maui.Editors;

namespace PortalApp.Views;

public partial class LoginPage : ContentPage
{
    private LoginPageViewModel viewModel;
        
    public LoginPage(LoginPageViewModel viewModel)
	{
		InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = viewModel;

       
        // App-wide orientation events reach the view model through this subscription.
        App.OrientationChanged += viewModel.HandleOrientationChange;
	}
    private async void ExitApp(object sender, EventArgs e)
    {
        bool response = await App.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
        // Choosing No leaves the app running.
        if (response)
        {
            App.Current.Quit();
        }
    }
}
