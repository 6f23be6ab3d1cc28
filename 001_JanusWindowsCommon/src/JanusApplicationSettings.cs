/*
 * Per-user settings store bound to a component and settings key, holding one byte array of saved
 * layout data and exposing its default value.
 */
using System.ComponentModel;
using System.Configuration;

namespace Janus.Windows.Common
{
    public class JanusApplicationSettings : ApplicationSettingsBase
    {
        public JanusApplicationSettings(IComponent component, string settingsKey)
            : base(component, settingsKey)
        {
        }

        [UserScopedSetting()]
        public byte[] LayoutSettings
        {
            get { return (byte[])this["LayoutSettings"]; }
            set { this["LayoutSettings"] = value; }
        }

        public byte[] DefaultLayoutSettings
        {
            get
            {
                // Reads and writes the property's metadata default, not the user's saved value;
                // the cast fails if that default isn't a byte array.
                return (byte[])Properties["LayoutSettings"].DefaultValue;
            }
            set
            {
                Properties["LayoutSettings"].DefaultValue = value;
            }
        }
    }
}
