using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QualaFen.Portable.Tests
{
    /// <summary>Starts the host stand-in on a fresh data folder.</summary>
    static class TestHost
    {
        public static string Init()
        {
            var data = Path.Combine(Path.GetTempPath(), "qualafen-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("QUALAFEN_DATA", data);
            QualaFen.Host.Platform.Init();
            return data;
        }
    }
}
