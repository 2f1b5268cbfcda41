using System;
using System.Timers;
using Microsoft.Maui.Controls;
using Microsoft.Data.SqlClient;
using PortalApp.Services;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Controls.PlatformConfiguration;
using PortalApp.Constants;
using PortalApp.Models;
using PortalApp.Utility;
using DevExpress.Maui.DataGrid;
using Microsoft.Maui.Graphics;
using Color = Microsoft.Maui.Graphics.Color;
using Exception = System.Exception;
using PortalApp.ViewModels;
using Application = Microsoft.Maui.Controls.Application;

namespace PortalApp.Views;

public partial class EnterStockLeftBehindPage : ContentPage
{
}
