// Stand-in for Xam.Plugins.Settings: values kept in a file in the app's data folder, so they last
// across launches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Unlike the library, which keeps values in Android shared preferences (the default ones when
    /// fileName is null), this stub writes key=value lines to a text file in the data folder, named
    /// settings.txt when fileName is null.
    /// </summary>
    public interface ISettings
    {
        bool Contains(string key, string fileName = null);
        bool GetValueOrDefault(string key, bool defaultValue, string fileName = null);
        DateTime GetValueOrDefault(string key, DateTime defaultValue, string fileName = null);
        bool AddOrUpdateValue(string key, bool value, string fileName = null);
        bool AddOrUpdateValue(string key, DateTime value, string fileName = null);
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
        static string PathOf(string fileName) => Path.Combine(Emulator.DataFolder, (fileName ?? "settings") + ".txt");

        static Dictionary<string, string> Read(string fileName)
        {
            var path = PathOf(fileName);
            return !File.Exists(path) ? new Dictionary<string, string>() :
                File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
        }

        static bool Write(string key, string value, string fileName)
        {
            var values = Read(fileName);
            values[key] = value;
            File.WriteAllLines(PathOf(fileName), values.Select(p => p.Key + "=" + p.Value));
            return true;
        }

        public bool Contains(string key, string fileName = null) => Read(fileName).ContainsKey(key);

        public bool GetValueOrDefault(string key, bool defaultValue, string fileName = null) =>
            Read(fileName).TryGetValue(key, out var value) ? bool.Parse(value) : defaultValue;

        public DateTime GetValueOrDefault(string key, DateTime defaultValue, string fileName = null) =>
            Read(fileName).TryGetValue(key, out var value) ? DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind) : defaultValue;

        public bool AddOrUpdateValue(string key, bool value, string fileName = null) => Write(key, value.ToString(), fileName);

        public bool AddOrUpdateValue(string key, DateTime value, string fileName = null) => Write(key, value.ToString("o"), fileName);
    }
}
