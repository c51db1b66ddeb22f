// The device's data folder, for the stand-ins that keep data across starts (compiled into each of them):
// QUALAFEN_DATA, or a QualaFen folder under the user's local application data. Each keeps its data
// there as a JSON file.
using System;
using System.IO;
using Newtonsoft.Json;

namespace QualaFen.Stubs
{
    static class DataFolder
    {
        public static string Path =>
            Environment.GetEnvironmentVariable("QUALAFEN_DATA") is string d && d.Length > 0
                ? d
                : System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QualaFen");

        /// <summary>The value kept in that file, or empty while there is no such file.</summary>
        public static T Read<T>(string file, T empty)
        {
            var path = System.IO.Path.Combine(Path, file);
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : empty;
        }

        public static void Write(string file, object value)
        {
            Directory.CreateDirectory(Path);
            File.WriteAllText(System.IO.Path.Combine(Path, file), JsonConvert.SerializeObject(value));
        }
    }
}
