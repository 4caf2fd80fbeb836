using System.Configuration;

namespace CommonLibraries.DatabaseManager
{
    /// <summary>
    /// The application settings of the database manager: the provider type and provider that
    /// DatabaseHandler takes when the caller gives none, and the account it logs on with when the
    /// operating-system login fails. They are read from the program's .config file; left empty
    /// there, DatabaseHandler falls back to OLEDB and OraOLEDB.Oracle.1 itself.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string DBProvider
        {
            get { return (string)this["DBProvider"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string DBProviderType
        {
            get { return (string)this["DBProviderType"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string DefaultUser
        {
            get { return (string)this["DefaultUser"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string DefaultPwd
        {
            get { return (string)this["DefaultPwd"]; }
        }
    }
}
