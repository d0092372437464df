namespace DLNA_Server.Properties
{
    /// <summary>
    /// Application-scoped settings, read from DLNA_Server.exe.config (src/App.config).
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// "Bell", "Bike horn", "Cat meow", "Glass", "Morse code", "Ta da", or "null" for no sound.
        /// </summary>
        [System.Configuration.ApplicationScopedSetting()]
        [System.Configuration.DefaultSettingValue("Bell")]
        public string NotificationSound
        {
            get { return ((string)(this["NotificationSound"])); }
        }

        /// <summary>
        /// Minutes the server runs before the restart prompt opens.
        /// </summary>
        [System.Configuration.ApplicationScopedSetting()]
        [System.Configuration.DefaultSettingValue("60")]
        public int UptimeLimit
        {
            get { return ((int)(this["UptimeLimit"])); }
        }
    }
}
