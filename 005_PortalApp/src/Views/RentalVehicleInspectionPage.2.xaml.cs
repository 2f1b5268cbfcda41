/*
 * Code-behind for a rental vehicle inspection checklist page that binds to a view model and copies
 * each checkbox toggle into the view model's Inspection object. One CheckedChanged handler serves
 * the checklist editors wired to it. It picks the Inspection property to set from the editor's
 * AutomationId, so the ids in the markup and the case labels must match exactly. A toolbar item
 * toggles an options popup whose handlers either navigate to the login route or ask before
 * quitting the app. The constructor's view model is both the binding source and the object the
 * handler writes to.
 */
using DevExpress.Maui.Editors;
using PortalApp.Data;
using PortalApp.Models;
using PortalApp.ViewModels;

namespace PortalApp.Views;

public partial class RentalVehicleInspectionPage : ContentPage
{
    /// <summary>
    /// Holds the same instance assigned to BindingContext, so the checkbox handler writes to the
    /// object the page's bindings read from.
    /// </summary>
    private readonly RentalVehicleInspectionViewModel _viewModel;

    /// <summary>
    /// InitializeComponent runs first so the markup controls, including OptionsPopup, exist before
    /// the binding context is set and bindings evaluate against the view model.
    /// </summary>
    public RentalVehicleInspectionPage(RentalVehicleInspectionViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = _viewModel = viewModel;
    }

    /// <summary>
    /// Flips the current state, so a second tap on the toolbar item closes a popup that is already
    /// open.
    /// </summary>
    private void ToolbarItem_Clicked(object? sender, EventArgs e)
    {
        OptionsPopup.IsOpen = !OptionsPopup.IsOpen;
    }

    /// <summary>
    /// DisplayAlert returns true only when the "Exit" button is chosen, so answering "No" leaves
    /// the app running.
    /// </summary>
    private async void ExitApp(object? sender, EventArgs e)
    {
        bool confirm = await DisplayAlert("Exit", "Are you sure you want to exit Enterprise Portal?", "Exit", "No");

        if (confirm)
        {
            // The null-conditional skips Quit when no Application instance is current.
            Application.Current?.Quit();
        }
    }

    private async void Logout(object? sender, EventArgs e)
    {
        // The popup is closed before navigating; the leading "//" makes the route absolute, so
        // Shell replaces the current navigation stack rather than pushing the login page on top of
        // this one.
        OptionsPopup.IsOpen = false;
        await Shell.Current.GoToAsync("//LoginPage");
    }

