using PortalApp.ViewModels;
using PortalApp.Models;
using Microsoft.Maui.Controls;
using System.Text.Json;
using PortalApp.Interfaces;
using DevExpress.Maui.Editors;
using PortalApp.Helpers;

namespace PortalApp.Views;

public partial class RentalVehicleInspectionPage : ContentPage
{
    RentalVehicleInspectionViewModel viewModel;
    private readonly IDataService dataService;
    public RentalVehicleInspectionPage(RentalVehicleInspectionViewModel viewModel, IDataService dataService)
    {
        InitializeComponent();
        this.viewModel = viewModel;
        this.dataService = dataService;
        BindingContext = this.viewModel;
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        var user = Preferences.Get("User", string.Empty);
        // The saved user is matched to the signed-in name case-insensitively, and the first match
        // wins if several differ only in case.
        var savedUsers = JsonSerializer.Deserialize<List<SavedUser>>(Preferences.Get("SavedUsers", string.Empty)).Where(au => au.UserName.ToUpper() == user.ToUpper()).First();
        // This assumes the toolbar order from the markup: item 0 shows the user's picture and item
        // 1 shows the name.
        ToolbarItems[0].IconImageSource = savedUsers.ImagePath;
        ToolbarItems[1].Text = user;

        PageManager.FormatPageNavigation(this);
        // This check is an exact string comparison, so the stored preference must read "Side Nav"
        // exactly.
        if (PageManager.GetPreference() == "Side Nav")
        {
            (Application.Current?.Windows[0].Page as AppShell)?.FlyoutScrollView?.ScrollTo(0, 0);
            // Closing the flyout keeps it from covering this page after it was opened from the
            // side menu.
            if (Shell.Current.FlyoutIsPresented)
            {
                Shell.Current.FlyoutIsPresented = false;
            }
            Shell.SetBackButtonBehavior(this, new BackButtonBehavior() { IsVisible = true });
        }
    }
    void ToolbarItem_Clicked(object sender, EventArgs e)
    {
        OptionsPopup.IsOpen = true;
    }
    private async void Logout(object sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Confirm Logout", "are you sure you want to log out?", "Yes", "No");
        if (answer == true)
        {
            // A new AppShell replaces the whole navigation stack, returning to the shell's start
            // and reusing the same data service.
            Application.Current.MainPage = new AppShell(dataService);
        }
    }
    private async void ExitApp(object sender, EventArgs e)
    {
        bool answer = await Application.Current.MainPage.DisplayAlert("Exit", "Do you really want to exit the app?", "Yes", "No");
        if (answer == true)
        {
            Application.Current.Quit();
        }
    }
    /// <summary>
    /// Each checklist CheckEdit in the XAML routes here, and its AutomationId must equal one of the
    /// case labels below. An id with no matching case falls to the default branch, so the tick is
    /// not copied onto the Inspection property by this handler.
    /// </summary>
    private void CheckEdit_CheckedChanged(object? sender, EventArgs e)
    {
        // The direct cast throws if sender is null or not a CheckEdit, so attach this handler only
        // to CheckEdit controls.
        CheckEdit editor = (CheckEdit)sender;
        // IsChecked is converted through Convert.ToBoolean, so a null value is stored as false
        // rather than failing the conversion.
        bool check = Convert.ToBoolean(editor.IsChecked);

        // Every item also has a TwoWay IsChecked binding to the same Inspection property. Writing
        // it again here keeps the model in step even when the binding has not yet pushed the new
        // value back.
        switch (editor.AutomationId)
        {
            case "ProvincialInspectionStickersCurrent":
                viewModel.Inspection.ProvincialInspectionStickersCurrent = check;
                break;
            case "LicensePlatesSecureAndRegistrationValid":
                viewModel.Inspection.LicensePlatesSecureAndRegistrationValid = check;
                break;
            case "LowAirPressureAlarmFunctionsProperly":
                viewModel.Inspection.LowAirPressureAlarmFunctionsProperly = check;
                break;
            case "WarningLightsFunctionNormally":
                viewModel.Inspection.WarningLightsFunctionNormally = check;
                break;
            case "FireExtinguisherAndTriangleKitSecure":
                viewModel.Inspection.FireExtinguisherAndTriangleKitSecure = check;
                break;
            case "RegistrationInsuranceAndPaperworkValid":
                viewModel.Inspection.RegistrationInsuranceAndPaperworkValid = check;
                break;
            case "HornVisorAndWindshieldWasherFunctionProperly":
                viewModel.Inspection.HornVisorAndWindshieldWasherFunctionProperly = check;
                break;
            case "AirConditioningHeaterAndDefrosterFunctionProperly":
                viewModel.Inspection.AirConditioningHeaterAndDefrosterFunctionProperly = check;
                break;
            case "ParkingBrakeAndBackupAlarmFunctionProperly":
                viewModel.Inspection.ParkingBrakeAndBackupAlarmFunctionProperly = check;
                break;
            case "SeatsSeatBeltsAndBucklesFunctionProperly":
                viewModel.Inspection.SeatsSeatBeltsAndBucklesFunctionProperly = check;
                break;
            case "MarkerCabAndBoxLightsOperational":
                viewModel.Inspection.MarkerCabAndBoxLightsOperational = check;
                break;
            case "LiftgateInGoodConditionAndFunctionsProperly":
                viewModel.Inspection.LiftgateInGoodConditionAndFunctionsProperly = check;
                break;
            case "DockBumperAndStepsIntact":
                viewModel.Inspection.DockBumperAndStepsIntact = check;
                break;
            case "LiftgateWarningsAndCapacityStickersPresent":
                viewModel.Inspection.LiftgateWarningsAndCapacityStickersPresent = check;
                break;
            case "RearDoorInGoodConditionAndFunctionsProperly":
                viewModel.Inspection.RearDoorInGoodConditionAndFunctionsProperly = check;
                break;
            case "DoorHingesRollersAndTrackIntact":
                viewModel.Inspection.DoorHingesRollersAndTrackIntact = check;
                break;
            case "SideDoorAndStakeGateInGoodCondition":
                viewModel.Inspection.SideDoorAndStakeGateInGoodCondition = check;
                break;
            case "InteriorBoxComponentsTightAndIntact":
                viewModel.Inspection.InteriorBoxComponentsTightAndIntact = check;
                break;
            case "InteriorWallsCeilingAndFloorInGoodCondition":
                viewModel.Inspection.InteriorWallsCeilingAndFloorInGoodCondition = check;
                break;
            case "RoofAndExteriorFreeOfDamageAndLeaks":
                viewModel.Inspection.RoofAndExteriorFreeOfDamageAndLeaks = check;
                break;
            case "BatteriesAndCablesFreeOfCorrosion":
                viewModel.Inspection.BatteriesAndCablesFreeOfCorrosion = check;
                break;
            case "MirrorsIntactSecuredAndAdjusted":
                viewModel.Inspection.MirrorsIntactSecuredAndAdjusted = check;
                break;
            case "NoVisibleFluidLeaks":
                viewModel.Inspection.NoVisibleFluidLeaks = check;
                break;
            case "WheelSealAndFrontHubOilCorrect":
                viewModel.Inspection.WheelSealAndFrontHubOilCorrect = check;
                break;
            case "WiperBladesInGoodCondition":
                viewModel.Inspection.WiperBladesInGoodCondition = check;
                break;
            case "EngineOilWasherFluidAndDefFull":
                viewModel.Inspection.EngineOilWasherFluidAndDefFull = check;
                break;
            case "CoolantPowerSteeringAndBrakeFluidFull":
                viewModel.Inspection.CoolantPowerSteeringAndBrakeFluidFull = check;
                break;
            case "BrakesInGoodCondition":
                viewModel.Inspection.BrakesInGoodCondition = check;
                break;
            case "DefAndFuelTanksLabeledAndFreeOfContamination":
                viewModel.Inspection.DefAndFuelTanksLabeledAndFreeOfContamination = check;
                break;
            case "TirePressureCorrect":
                viewModel.Inspection.TirePressureCorrect = check;
                break;
            case "TireTreadDepthAcceptableAndTiresUndamaged":
                viewModel.Inspection.TireTreadDepthAcceptableAndTiresUndamaged = check;
                break;
            case "MudFlapsUBoltsAndSignageSecure":
                viewModel.Inspection.MudFlapsUBoltsAndSignageSecure = check;
                break;
            default:
                break;
        }
    }
}
