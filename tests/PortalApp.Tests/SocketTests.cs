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
    readonly TaskCompletionSource<TcpMessage> _received = new();

    public SocketTests()
    {
        TestPlatform.Init();
        TestPlatform.Preferences.Set("User", "TESTER");
        DeviceManager.IpAddress = "127.0.0.1";
        _data = new DataService(new SqliteService(), new DataContextService());
        _socket = new SocketService(_data);
        _socket.TcpMessageReceived += (_, e) => _received.TrySetResult(e.Message);
        _socket.InitializeAsync();
        _socket.Start();
        // The listeners start on their own tasks.
        for (var i = 0; i < 100 && !IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(e => e.Port == 47401); i++)
            Thread.Sleep(50);
    }

    public void Dispose() => _socket.Stop();

    [Fact]
    public async Task AnOverstockUpdateSentToAUserReachesItsTabletAndReloadsOverstock()
    {
        var reloaded = new TaskCompletionSource();
        _data.OverstockUpdated += (_, _) => reloaded.TrySetResult();
        Assert.Contains(_socket.GetConnectedClientsSnapshot(), c => c.User == "TESTER" && c.IPAddress == "127.0.0.1");

        await _socket.SendMessageToUser("TESTER", new TcpMessage { Type = TcpMessageType.OverstockUpdate, Payload = "{}" });

        var message = await _received.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Equal((TcpMessageType.OverstockUpdate, "127.0.0.1", "{}"), (message.Type, message.Sender, message.Payload));
        await reloaded.Task.WaitAsync(TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task APingIsAnsweredWithAPong()
    {
        using var client = new TcpClient();
        await client.ConnectAsync("127.0.0.1", 47401);
        var line = JsonSerializer.Serialize(new TcpMessage { Sender = "127.0.0.1", Type = TcpMessageType.Ping }) + "\n";
        await client.GetStream().WriteAsync(Encoding.UTF8.GetBytes(line));

        Assert.Equal(TcpMessageType.Pong, (await _received.Task.WaitAsync(TimeSpan.FromSeconds(10))).Type);
    }
}
