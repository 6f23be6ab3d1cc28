// Converts the Ribbon's style enums to those of the UI edit controls that ComboBoxCommand and
// CheckBoxCommand host. Values match by name.
using System;

namespace Janus.Windows.Ribbon
{
	internal static class StyleConverter
	{
		internal static Janus.Windows.UI.VisualStyle Convert(VisualStyle style)
		{
			return (Janus.Windows.UI.VisualStyle)Enum.Parse(typeof(Janus.Windows.UI.VisualStyle), style.ToString());
		}

		internal static Janus.Windows.Common.OfficeColorScheme Convert(OfficeColorScheme scheme)
		{
			return (Janus.Windows.Common.OfficeColorScheme)Enum.Parse(typeof(Janus.Windows.Common.OfficeColorScheme), scheme.ToString());
		}
	}
}
