/*
 * Finds peers on the local network by broadcasting a JSON description of this device over UDP and
 * listening for the same broadcasts from others, and exchanges newline-delimited JSON messages
 * with them over TCP. Start launches four background loops that share one cancellation source: a
 * heartbeat that broadcasts every 15 seconds, a UDP listener that adds or updates peers in
 * ConnectedClients keyed by sender IP, a TCP accept loop that hands each connection to its own
 * reader, and a prune loop that drops peers not heard from for 35 minutes. Dispose cancels that
 * source and closes the sockets. On app resume, fresh sockets and a fresh source are created and
 * all four loops start again. Each outgoing message opens a new TCP connection to the recipient's
 * TCP port.
 */
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Collections.Concurrent;
using PortalApp.Interfaces;
using PortalApp.Models;

namespace PortalApp.Services;

public class SocketService : ISocketService, IDisposable
{
    /// <summary>
    /// Used only to tell overstock screens to reload when an overstock message arrives over TCP.
    /// </summary>
    readonly IDataService _dataService;

    UdpClient _udpBroadcastClient;
    UdpClient _udpListener;
    TcpListener _tcpListener;
    /// <summary>
    /// Created by each heartbeat run and disposed in Dispose; disposing it makes
    /// WaitForNextTickAsync return false, which ends the heartbeat loop.
    /// </summary>
    PeriodicTimer _timer;

    const int UDP_PORT = 47400;
    const int TCP_PORT = 47401;
    /// <summary>
    /// The heartbeat runs every 15 seconds and the prune pass every 5 minutes; a peer counts as
    /// gone after 35 minutes without a broadcast.
    /// </summary>
    const int BROADCAST_INTERNAL_MS = 15000;
    const int PRUNE_INTERNAL_MS = 300000;
    const int MAX_INACTIVE_MINUTES = 35;

    /// <summary>
    /// Guarded by _lock so that Start launches the loops only once. It is never reset, so later
    /// restarts go through the Resumed handler instead.
    /// </summary>
    bool _isRunning;
    public event EventHandler<TcpMessageEventArgs> TcpMessageReceived;
    /// <summary>
    /// This device's own record. It is the heartbeat payload, and its IPAddress is the Sender on
    /// every outgoing message.
    /// </summary>
    private SocketClient me = new SocketClient()
    {
        IPAddress = PortalApp.Helpers.DeviceManager.IpAddress,
        DeviceName = PortalApp.Helpers.DeviceManager.DeviceName,
        User = PortalApp.Helpers.DeviceManager.User,
    };

    /// <summary>
    /// Keyed by the sender's IP address as a string. The UDP listener, the prune loop and callers
    /// on other threads all touch it at the same time.
    /// </summary>
    private ConcurrentDictionary<string, SocketClient> ConnectedClients { get; } = new();
    /// <summary>
    /// Allows at most five SendTcpMessage calls to be in flight at once. SendMessageToUser and
    /// SendTcpPong do not wait on it.
    /// </summary>
    private readonly SemaphoreSlim _sendSemaphore = new(5);
    /// <summary>
    /// Replaced on resume, so the loops started then watch a new token rather than the one already
    /// cancelled by Stop.
    /// </summary>
    private CancellationTokenSource _cts = new CancellationTokenSource();
    private readonly object _lock = new object();
    public SocketService(IDataService dataService)
    {
        // Sockets are bound here, but nothing is received or sent until Start runs the loops.
        OpenSockets();
        _dataService = dataService;
    }

    // The handshake goes out from AppConfig.LocalAddress and TCP listens there (any address when it
    // is null); the UDP port is shared, so several starts on one machine all hear the handshakes.
    void OpenSockets()
    {
        // IPAddress.Parse throws FormatException if the configured address is malformed.
        var local = AppConfig.LocalAddress is null ? System.Net.IPAddress.Any : System.Net.IPAddress.Parse(AppConfig.LocalAddress);
        // Port 0 lets the OS pick the source port. EnableBroadcast is required before sending to a
        // broadcast address.
        _udpBroadcastClient = new UdpClient(new System.Net.IPEndPoint(local, 0)) { EnableBroadcast = true };
        _udpListener = new UdpClient();
        // ReuseAddress only takes effect when it is set before Bind.
        _udpListener.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        _udpListener.Client.Bind(new System.Net.IPEndPoint(System.Net.IPAddress.Any, UDP_PORT));
        _tcpListener = new TcpListener(local, TCP_PORT);
    }

