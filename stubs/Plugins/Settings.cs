// Stand-in for Xam.Plugins.Settings (not served here): the calls Settings.cs makes, kept in a
// key=value file in the app's local data folder, so saved values outlive a restart.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, int value);
    }
}

namespace Plugin.Settings
{
    using Plugin.Settings.Abstractions;

    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    class FileSettings : ISettings
    {
        /// <summary>
        /// Values are kept in settings.txt under the local application data folder, which the tests
        /// point at a fresh temporary folder through XDG_DATA_HOME; the real plugin keeps them in
        /// the platform's preferences.
        /// </summary>
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "settings.txt");

        static Dictionary<string, string> Read() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public string GetValueOrDefault(string key, string defaultValue) => Read().TryGetValue(key, out var value) ? value : defaultValue;

        public int GetValueOrDefault(string key, int defaultValue) =>
            int.TryParse(GetValueOrDefault(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        public bool AddOrUpdateValue(string key, string value)
        {
            var values = Read();
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
            return true;
        }

        /// <summary>
        /// Ints are kept as invariant text, so an int read falls back to its default when the saved
        /// text is not a number.
        /// </summary>
        public bool AddOrUpdateValue(string key, int value) => AddOrUpdateValue(key, value.ToString(CultureInfo.InvariantCulture));
    }
}
