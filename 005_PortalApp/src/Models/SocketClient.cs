namespace PortalApp.Models
{
    /// <summary>
    /// A tablet heard on the network, as its UDP handshake names it.
    /// </summary>
    public class SocketClient
    {
        public string IPAddress { get; set; }
        public string DeviceName { get; set; }
        public string User { get; set; }
        public DateTime? LastSeen { get; set; }
    }

    /// <summary>
    /// One line of JSON sent between tablets over TCP.
    /// </summary>
    public class TcpMessage
    {
        public string Sender { get; set; }
        public TcpMessageType Type { get; set; }
        public string Payload { get; set; }
    }

    public class TcpMessageEventArgs(TcpMessage message) : EventArgs
    {
        public TcpMessage Message { get; } = message;
    }
}
