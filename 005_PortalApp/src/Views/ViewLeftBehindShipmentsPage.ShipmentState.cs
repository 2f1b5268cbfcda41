/*
 * Declares part of a private sealed state class nested in the page, adding only an empty
 * parameterless constructor.
 */
using Microsoft.Maui.Controls;
using PortalApp.Models;
using PortalApp.Services;
using System.Text.Json;
namespace PortalApp.Views;
public partial class ViewLeftBehindShipmentsPage : ContentPage
{
	private sealed partial class ShipmentState
	{
		public ShipmentState()
		{
		}
	}
}
