using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using QualaFen.Portable.Infrastructure.Services.Net;
using QualaFen.Server;
using Xunit;

namespace QualaFen.Portable.Tests
{
    /// <summary>Starts stubs/Server once on a free loopback port and points RestService at it.</summary>
    public sealed class TestServer : IDisposable
    {
        readonly WebApplication app;

        public TestServer()
        {
            app = ServerApp.Build("http://127.0.0.1:0");
            app.StartAsync().GetAwaiter().GetResult();
            var address = app.Urls.First() + "/";
            // The host's Init reads QUALAFEN_API, so the address holds for tests that call it too.
            Environment.SetEnvironmentVariable("QUALAFEN_API", address);
            RestService.BaseAddress = address;
        }

        public void Dispose() => app.StopAsync().GetAwaiter().GetResult();
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<TestServer> { }
}
