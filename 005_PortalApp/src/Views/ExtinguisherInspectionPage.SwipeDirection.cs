/*
 * Adds a private nested enum with two values, naming horizontal swipe directions, to the partial
 * inspection page class.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using PortalApp.Models;
using PortalApp.Services;
using Plugin.Maui.Audio;

namespace PortalApp.Views
{
    public partial class ExtinguisherInspectionPage : ContentPage
    {
        /// <summary>
        /// Private, so only this page class can use it; with no explicit values, Left is 0 and
        /// Right is 1.
        /// </summary>
        private enum SwipeDirection { Left, Right }
    }
}
