// Stand-in for the settings plugin: key/value settings kept as settings.json in the data folder
// (QUALAFEN_DATA), as the device keeps them across starts.
using System;
using System.Collections.Generic;
using Plugin.Settings.Abstractions;
using QualaFen.Stubs;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        bool GetValueOrDefault(string key, bool defaultValue);
        string GetValueOrDefault(string key, string defaultValue);
        /// <summary>
        /// The plugin's AddOrUpdateValue returns a bool telling whether the value was saved; here
        /// nothing is returned.
        /// </summary>
        void AddOrUpdateValue(string key, bool value);
        void AddOrUpdateValue(string key, string value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    class FileSettings : ISettings
    {
        static Dictionary<string, object> Read() => DataFolder.Read("settings.json", new Dictionary<string, object>());

        static void Write(string key, object value)
        {
            var values = Read();
            values[key] = value;
            DataFolder.Write("settings.json", values);
        }

        public bool GetValueOrDefault(string key, bool defaultValue) =>
            Read().TryGetValue(key, out var value) ? (bool)value : defaultValue;

        public string GetValueOrDefault(string key, string defaultValue) =>
            Read().TryGetValue(key, out var value) ? (string)value : defaultValue;

        public void AddOrUpdateValue(string key, bool value) => Write(key, value);

        public void AddOrUpdateValue(string key, string value) => Write(key, value);
    }
}
