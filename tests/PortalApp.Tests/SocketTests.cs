using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using PortalApp.Helpers;
using PortalApp.Models;
using PortalApp.Services;

namespace PortalApp.Tests;

/// <summary>
/// SocketService talking to itself over loopback: the tablet's address is set to this machine.
/// </summary>
[Collection("Sockets")]
public class SocketTests : IDisposable
{
    readonly DataService _data;
    readonly SocketService _socket;
    /// <summary>
    /// TrySetResult keeps only the first message received and ignores any that come later.
    /// </summary>
    readonly TaskCompletionSource<TcpMessage> _received = new();

    public SocketTests()
    {
        TestPlatform.Init();
        _data = new DataService(new SqliteService(), new DataContextService());
        _socket = Start("127.0.9.1", "TESTER");
        _socket.TcpMessageReceived += (_, e) => _received.TrySetResult(e.Message);
        // The listeners start on their own tasks.
        for (var i = 0; i < 100 && !IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Contains(IPEndPoint.Parse("127.0.9.1:47401")); i++)
            Thread.Sleep(50);
    }

    public void Dispose() => _socket.Stop();

    // A tablet on a loopback address of its own, so that a start running on this machine doesn't get in the way.
    SocketService Start(string address, string user)
    {
        // The user and the address are set before the service is built. LocalAddress is then
        // cleared, so the next Start call doesn't pick it up.
        TestPlatform.Preferences.Set("User", user);
        AppConfig.LocalAddress = DeviceManager.IpAddress = address;
        var socket = new SocketService(_data);
        AppConfig.LocalAddress = null;
        socket.InitializeAsync();
        socket.Start();
        return socket;
    }

    [Fact]
    public async Task AnOverstockUpdateSentToAUserReachesItsTabletAndReloadsOverstock()
    {
        var reloaded = new TaskCompletionSource();
        _data.OverstockUpdated += (_, _) => reloaded.TrySetResult();
        // The service lists itself among the connected clients under its own user and address.
        Assert.Contains(_socket.GetConnectedClientsSnapshot(), c => c.User == "TESTER" && c.IPAddress == "127.0.9.1");

        // A message sent to TESTER reaches this same tablet. It arrives with the sender address
        // filled in, and it also makes the data service raise OverstockUpdated.
        await _socket.SendMessageToUser("TESTER", new TcpMessage { Type = TcpMessageType.OverstockUpdate, Payload = "{}" });

        var message = await _received.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Equal((TcpMessageType.OverstockUpdate, "127.0.9.1", "{}"), (message.Type, message.Sender, message.Payload));
        await reloaded.Task.WaitAsync(TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task APingIsAnsweredWithAPong()
    {
        using var client = new TcpClient(new IPEndPoint(IPAddress.Parse("127.0.9.1"), 0));
        await client.ConnectAsync("127.0.9.1", 47401);
        // A message is one line of JSON ending in a newline.
        var line = JsonSerializer.Serialize(new TcpMessage { Sender = "127.0.9.1", Type = TcpMessageType.Ping }) + "\n";
        await client.GetStream().WriteAsync(Encoding.UTF8.GetBytes(line));

        Assert.Equal(TcpMessageType.Pong, (await _received.Task.WaitAsync(TimeSpan.FromSeconds(10))).Type);
    }

    [Fact]
    public async Task TwoStartsOnLoopbackFindEachOtherByTheirHandshakeAndExchangeMessages()
    {
        // Handshakes go out to this loopback broadcast address, so both new services can hear each
        // other.
        AppConfig.BroadcastAddress = "127.255.255.255";
        using var a = Start("127.0.9.2", "A");
        using var b = Start("127.0.9.3", "B");
        b.TcpMessageReceived += (_, e) => _received.TrySetResult(e.Message);

        // The first handshakes go out after 15 s.
        for (var i = 0; i < 300 && !(a.GetConnectedClientsSnapshot().Any(c => c.User == "B" && c.IPAddress == "127.0.9.3")
            && b.GetConnectedClientsSnapshot().Any(c => c.User == "A" && c.IPAddress == "127.0.9.2")); i++)
            await Task.Delay(100);
        // The polling loop can also end by running out of attempts: 300 polls of 100 ms give 30 s
        // against the first handshake at 15 s. This check therefore reports a failed discovery.
        Assert.Contains(b.GetConnectedClientsSnapshot(), c => c.User == "A" && c.IPAddress == "127.0.9.2");
        await a.SendMessageToUser("B", new TcpMessage { Type = TcpMessageType.OverstockRequest, Payload = "{}" });

        var message = await _received.Task.WaitAsync(TimeSpan.FromSeconds(10));
        // The sender is A's address.
        Assert.Equal((TcpMessageType.OverstockRequest, "127.0.9.2"), (message.Type, message.Sender));
    }
}
