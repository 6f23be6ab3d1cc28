using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
	// The text a shortcut is shown with in menus and the keyboard form, such as "Ctrl+N".
	internal static class JanusShortcutHandler
	{
		internal static string GetShortcutString(Shortcut shortcut)
		{
			if (shortcut == Shortcut.None)
				return "";
			return TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)shortcut);
		}
	}
}
