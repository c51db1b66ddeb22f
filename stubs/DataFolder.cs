// The device's data folder, for the stand-ins that keep data across starts (compiled into each of them):
// QUALAFEN_DATA, or a QualaFen folder under the user's local application data.
using System;

namespace QualaFen.Stubs
{
    static class DataFolder
    {
        public static string Path =>
            Environment.GetEnvironmentVariable("QUALAFEN_DATA") is string d && d.Length > 0
                ? d
                : System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QualaFen");
    }
}
