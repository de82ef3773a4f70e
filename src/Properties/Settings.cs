using System.Configuration;

namespace MelvoVex.LaMP.Properties
{
    /// <summary>
    /// User settings, saved per user by the .NET settings provider.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string PosterName
        {
            get { return (string)this["PosterName"]; }
            set { this["PosterName"] = value; }
        }
    }
}
