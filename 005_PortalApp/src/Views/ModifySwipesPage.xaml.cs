/*
 * Shows a swipe-editing page bound to the injected view model, and paints grid cells red for swipe
 * rows flagged with ErrorFlag.
 */
using PortalApp.ViewModels;

namespace PortalApp.Views;

public partial class ModifySwipesPage : ContentPage
{
    private readonly ModifySwipesViewModel viewModel;

    public ModifySwipesPage(ModifySwipesViewModel viewModel)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        BindingContext = this.viewModel;
    }

    private void DataGridView_CustomCellAppearance(object sender, DevExpress.Maui.DataGrid.CustomCellAppearanceEventArgs e)
    {
        // Other item types and unflagged swipes keep the default color.
        if (e.Item is ModifySwipesViewModel.EmployeeSwipe swipe && swipe.ErrorFlag)
        {
            e.FontColor = Colors.Red;
        }
    }
}
