namespace TordaBex.Properties {
    /// <summary>
    /// The program's application settings. Program.Main takes the default instance; no setting
    /// is read from it, so it holds none.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
    }
}
