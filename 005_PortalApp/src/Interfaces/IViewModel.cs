/*
 * Declares one parameterless asynchronous initialization method for implementing types.
 */
namespace PortalApp.Interfaces
{
    public interface IViewModel
    {
        Task InitializeAsync();
    }
}