    /// <summary>
    /// Every editor wired to this handler must be a CheckEdit, because the cast throws for any
    /// other sender; the editor's AutomationId selects which boolean on Inspection receives its new
    /// state.
    /// </summary>
    private void CheckEdit_CheckedChanged(object? sender, EventArgs e)
    {
        CheckEdit editor = (CheckEdit)sender;
        // If IsChecked is null, Convert.ToBoolean yields false, so an unset box is stored the same
        // as an unchecked one.
        bool check = Convert.ToBoolean(editor.IsChecked);

        // Matching is an exact, case-sensitive string comparison; for example, checking the editor
        // whose AutomationId is "TirePressureCorrect" sets Inspection.TirePressureCorrect to true,
        // and unchecking it sets it back to false.
        switch (editor.AutomationId)
        {
            // Each case reads _viewModel.Inspection at the moment of the change, so the write
            // lands on whichever Inspection object the view model holds then.
            case "ProvincialInspectionStickersCurrent":
                _viewModel.Inspection.ProvincialInspectionStickersCurrent = check;
                break;
            case "LicensePlatesSecureAndRegistrationValid":
                _viewModel.Inspection.LicensePlatesSecureAndRegistrationValid = check;
                break;
            case "LowAirPressureAlarmFunctionsProperly":
                _viewModel.Inspection.LowAirPressureAlarmFunctionsProperly = check;
                break;
            case "WarningLightsFunctionNormally":
                _viewModel.Inspection.WarningLightsFunctionNormally = check;
                break;
            case "FireExtinguisherAndTriangleKitSecure":
                _viewModel.Inspection.FireExtinguisherAndTriangleKitSecure = check;
                break;
            case "RegistrationInsuranceAndPaperworkValid":
                _viewModel.Inspection.RegistrationInsuranceAndPaperworkValid = check;
                break;
            case "HornVisorAndWindshieldWasherFunctionProperly":
                _viewModel.Inspection.HornVisorAndWindshieldWasherFunctionProperly = check;
                break;
            case "AirConditioningHeaterAndDefrosterFunctionProperly":
                _viewModel.Inspection.AirConditioningHeaterAndDefrosterFunctionProperly = check;
                break;
            case "ParkingBrakeAndBackupAlarmFunctionProperly":
                _viewModel.Inspection.ParkingBrakeAndBackupAlarmFunctionProperly = check;
                break;
            case "SeatsSeatBeltsAndBucklesFunctionProperly":
                _viewModel.Inspection.SeatsSeatBeltsAndBucklesFunctionProperly = check;
                break;
            case "MarkerCabAndBoxLightsOperational":
                _viewModel.Inspection.MarkerCabAndBoxLightsOperational = check;
                break;
            case "LiftgateInGoodConditionAndFunctionsProperly":
                _viewModel.Inspection.LiftgateInGoodConditionAndFunctionsProperly = check;
                break;
            case "DockBumperAndStepsIntact":
                _viewModel.Inspection.DockBumperAndStepsIntact = check;
                break;
            case "LiftgateWarningsAndCapacityStickersPresent":
                _viewModel.Inspection.LiftgateWarningsAndCapacityStickersPresent = check;
                break;
            case "RearDoorInGoodConditionAndFunctionsProperly":
                _viewModel.Inspection.RearDoorInGoodConditionAndFunctionsProperly = check;
                break;
            case "DoorHingesRollersAndTrackIntact":
                _viewModel.Inspection.DoorHingesRollersAndTrackIntact = check;
                break;
            case "SideDoorAndStakeGateInGoodCondition":
                _viewModel.Inspection.SideDoorAndStakeGateInGoodCondition = check;
                break;
            case "InteriorBoxComponentsTightAndIntact":
                _viewModel.Inspection.InteriorBoxComponentsTightAndIntact = check;
                break;
            case "InteriorWallsCeilingAndFloorInGoodCondition":
                _viewModel.Inspection.InteriorWallsCeilingAndFloorInGoodCondition = check;
                break;
            case "RoofAndExteriorFreeOfDamageAndLeaks":
                _viewModel.Inspection.RoofAndExteriorFreeOfDamageAndLeaks = check;
                break;
            case "BatteriesAndCablesFreeOfCorrosion":
                _viewModel.Inspection.BatteriesAndCablesFreeOfCorrosion = check;
                break;
            case "MirrorsIntactSecuredAndAdjusted":
                _viewModel.Inspection.MirrorsIntactSecuredAndAdjusted = check;
                break;
            case "NoVisibleFluidLeaks":
                _viewModel.Inspection.NoVisibleFluidLeaks = check;
                break;
            case "WheelSealAndFrontHubOilCorrect":
                _viewModel.Inspection.WheelSealAndFrontHubOilCorrect = check;
                break;
            case "WiperBladesInGoodCondition":
                _viewModel.Inspection.WiperBladesInGoodCondition = check;
                break;
            case "EngineOilWasherFluidAndDefFull":
                _viewModel.Inspection.EngineOilWasherFluidAndDefFull = check;
                break;
            case "CoolantPowerSteeringAndBrakeFluidFull":
                _viewModel.Inspection.CoolantPowerSteeringAndBrakeFluidFull = check;
                break;
            case "BrakesInGoodCondition":
                _viewModel.Inspection.BrakesInGoodCondition = check;
                break;
            case "DefAndFuelTanksLabeledAndFreeOfContamination":
                _viewModel.Inspection.DefAndFuelTanksLabeledAndFreeOfContamination = check;
                break;
            case "TirePressureCorrect":
                _viewModel.Inspection.TirePressureCorrect = check;
                break;
            case "TireTreadDepthAcceptableAndTiresUndamaged":
                _viewModel.Inspection.TireTreadDepthAcceptableAndTiresUndamaged = check;
                break;
            case "MudFlapsUBoltsAndSignageSecure":
                _viewModel.Inspection.MudFlapsUBoltsAndSignageSecure = check;
                break;
            // An editor whose AutomationId matches no case, including a null id, falls through
            // here and its toggle is not recorded on Inspection.
            default:
                break;
        }
    }
}
