/*
 * Declares an async initialization step that reports percent, message and color progress.
 */
namespace PortalApp.Interfaces
{
    public interface IDataContextService
    {
        Task<double> InitializeAsync(IProgress<(double percentComplete, string message, string color)> progress, double current, double contribution);
    }

}
