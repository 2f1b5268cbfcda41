/*
 * Declares navigation to a page chosen by its ContentPage type.
 */
namespace PortalApp.Interfaces
{
    public interface INavigationService
    {
        Task GoToPageAsync<T>() where T : ContentPage;
    }
}
