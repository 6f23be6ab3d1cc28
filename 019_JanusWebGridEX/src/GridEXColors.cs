using System.Drawing;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Colours that the grid gives its styles for a visual style.
	/// </summary>
	internal static class GridEXColors
	{
		/// <summary>
		/// The line under a group row in the Outlook 2003 look.
		/// </summary>
		internal static readonly Color Outlook2003GroupRowBorder = Color.FromArgb(123, 164, 224);
	}
}
