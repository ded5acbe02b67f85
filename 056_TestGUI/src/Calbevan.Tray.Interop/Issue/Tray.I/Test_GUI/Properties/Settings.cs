// Missing in the first commit: the screen's saved settings (per user).
using System.Configuration;

namespace Test_GUI.Properties
{
    /// <summary>
    /// Per-user settings with defaults taken from the attributes.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// One synchronized instance that the whole program shares; changes are kept only once Save
        /// is called on it.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public string ScaleGroupNumber
        {
            // Values are stored under the property's own name, the key that the base class saves
            // under.
            get { return (string)this[nameof(ScaleGroupNumber)]; }
            set { this[nameof(ScaleGroupNumber)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CallerIDSerialNumber
        {
            get { return (string)this[nameof(CallerIDSerialNumber)]; }
            set { this[nameof(CallerIDSerialNumber)] = value; }
        }
    }
}
