using System.Linq;
using PortalApp.Helpers;
using PortalApp.Services;
using DevExpress.Maui.Scheduler;
using Microsoft.Maui.Graphics.Converters;
using static System.Collections.Specialized.BitVector32;
using DevExpress.Maui.Core;
using DevExpress.Data.Filtering;
using DevExpress.Maui.Gauges;
using System.Runtime.InteropServices;
using Microsoft.Maui.Controls;

namespace PortalApp.Views;

public partial class PaintOrdersPage : ContentPage
{
    private void InitializeMenus()
    {
    }

    /// <summary>
    /// Called for every cell of every grid, and the grid sender is never inspected, so row lookup
    /// and selection always use PaintGrid1 and the current tab's data.
    /// </summary>
    private void PaintGrid_CustomCellAppearance(object sender, DevExpress.Maui.DataGrid.CustomCellAppearanceEventArgs e)
    {
        string tagString = "";
        string processedBy = "";
        int rowIndex = 0;

        if (sender as DevExpress.Maui.DataGrid.DataGridView != null)
        {
            // A negative row index, as for header or group rows, leaves tagString empty so no row
            // colouring or text colour applies.
            rowIndex = PaintGrid1.GetRowIndexByHandle(e.RowHandle);

            if (rowIndex >= 0)
            {
                var rowData = viewModel.OrderData[currentTab][rowIndex];

                tagString = rowData.ToString();
                processedBy = rowData.ProcessedBy;
            }
        }

        // A row whose string form is "0" clears PaintGrid1's selection while cells are still being
        // drawn, so later cells in this pass see no selected item.
        if (tagString == "0")
        {
            PaintGrid1.SelectedItems.Clear();
            PaintGrid1.SelectedItem = null;
        }

        // Picked colouring applies only on tab 1 while a row is selected: "0:2" rows processed by
        // the current store, or "0:3" rows not yet processed by anyone.
        if (PaintGrid1.SelectedItem != null && currentTab == 1)
        {
            if (tagString == "0:2" && processedBy == viewModel.CurrentStoreNumber)
            {
                e.BackgroundColor = (Color)Application.Current!.Resources["PickedColor"]!;
            }

            if (tagString == "0:3" && processedBy == "")
            {
                e.BackgroundColor = (Color)Application.Current!.Resources["PickedColor"]!;
            }
        }

        // Runs after the picked colouring, so any row with a negative handle ends up with the
        // highlight colour.
        if (e.RowHandle < 0)
        {
            e.BackgroundColor = (Color)Application.Current!.Resources["GridHighlightColor"]!;
        }

        if (tagString != "")
        {
            e.TextColor = Colors.Black; // Ensure all text in rows is black for visibility
        }
    }

    private void PaintGrid_LongPress(object sender, DevExpress.Maui.DataGrid.DataGridGestureEventArgs e)
    {
        if (sender is DevExpress.Maui.DataGrid.DataGridView gridView)
        {
            // 1. Get the Grid Row Handle from the event args.
            int hitHandle = e.RowHandle;

            // 2. Safety Check: Ensure we actually hit a data row (not a header or empty space).
            if (hitHandle < 0)
                return;

            // 3. Select the Target Row
            // In DevExpress Maui, simply setting SelectedItem is usually the cleanest way 
            // to highlight the row and ensure the ViewModel binding works.
            var viewModel = (PaintOrdersViewModel)gridView.BindingContext;
            if (viewModel != null)
            {
                // The grid row handle is used directly as an index into the tab's list, so this
                // assumes the grid is unsorted and unfiltered.
                var item = viewModel.OrderData[currentTab][hitHandle];
                gridView.SelectedItem = item;

                // Open the context menu for the pressed row.
                viewModel.OpenContextMenuCommand.Execute(null);
            }
        }
    }

    /// <summary>
    /// Only one row may be tapped at a time; clearing first means tapping a tapped row un-taps it,
    /// and tapping another row moves the tap.
    /// </summary>
    private void PaintGrid_Tap(object sender, DevExpress.Maui.DataGrid.DataGridGestureEventArgs e)
    {
        if (e.RowHandle < 0)
            return;

        // Toggle the tapped state of the tapped row.
        var isSelected = viewModel.OrderData[currentTab][e.RowHandle].Tapped;

        // CLEAR EXISTING SELECTION FIRST
        ClearAllRowSelections();

        viewModel.OrderData[currentTab][e.RowHandle].Tapped = !isSelected;
    }


    private void PaintGrid_SelectionChanged(object sender, DevExpress.Maui.DataGrid.DataGridGestureEventArgs e)
    {
        if (sender is DevExpress.Maui.DataGrid.DataGridView gridView)
        {
            var viewModel = (PaintOrdersViewModel)gridView.BindingContext;

            if (viewModel != null)
            {
                viewModel.OpenContextMenuCommand.Execute(null);
            }
        }
    }

    // Clears the tapped state of every row in the current tab
    private void ClearAllRowSelections()
    {
        if (viewModel.OrderData[currentTab] != null)
        {
            foreach (var row in viewModel.OrderData[currentTab])
            {
                row.Tapped = false;
            }
        }
    }

    private void ToolbarItem_Clicked(object sender, EventArgs e)
    {
    }

    private void Logout(object sender, EventArgs e)
    {
        if (_portalUser != null && _sqlServices != null)
        {
            _sqlServices.LogoutUser(_portalUser.UserId);
            _portalUser = null!;
        }

        Push("//LoginPage");
    }

    private void ExitApp(object sender, EventArgs e)
    {
        if (_portalUser != null && _sqlServices != null)
        {
            _sqlServices.LogoutUser(_portalUser.UserId);
            _portalUser = null!;
        }

        ExitApplication();
    }

    /// <summary>
    /// Setting the separator colour to another value and straight back forces the grid to repaint
    /// its cells, so CustomCellAppearance runs again with the current state.
    /// </summary>
    private void ForceRefreshGridVisuals(dynamic grid)
    {
        if (grid == null) return;

        // Toggle color to force repaint
        var currentColor = grid.SeparatorColor;
        grid.SeparatorColor = (currentColor == Microsoft.Maui.Graphics.Colors.DarkGray) ? Microsoft.Maui.Graphics.Colors.DarkSlateGray : Microsoft.Maui.Graphics.Colors.DarkGray;
        grid.SeparatorColor = currentColor; // Revert color to normal
    }
}
