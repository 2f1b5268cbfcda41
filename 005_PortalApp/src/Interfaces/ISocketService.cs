using System.Collections.Generic;
using PortalApp.Models;

namespace PortalApp.Interfaces
{
    public interface ISocketService
    {
        /// <summary>
        /// Returns void despite its name, so callers cannot await its completion.
        /// </summary>
        void InitializeAsync();

        /// <summary>
        /// Sends a message to a specific user.
        /// </summary>
        /// <param name="user">The recipient.</param>
        /// <param name="message">The message to send.</param>
        /// <param name="cts">Optional cancellation token.</param>
        Task SendMessageToUser(string user, TcpMessage message, CancellationToken cts = default);

        void Start();

        /// <summary>
        /// Start and Stop are separate from InitializeAsync and are not awaitable.
        /// </summary>
        void Stop();
        
        /// <summary>
        /// Gets a snapshot of currently connected clients
        /// </summary>
        List<SocketClient> GetConnectedClientsSnapshot();
    }
}
