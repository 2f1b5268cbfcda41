/*
 * Hooks the DevExpress controls into a MAUI app builder. Both UseDevExpress overloads build
 * optional string loaders and hand them to UseDevExpressCore. UseDevExpressCore runs static setup
 * and installs the loaders into Localizer. It then registers two startup initializers, which apply
 * the handler and image-source registrations queued in DevExpressHandlers and DevExpressServices.
 * Finally it adds an Android activity-created hook for theming and default MVVM service
 * singletons. It must run while the builder is being configured, since the initializers only take
 * effect when MAUI initializes its services.
 */
using DevExpress.Licensing;
using DevExpress.Maui;
using DevExpress.Maui.Core;
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.Mvvm.Internal;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.LifecycleEvents;
using System;
using System.Resources;
using System.Threading.Tasks;

namespace DevExpress.Maui {
    [DXLicenseMAUI]
    public static class MauiAppBuilderExtensions {
        /// <summary>
        /// With true, a ResourceStringLoader built without an explicit manager becomes the library
        /// loader; with false, no loader is passed and Localizer keeps its current loaders.
        /// </summary>
        public static MauiAppBuilder UseDevExpress(this MauiAppBuilder builder, bool useLocalization = false) {
            return UseDevExpressCore(builder, useLocalization ? new ResourceStringLoader() : null, null);
        }
        /// <summary>
        /// Each null manager means that loader is left unchanged, so either argument can be null on
        /// its own.
        /// </summary>
        public static MauiAppBuilder UseDevExpress(this MauiAppBuilder builder, ResourceManager dxLocalizationResources, ResourceManager appLocalizationResources) {
            return UseDevExpressCore(builder, dxLocalizationResources != null ? new ResourceStringLoader(dxLocalizationResources) : null, appLocalizationResources != null ? new ResourceStringLoader(appLocalizationResources) : null);
        }
        /// <summary>
        /// Init runs first so the service helper and default resource factory are set before any
        /// loader is installed.
        /// </summary>
        static MauiAppBuilder UseDevExpressCore(MauiAppBuilder builder, Localizer.IStringLoader dxStringLoader, Localizer.IStringLoader appStringLoader) {
            Init();
            if(dxStringLoader != null)
                Localizer.DXStringLoader = dxStringLoader;
            if(appStringLoader != null)
                Localizer.AppStringLoader = appStringLoader;
            // TryAddEnumerable skips a pair already registered, so calling UseDevExpress twice
            // adds each initializer only once.
            builder.Services.TryAddEnumerable(ServiceDescriptor.Singleton<IMauiInitializeService, DevExpressHandlers.Initializer>());
            builder.Services.TryAddEnumerable(ServiceDescriptor.Singleton<IMauiInitializeService, DevExpressServices.Initializer>());
            ConfigureLifecycleEvents(builder);
            RegisterServices(builder);
            return builder;
        }
        static void Init() {
            // The task is not awaited and its result is discarded.
            Task.Run(() => DateTime.Today);
            ServiceHelper.Configure(() => ApplicationHelper.ServiceProvider);
            ResourceStringLoader.Init(CreateDefaultResourceManager);
        }
        static void ConfigureLifecycleEvents(MauiAppBuilder builder) {
            builder.ConfigureLifecycleEvents(ev => {
                ev.AddAndroid(a => {
                    // Runs on every Android activity creation: the activity is recorded before
                    // theme setup, so the theme manager can use it when it initializes and is
                    // notified.
                    a.OnCreate((activity, _) => {
                        ThemeManager.PlatformThemeManager.CurrentActivity = activity;
                        ThemeManager.EnsureInitialized();
                        ThemeManager.PlatformThemeManager.OnActivityCreated();
                    });
                });
            });
        }
        static void RegisterServices(MauiAppBuilder builder) {
            // TryAddSingleton keeps any implementation the app registered earlier for the same
            // interface.
            builder.Services.TryAddSingleton(typeof(Mvvm.ISaveFilePicker), x => new SaveFilePicker());
            builder.Services.TryAddSingleton(typeof(Mvvm.IPrintService), x => new PrintService());
            builder.Services.TryAddSingleton(typeof(Mvvm.INavigationService), x => new NavigationService());
            builder.Services.TryAddSingleton(typeof(Mvvm.ILocalizer), x => new Localizer());
        }
        static ResourceManager CreateDefaultResourceManager()
        {
            // Reads Application.Current when called, so it throws if no application exists yet.
            // For an app class in namespace MyApp, the result loads
            // "MyApp.Resources.DevExpressMaui" from the app's assembly.
            var mauiType = Application.Current?.GetType() ?? throw new InvalidOperationException("Cannot determine the application type.");
            return new ResourceManager($"{mauiType.Namespace}.Resources.DevExpressMaui", mauiType.Assembly);
        }
    }
}
