using PortalApp.ViewModels;

namespace PortalApp.Views;

public partial class StartupPage : ContentPage
{
    private readonly StartupPageViewModel viewModel;

    public StartupPage(StartupPageViewModel viewModel)
    {
        InitializeComponent();
        this.viewModel = viewModel;

        BindingContextChanged += (s, e) =>
        {
            if (BindingContext is StartupPageViewModel vm)
            {
                vm.PropertyChanged += (s2, e2) =>
                {
                    if (e2.PropertyName == nameof(vm.Progress))
                    {
                        // Progress may change off the UI thread; animations must start on it.
                        Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            // Eases over 500 ms from the bar's current value instead of jumping to
                            // the bound one.
                            await LoadingBar.ProgressTo(vm.Progress, 500, Easing.CubicInOut);
                        });
                    }
                };
            }
        };
        // Set after the handler above is attached, so that it sees this change and listens to the view model.
        BindingContext = this.viewModel;
    }
}
