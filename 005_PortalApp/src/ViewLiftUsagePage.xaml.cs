/*
 * Page that takes its view model as a constructor argument and makes it the data source for the
 * page's bindings.
 */
using PortalApp.ViewModels;

namespace PortalApp;

public partial class ViewLiftUsagePage : ContentPage
{
    private readonly ViewLiftUsageViewModel viewModel;

    public ViewLiftUsagePage(ViewLiftUsageViewModel viewModel)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = this.viewModel;
    }
}
