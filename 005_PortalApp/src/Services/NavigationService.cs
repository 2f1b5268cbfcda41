/*
 * Navigates by page type: the page is resolved from the service container and pushed onto the
 * navigation stack of the current Shell item.
 */
using PortalApp.Interfaces;

namespace PortalApp.Services
{
    public class NavigationService : INavigationService
    {
        private IServiceProvider serviceProvider;

        public NavigationService(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Throws if T is not registered in the container, since GetRequiredService is used.
        /// </summary>
        public async Task GoToPageAsync<T>() where T : ContentPage
        {
            // Resolve the page to navigate to from the service container
            var page = serviceProvider.GetRequiredService<T>();
            await Shell.Current.CurrentItem.Navigation.PushAsync(page);
        }
    }
}