    /// <summary>
    /// Despite its name, this runs synchronously. It registers this device under its own IP unless
    /// that key is already present, so snapshots list the local device before its first broadcast
    /// echoes back.
    /// </summary>
    public void InitializeAsync()
    {
        if (!ConnectedClients.TryGetValue(me.IPAddress, out var existing))
        {
            me.LastSeen = DateTime.Now;
            ConnectedClients[me.IPAddress] = me;
        }
    }

    public void Start()
    {
        lock (_lock)
        {
            if (_isRunning)
                return;

            _isRunning = true;
        }

        // The loop tasks are discarded, so their exceptions are never observed here.
        _ = Task.Run(() => StartHeartbeat(_cts.Token));
        _ = Task.Run(() => StartUdpListener(_cts.Token));
        _ = Task.Run(() => StartTcpListener(_cts.Token));
        _ = Task.Run(() => StartPruneTask(_cts.Token));

        // Every Stopped event disposes the timer and the sockets and cancels the current token.
        AppLifecycle.Stopped += () => Stop();
        AppLifecycle.Resumed += () =>
        {
            // Если сокеты были закрыты при остановке, пересоздаем их
            _cts = new CancellationTokenSource();
            OpenSockets();

            // Запускаем все процессы заново
            _ = Task.Run(() => StartHeartbeat(_cts.Token));
            _ = Task.Run(() => StartUdpListener(_cts.Token));
            _ = Task.Run(() => StartTcpListener(_cts.Token));
            _ = Task.Run(() => StartPruneTask(_cts.Token));
        };
    }

    public void Stop()
    {
        Dispose();
    }

    /// <summary>
    /// Copies the values into a new list sorted by DeviceName, so callers can iterate it while the
    /// loops keep changing the dictionary.
    /// </summary>
    public List<SocketClient> GetConnectedClientsSnapshot()
    {
        return ConnectedClients.Values
            .OrderBy(c => c.DeviceName)
            .ToList();
    }

