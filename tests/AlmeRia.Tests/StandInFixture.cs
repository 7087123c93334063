using System.Net;
using System.Net.Sockets;
using AlmeRia.StandIn;

namespace AlmeRia.Tests;

/// <summary>
/// The stand-in of the outside services, started on a free port of 127.0.0.1 with its shipped data.
/// </summary>
public sealed class StandInFixture : IDisposable
{
    private readonly StandInServer _server;

    public StandInFixture()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        _server = new StandInServer(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "standin-data.json"));
        _server.Start();
    }

    public string BaseUrl => _server.BaseUrl;

    public void Dispose() => _server.Dispose();
}
