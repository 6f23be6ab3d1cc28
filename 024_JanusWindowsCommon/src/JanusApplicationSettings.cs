/*
 * Keeps a per-user byte array of layout data in application settings, scoped by the component and
 * settings key given to the constructor.
 */
using System.Configuration;
using System.Windows.Forms;
using System.ComponentModel;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Common
{
	public class JanusApplicationSettings : ApplicationSettingsBase
	{
		public JanusApplicationSettings(System.ComponentModel.IComponent component, string settingsKey) : base(component, settingsKey)
		{
		}

		[UserScopedSetting()]
		public byte[] LayoutSettings
		{
			get
			{
				return ((byte[]) (this["LayoutSettings"]));
			}
			set
			{
				this["LayoutSettings"] = value;
			}
		}

		/// <summary>
		/// Reads and sets the default value in the LayoutSettings property metadata, not the saved
		/// user value.
		/// </summary>
		public byte[] DefaultLayoutSettings
		{
			get
			{
				return ((byte[]) (base.Properties["LayoutSettings"].DefaultValue));
			}
			set
			{
				base.Properties["LayoutSettings"].DefaultValue = value;
			}
		}
	}
}
