/*
 * Lists the TCP message kinds, including ping/pong and overstock request/update.
 */
namespace PortalApp.Models;

public enum TcpMessageType
{
    Message,
    Ping,
    Pong,
    OverstockRequest,
    OverstockUpdate
}
