/*
 * Persists the language, color and style choices through the cross-platform settings plugin,
 * storing each value under its own property name as the key.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace RadioModel.Services
{
    public static class Settings
    {
        static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }

        public static string Language
        {
            get => AppSettings.GetValueOrDefault(nameof(Language), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Language), value);
        }

        public static int Color
        {
            // Returns 5 until a color has been stored. Style falls back to 2 and Language to an
            // empty string.
            get => AppSettings.GetValueOrDefault(nameof(Color), 5);
            set => AppSettings.AddOrUpdateValue(nameof(Color), value);
        }

        public static int Style
        {
            get => AppSettings.GetValueOrDefault(nameof(Style), 2);
            set => AppSettings.AddOrUpdateValue(nameof(Style), value);
        }
    }
}
