using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;

namespace Global
{
    /// <summary>
    /// Application-wide settings: the settings store and the values the desktop parts read from it.
    /// </summary>
    public static class GlobalSettings
    {
        /// <summary>Timeout of one command sent to a browser instance, in minutes.</summary>
        public static int InstanceCommandTimeout { get; set; } = 5;

        /// <summary>Folder for temporary and discarded files.</summary>
        public static string TrashFolder { get; set; } = Path.Combine(Path.GetTempPath(), "CyneRex", "Trash");

        /// <summary>The application's settings store, <c>Settings.ini</c> beside the program.</summary>
        public static SettingsStore Settings { get; set; } =
            new SettingsStore(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.ini"));
    }

    /// <summary>
    /// Settings kept in an INI file: <c>[Section\Group]</c> headers and <c>Key=Value</c> lines.
    /// </summary>
    public sealed class SettingsStore
    {
        private readonly string _path;
        private readonly ConcurrentDictionary<string, string> _values = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public SettingsStore(string path)
        {
            _path = path;
            if (!File.Exists(path))
                return;
            var group = string.Empty;
            foreach (var line in File.ReadAllLines(path))
            {
                var text = line.Trim();
                var equals = text.IndexOf('=');
                if (text.StartsWith("[") && text.EndsWith("]"))
                    group = text.Substring(1, text.Length - 2);
                else if (equals > 0)
                    _values[group + "\\" + text.Substring(0, equals).Trim()] = text.Substring(equals + 1).Trim();
            }
        }

        /// <summary>
        /// Reads a setting, or returns <paramref name="defaultValue"/> when the key is absent or unreadable;
        /// with <paramref name="saveDefault"/> an absent key is written to the file with its default.
        /// </summary>
        public T ReadSetting<T>(string section, string group, string key, T defaultValue, bool saveDefault = true)
        {
            var name = section + "\\" + group + "\\" + key;
            if (_values.TryGetValue(name, out var value))
            {
                try
                {
                    return typeof(T).IsEnum
                        ? (T)Enum.Parse(typeof(T), value, true)
                        : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
                }
                catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is InvalidCastException || ex is OverflowException)
                {
                    return defaultValue;
                }
            }

            var text = Convert.ToString(defaultValue, CultureInfo.InvariantCulture);
            if (saveDefault && _values.TryAdd(name, text))
            {
                try
                {
                    lock (_values)
                        File.AppendAllText(_path, "[" + section + "\\" + group + "]" + Environment.NewLine + key + "=" + text + Environment.NewLine);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    // a read-only program folder keeps the default in memory only
                }
            }
            return defaultValue;
        }
    }

    /// <summary>Process-wide state of the running program.</summary>
    public static class Variables
    {
        /// <summary>True in the ProjectMaker IDE, false in the runner.</summary>
        public static bool IsProjectMaker { get; set; }

        /// <summary>True in the social edition of the product.</summary>
        public static bool IsSocial { get; set; }

        /// <summary>The process-wide random, used for seeds.</summary>
        public static class MainRandom
        {
            private static readonly Random Random = new Random();

            public static int GetNext()
            {
                lock (Random)
                    return Random.Next();
            }
        }
    }
}
