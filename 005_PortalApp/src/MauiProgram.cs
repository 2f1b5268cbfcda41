/*
 * Builds the MAUI host. It registers App as the application, along with the DevExpress control
 * suites, SkiaSharp, Community Toolkit, app services, view models, pages and fonts, and then
 * builds the container. Services are singletons shared across the app. Pages and view models are
 * found by reflection over this assembly. Each page resolution yields a new instance, while view
 * models are singletons whose state outlives any one page.
 */
using CommunityToolkit.Maui;
using DevExpress.Maui;
using DevExpress.Maui.Controls;
using DevExpress.Maui.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Hosting;
using PortalApp.Interfaces;
using PortalApp.Services;
using SkiaSharp.Views.Maui.Controls.Hosting;
using System;
using System.Linq;
using System.Reflection;

namespace PortalApp
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            // Makes DevExpress theme colours apply to the status and navigation bars as well as
            // the controls.
            ThemeManager.ApplyThemeToSystemBars = true;
            var builder = MauiApp.CreateBuilder();
            builder
                .UseMauiApp<App>()
                .UseDevExpress()
                .UseDevExpressControls()

                .UseDevExpressCharts()
                .UseDevExpressTreeView()
                .UseDevExpressCollectionView()
                .UseDevExpressEditors()       // For editor controls
                .UseDevExpressDataGrid()
                .UseDevExpressScheduler()
                .UseDevExpressGauges()
                .UseSkiaSharp()           // Make sure SkiaSharp is registered
                .UseMauiCommunityToolkit()
                .RegisterAppServices()
                .RegisterViewModels()
                .RegisterViews()
                .ConfigureFonts(fonts =>
                {
                    // The first argument is the font file; the second is the alias that XAML
                    // FontFamily values refer to.
                    fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");

                    fonts.AddFont("DancingScript-VariableFont_wght.ttf", "DancingScript");
                    fonts.AddFont("roboto-bold.ttf", "Roboto-Bold");
                    fonts.AddFont("roboto-medium.ttf", "Roboto-Medium");
                    fonts.AddFont("roboto-regular.ttf", "Roboto");
                });

            // Build freezes the service container, so every registration has to happen in the
            // chain above.
            return builder.Build();
        }

        //Types of app services e.g. Authentication, Database, etc...
        private static MauiAppBuilder RegisterAppServices(this MauiAppBuilder appBuilder)
        {
            // Each interface maps to one shared instance created on first resolution, so the order
            // of these lines does not affect which dependencies are available.
            appBuilder.Services.AddSingleton<Plugin.Maui.Audio.IAudioManager, Plugin.Maui.Audio.AudioManager>();

            appBuilder.Services.AddSingleton<ISqliteService, SqliteService>();
            appBuilder.Services.AddSingleton<IDataContextService, DataContextService>();
            appBuilder.Services.AddSingleton<IDataSyncService, DataSyncService>();
            appBuilder.Services.AddSingleton<IDataService, DataService>();
            appBuilder.Services.AddSingleton<INavigationService, NavigationService>();
            appBuilder.Services.AddSingleton<ISocketService, SocketService>();
            appBuilder.Services.AddSingleton<ISyncStateService, SyncStateService>();

            return appBuilder;
        }

        private static MauiAppBuilder RegisterViews(this MauiAppBuilder appBuilder)
        {
            //Base class to be derived from by the views
            var pageType = typeof(ContentPage);

            // IsSubclassOf also matches indirect subclasses; abstract pages are skipped because
            // they cannot be instantiated. For example, AboutDevicePage derives from ContentPage
            // and gets registered.
            foreach (Type type in Assembly.GetExecutingAssembly().GetTypes().Where(t => t.IsSubclassOf(pageType) && !t.IsAbstract))
            {
                // Transient: every resolution builds a fresh page.
                appBuilder.Services.AddTransient(type);
            }

            return appBuilder;
        }

        private static MauiAppBuilder RegisterViewModels(this MauiAppBuilder appBuilder)
        {
            //Interface to be implemented by the ViewModels
            var viewModelType = typeof(IViewModel);

            // IViewModel itself also passes IsAssignableFrom, but interfaces count as abstract, so
            // the first condition filters it out.
            foreach (Type type in Assembly.GetExecutingAssembly().GetTypes().Where(t => !t.IsAbstract && viewModelType.IsAssignableFrom(t)))
            {
                // Registered under its concrete type only, so a view model has to be requested by
                // its class rather than by IViewModel.
                appBuilder.Services.AddSingleton(type);
            }
            return appBuilder;
        }
    }
}
