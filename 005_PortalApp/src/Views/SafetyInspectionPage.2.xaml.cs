/*
 * Adds a private left-or-right swipe enum to the partial inspection page class.
 */
using DevExpress.Maui.CollectionView;
using DevExpress.Maui.Core;
using PortalApp.Data;
using PortalApp.Data.Entities;
using PortalApp.Services;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;
using System.Text.Json;

namespace PortalApp.Views;

public partial class SafetyInspectionPage : ContentPage
{
    #region Enums

    /// <summary>
    /// Only two values exist, so there is no neutral or vertical state.
    /// </summary>
    private enum SwipeDirection { Left, Right }

    #endregion
}