    private async Task StartHeartbeat(CancellationToken ct)
    {
        // The first tick overwrites this payload before anything is sent.
        string data = JsonSerializer.Serialize(me);
        byte[] sendBytes = Encoding.UTF8.GetBytes(data);

        // The first broadcast goes out 15 seconds after Start, not immediately.
        _timer = new PeriodicTimer(TimeSpan.FromMilliseconds(BROADCAST_INTERNAL_MS));

        // The wait sits outside the try, so cancellation throws out of the method and ends the
        // heartbeat task.
        while (await _timer.WaitForNextTickAsync(ct))
        {
            try
            {
                // While User is empty, the record is rebuilt on each tick with User read from
                // Preferences. A user saved after Start is therefore broadcast on the next tick.
                // Once User is non-empty, me keeps its values.
                if (string.IsNullOrEmpty(me.User))
                {
                    me = new SocketClient()
                    {
                        IPAddress = PortalApp.Helpers.DeviceManager.IpAddress,
                        DeviceName = PortalApp.Helpers.DeviceManager.DeviceName,
                        User = Microsoft.Maui.Storage.Preferences.Get("User", string.Empty),
                    };
                }

                data = JsonSerializer.Serialize(me);
                sendBytes = Encoding.UTF8.GetBytes(data);

                // Broadcasts are skipped on any tick when Connectivity does not report Internet
                // access.
                if (HasInternetConnection())
                {
                    await BroadcastHandshake(sendBytes);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
            }
        }
    }

    private async Task BroadcastHandshake(byte[] data)
    {
        // The broadcast address is parsed from AppConfig on every send.
        await _udpBroadcastClient.SendAsync(data, data.Length,
            new System.Net.IPEndPoint(System.Net.IPAddress.Parse(AppConfig.BroadcastAddress), UDP_PORT));
    }

    private async Task StartUdpListener(CancellationToken ct)
    {
        while (!ct.IsCancellationRequested)
        {
            try
            {
                // On cancellation this throws OperationCanceledException, which is caught below;
                // the while condition then ends the loop.
                var result = await _udpListener.ReceiveAsync(ct);
                string senderIp = result.RemoteEndPoint.Address.ToString();
                string json = Encoding.UTF8.GetString(result.Buffer, 0, result.Buffer.Length);

                var client = JsonSerializer.Deserialize<SocketClient>(json);
                if (client == null) continue;

                // The listener also hears this device's own broadcasts. A packet carrying the
                // local DeviceName is treated as that echo, and its source address becomes
                // DeviceManager.IpAddress. me.IPAddress itself is left unchanged.
                if (client.DeviceName == PortalApp.Helpers.DeviceManager.DeviceName)
                {
                    me.LastSeen = DateTime.Now;
                    client.IPAddress = senderIp;
                    client.LastSeen = DateTime.Now;
                    PortalApp.Helpers.DeviceManager.IpAddress = senderIp;
                }

                var existing = ConnectedClients.FirstOrDefault(x => x.Value.DeviceName == client.DeviceName);
                // FirstOrDefault returns a default pair when nothing matches, so comparing against
                // default detects "no match".
                if (!existing.Equals(default(KeyValuePair<string, SocketClient>)) && existing.Key != senderIp)
                {
                    ConnectedClients.TryRemove(existing.Key, out _);
                }

                // For an unknown IP, the deserialized record is inserted with its IP and LastSeen
                // stamped. For a known IP, the stored object is updated in place, so lists that
                // already reference it see the change.
                ConnectedClients.AddOrUpdate(
                              senderIp,
                              key =>
                              {
                                  client.LastSeen = DateTime.Now;
                                  client.IPAddress = senderIp;
                                  return client;
                              },
                              (key, existing) =>

                              {
                                  existing.IPAddress = senderIp;
                                  existing.DeviceName = client.DeviceName;
                                  existing.User = client.User;
                                  existing.LastSeen = DateTime.Now;
                                  return existing;
                              });
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
            }
        }
    }

    private async Task StartTcpListener(CancellationToken ct)
    {
        // The listener starts accepting only here. After a resume, this starts the newly created
        // listener.
        _tcpListener.Start();

        while (!ct.IsCancellationRequested)
        {
            try
            {
                var client = await _tcpListener.AcceptTcpClientAsync(ct);
                // Each connection runs on its own task, so the accept loop can take the next
                // connection at once.
                _ = Task.Run(() => HandleTcpClient(client));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
            }
        }
    }

    private async Task HandleTcpClient(TcpClient client)
    {
        // The remote address is kept for the Pong reply, which goes out on a new connection.
        var ip = (client.Client.RemoteEndPoint as System.Net.IPEndPoint).Address.ToString();

        using var stream = client.GetStream();
        using var reader = new StreamReader(stream, Encoding.UTF8);

        try
        {
            // Each line is one JSON message. The loop keeps reading until the peer closes its side
            // of the connection.
            while (!reader.EndOfStream)
            {
                var str = await reader.ReadLineAsync();
                if (string.IsNullOrEmpty(str))
                    continue;

                var message = JsonSerializer.Deserialize<TcpMessage>(str);
                if (message is null)
                    continue;

                switch (message.Type)
                {
                    // A Ping is answered by connecting back to the sender's TCP port, not by
                    // writing on this stream.
                    case TcpMessageType.Ping:
                        await SendTcpPong(ip);
                        break;
                    default:
                        // Other messages go on to whoever listens; an overstock request or update
                        // has the overstock screens reload.
                        if (message.Type is TcpMessageType.OverstockRequest or TcpMessageType.OverstockUpdate)
                            _dataService.NotifyOverstockUpdated();
                        // Handlers are invoked on this background task's thread, not on the UI
                        // thread.
                        TcpMessageReceived?.Invoke(this, new TcpMessageEventArgs(message));
                        break;
                }
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Waits for a semaphore slot, connects, and writes the text as a single Message-type line. The
    /// slot is released in finally whether or not the send succeeds. Errors are not reported to the
    /// caller.
    /// </summary>
    public async Task SendTcpMessage(string recipient, string message, CancellationToken token = default)
    {
        await _sendSemaphore.WaitAsync(token);

        try
        {
            using var client = new TcpClient();

            await client.ConnectAsync(recipient, TCP_PORT, token);

            var stream = client.GetStream();

            var payload = JsonSerializer.Serialize(new TcpMessage()
            {
                Sender = me.IPAddress,
                Type = TcpMessageType.Message,
                Payload = message,
            });
            // The trailing newline matches the ReadLineAsync framing in HandleTcpClient.
            var bytes = Encoding.UTF8.GetBytes(payload + "\n");
            await stream.WriteAsync(bytes, 0, bytes.Length);
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
        }
        finally
        {
            _sendSemaphore.Release();
        }
    }

    private async Task StartPruneTask(CancellationToken ct)
    {
        while (!ct.IsCancellationRequested)
        {
            try
            {
                // The delay comes first, so the first prune pass runs 5 minutes after Start.
                await Task.Delay(PRUNE_INTERNAL_MS, ct);

                // For example, at 12:00 the cutoff is 11:25, so a peer last seen at 11:20 is
                // removed and one seen at 11:30 is kept.
                var cutoff = DateTime.Now.AddMinutes(-MAX_INACTIVE_MINUTES);

                // ConcurrentDictionary allows removing entries while it is being enumerated.
                foreach (var client in ConnectedClients)
                {
                    if (client.Value.LastSeen < cutoff)
                    {
                        ConnectedClients.TryRemove(client.Key, out _);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                break;
            }
            catch (Exception ex)
            {
            }
        }
    }

    /// <summary>
    /// Sends to the first peer whose User matches. If there is none, it returns without sending. It
    /// overwrites message.Sender on the caller's object and does not take a slot from
    /// _sendSemaphore.
    /// </summary>
    public async Task SendMessageToUser(string user, TcpMessage message, CancellationToken ct = default)
    {
        var client = ConnectedClients.Values.FirstOrDefault(x => x.User == user);
        if (client == null) return;

        try
        {
            using var tcp = new TcpClient();
            await tcp.ConnectAsync(client.IPAddress, TCP_PORT, ct);
            var stream = tcp.GetStream();
            message.Sender = me.IPAddress;
            var json = JsonSerializer.Serialize(message);
            var buffer = Encoding.UTF8.GetBytes(json + "\n");
            await stream.WriteAsync(buffer, 0, buffer.Length);
        }
        catch (OperationCanceledException) { /* normal при отмене */ }
        catch (Exception ex)
        {
        }
    }
    /// <summary>
    /// Only cancellation is caught here. Any other error propagates to HandleTcpClient's catch,
    /// which ends reading on that connection.
    /// </summary>
    private async Task SendTcpPong(string recipient, CancellationToken token = default)
    {
        try
        {
            using var client = new TcpClient();

            await client.ConnectAsync(recipient, TCP_PORT, token);

            var stream = client.GetStream();

            var payload = JsonSerializer.Serialize(new TcpMessage()
            {
                Sender = me.IPAddress,
                Type = TcpMessageType.Pong,
                Payload = "Pong",
            });

            var bytes = Encoding.UTF8.GetBytes(payload + "\n");
            await stream.WriteAsync(bytes, 0, bytes.Length);
        }
        catch (OperationCanceledException)
        {
        }
    }
    private bool HasInternetConnection()
    {
        return Connectivity.Current.NetworkAccess == NetworkAccess.Internet;
    }

    /// <summary>
    /// Cancels first so the loops see the token. Then it disposes the timer to end the heartbeat
    /// and stops the TCP listener to end the accept loop.
    /// </summary>
    public void Dispose()
    {
        _cts.Cancel();
        _timer?.Dispose();
        _udpBroadcastClient?.Dispose();
        _udpListener?.Dispose();
        _tcpListener?.Stop();
    }
}
