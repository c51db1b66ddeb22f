// Stand-in for the settings plugin: key/value settings kept in memory for the process's lifetime.
using System.Collections.Generic;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        bool GetValueOrDefault(string key, bool defaultValue);
        string GetValueOrDefault(string key, string defaultValue);
        void AddOrUpdateValue(string key, bool value);
        void AddOrUpdateValue(string key, string value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new MemorySettings();
    }

    class MemorySettings : ISettings
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public bool GetValueOrDefault(string key, bool defaultValue) =>
            values.TryGetValue(key, out var value) ? (bool)value : defaultValue;

        public string GetValueOrDefault(string key, string defaultValue) =>
            values.TryGetValue(key, out var value) ? (string)value : defaultValue;

        public void AddOrUpdateValue(string key, bool value) => values[key] = value;

        public void AddOrUpdateValue(string key, string value) => values[key] = value;
    }
}
