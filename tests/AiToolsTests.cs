/*
 * Checks AiTools' port helpers against real loopback sockets: a random port must be free and in
 * range, and PingHost must follow a listener's state.
 */
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace EvdaRen.TorriVia.Tests
{
    public class AiToolsTests
    {
        [Fact]
        public void RandomPortIsInRangeAndFree()
        {
            var port = AiTools.GetRandomPort();

            Assert.InRange(port, 10000, 44999);
            Assert.False(AiTools.PingHost("127.0.0.1", port));
        }

        [Fact]
        public void PingHostTellsListeningFromClosedPort()
        {
            // Port 0 makes the OS pick a free port, which is read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;

            Assert.True(AiTools.PingHost("127.0.0.1", port));
            listener.Stop();
            Assert.False(AiTools.PingHost("127.0.0.1", port));
        }
    }
}
