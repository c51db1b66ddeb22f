using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using QualaFen.Server;
using Xunit;

namespace QualaFen.Portable.Tests
{
    /// <summary>Starts stubs/Server once on a free loopback port and points the host at it (QUALAFEN_API).</summary>
    public sealed class TestServer : IDisposable
    {
        readonly WebApplication app;

        public TestServer()
        {
            app = ServerApp.Build("http://127.0.0.1:0");
            app.StartAsync().GetAwaiter().GetResult();
            var address = app.Urls.First() + "/";
            // Every test starts through the host's Init, which points RestService at QUALAFEN_API.
            Environment.SetEnvironmentVariable("QUALAFEN_API", address);
        }

        public void Dispose() => app.StopAsync().GetAwaiter().GetResult();
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<TestServer> { }
}
