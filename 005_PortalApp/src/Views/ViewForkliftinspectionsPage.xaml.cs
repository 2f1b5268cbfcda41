/*
 * Page that takes its view model through the constructor and makes it the data source for the XAML
 * bindings.
 */
using PortalApp.ViewModels;

namespace PortalApp.Views;

public partial class ViewForkliftinspectionsPage : ContentPage
{
    private readonly ViewForkliftInspectionsViewModel viewModel;

    public ViewForkliftinspectionsPage(ViewForkliftInspectionsViewModel viewModel)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        // Bindings declared in the XAML read their values from this injected view model.
        BindingContext = this.viewModel;
    }
}
