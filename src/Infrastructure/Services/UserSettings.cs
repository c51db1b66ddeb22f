using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace QualaFen.Portable.Infrastructure.Services
{
    /// <summary>
    /// Represents a class for managing local application settings
    /// </summary>
    public class UserSettings
    {
        /// <summary>
        /// Gets application settings values
        /// </summary>
        public static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// Gets or sets status of push notification 
        /// </summary>
        public static bool PushEnabled
        {
            // Push notifications count as enabled until the user stores another value.
            get => AppSettings.GetValueOrDefault(nameof(PushEnabled), true);
            set => AppSettings.AddOrUpdateValue(nameof(PushEnabled), value);
        }

        /// <summary>
        /// Gets or sets preferred e-mail address
        /// </summary>
        public static string PreferedEmail
        {
            // With no stored address the empty string is returned, never null.
            get => AppSettings.GetValueOrDefault(nameof(PreferedEmail), "");
            set => AppSettings.AddOrUpdateValue(nameof(PreferedEmail), value);
        }
    }
}
