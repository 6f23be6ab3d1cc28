using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Tab
{
	/// <summary>
	/// Specifies the border style of the tabs.
	/// </summary>
	public enum PageBorder
	{
		/// <summary>
        /// Draw the border around all the tabs.
		/// </summary>
		All,
		/// <summary>
        /// Draw a border line underneath the tabs (usually at Bottom).
		/// </summary>
		StripLine,
		/// <summary>
        /// Don't draw a border, neither around the tabs, nor underneath.
		/// </summary>
		None
	}

	/// <summary>
	/// Specifies the draw style for tabs.
	/// </summary>
	internal enum TabBorderStyle
	{
		/// <summary>
        /// Box is not drawn vertically at the tabs edges.
		/// </summary>
		Rounded,
		/// <summary>
        /// Box is drawn vertically at the tabs edges, but the last draws() border is not visible outside.
		/// </summary>
		Truncated,
		/// <summary>
        /// Box drawn vertically at the tabs edges including an visible outside line.
		/// </summary>
		Full,
	}

	/// <summary>
	/// Specifies the display type for tabs.
	/// </summary>
	public enum TabDisplay
	{
		/// <summary>
        /// Show image and text.
		/// </summary>
		ImageAndText,
		/// <summary>
        /// Show text only.
		/// </summary>
		Text,
		/// <summary>
        /// Show image only.
		/// </summary>
		Image,
		/// <summary>
        /// Show image and text only if the tab is selected.
		/// </summary>
		ImageAndTextOnSelected,
	}

	/// <summary>
	/// Specifies the alignments of the tabs inside a <see cref="Janus.Windows.UI.Tab.UITabPage">page</see>.
	/// </summary>
	public enum TabStripAlignment
	{
		/// <summary>
        /// Tabs are displayed on the top of the page.
		/// </summary>
		Top,
		/// <summary>
        /// Tabs are displayed on the left of the page.
		/// </summary>
		Left,
		/// <summary>
        /// Tabs are displayed on the right of the page.
		/// </summary>
		Right,
		/// <summary>
        /// Tabs are displayed on the bottom of the page.
		/// </summary>
		Bottom
	}

	/// <summary>
	/// Specifies the visual style used in the <see cref="UITabPage">page</see>.
	/// </summary>
	public enum TabVisualStyle
	{
		/// <summary>
        /// The tabs will appear flat.
		/// </summary>
		Flat,
		/// <summary>
        /// The tabs will appear as in Outlook2003.
		/// </summary>
		Office2003,
		/// <summary>
        /// The tabs will appear as in Visual Studio 2005.
		/// </summary>
		VS2005,
		/// <summary>
        /// The tabs will appear with the Normal look.
		/// </summary>
		Normal,
		/// <summary>
        /// The tabs will appear in Light 3D style.
		/// </summary>
		Light3D,
		/// <summary>
        /// The tabs will appear in Office 2007 style.
		/// </summary>
		Office2007,
		/// <summary>
        /// The tabs will appear in Visual Studio 2010 style.
		/// </summary>
		VS2010,
		/// <summary>
        /// The tabs will appear in Office 2010 style.
		/// </summary>
		Office2010,
	}

	/// <summary>
	/// Specifies the text orientation for tabs that have the vertical <see cref="Janus.Windows.UI.Tab.UITabPage">TabStripAlignment</see>.
	/// </summary>
	public enum TextOrientation
	{
		/// <summary>
        /// The text will be displayed vertically, and the tab will be narrower.
		/// </summary>
		Default,	
		/// <summary>
        /// The text will be displayed vertically for tabs that have the vertical <see cref="Janus.Windows.UI.Tab.UITabPage">TabStripAlignment</see>.
		/// </summary>
		Vertical,
		/// <summary>
        /// The text will be displayed horizontally for tabs that have the vertical <see cref="Janus.Windows.UI.Tab.UITabPage">TabStripAlignment</see>.
		/// </summary>
		Horizontal,
	}
}
