/*
 * Declares the delegates for cancelable and plain panel action events and the option values for
 * docking panels: group layout, caption content and style, image and text alignment, text
 * orientation, rendering mode, inner content kind and loading, visual style, and tab behaviour and
 * strip placement. It also holds internal codes for client-side hit targets, resize dimensions,
 * panel kinds and tab states. Most public enumerations reserve 1 for using the inherited default.
 * InnerContainerType and InnerContainerUrlLoadingMode start at 0 with a real choice.
 * PanelGroupStyle skips 4. Every number is written out, so each stored value keeps its meaning if
 * members are reordered.
 */
using System.Windows.Forms;

namespace Janus.Web.UI.Dock
{
	/// <summary>
	/// Represents the method that handles a cancelable panel action.
	/// </summary>
	public delegate void PanelActionCancelEventHandler(object sender, PanelActionCancelEventArgs e);

	/// <summary>
	/// Represents the method that handles a panel action.
	/// </summary>
	public delegate void PanelActionEventHandler(object sender, PanelActionEventArgs e);

	/// <summary>
	/// Defines enumerations that control group mode visual style.
	/// </summary>
	public enum PanelGroupStyle
	{
		/// <summary>
		/// Tiles the groups horizontally.
		/// </summary>
		HorizontalTiles = 1,

		/// <summary>
		/// Tiles the groups vertically.
		/// </summary>
		VerticalTiles = 2,
			
		/// <summary>
		/// Shows the groups as tabs.
		/// </summary>
		Tab = 3,


		/// <summary>
		/// Shows the groups as an Outlook navigator.
		/// </summary>
		OutlookNavigator = 5
	}

	/// <summary>
	/// Provides panel group caption style and text alignment mode.
	/// </summary>
	/// <remarks>
	/// For additional help see: <see cref="PanelCaptionStyle"/>
	/// </remarks>
	public enum PanelCaptionDisplayMode
	{
		/// <summary>
		/// Use the default value.
		/// </summary>
		UseDefault = 1,

		/// <summary>
		/// The caption shows an image.
		/// </summary>
		Image = 2,

		/// <summary>
		/// The caption shows an image and text.
		/// </summary>
		ImageAndText = 3,

		/// <summary>
		/// The caption shows text.
		/// </summary>
		Text = 4,

		/// <summary>
		/// The caption uses a template.
		/// </summary>
		Template = 5
	}

	/// <summary>
	/// Provides the alignment of an image.
	/// </summary>
	public enum PanelImageAlignment
	{
		/// <summary>
		/// Use the default value.
		/// </summary>
		UseDefault = 1,

		/// <summary>
		/// The image is aligned near.
		/// </summary>
		Near = 2,

		/// <summary>
		/// The image is aligned far.
		/// </summary>
		Far = 3
	}

	/// <summary>
	/// Provides the alignment of text.
	/// </summary>
	public enum PanelTextAlignment
	{
		/// <summary>
		/// Use the default value.
		/// </summary>
		UseDefault = 1,
		
		/// <summary>
		/// The text is aligned near.
		/// </summary>
		Near = 2,

		/// <summary>
		/// The text is aligned at center.
		/// </summary>
		Center = 3,

		/// <summary>
		/// The text is aligned far.
		/// </summary>
		Far = 4
	}

	/// <summary>
	/// Provides panel group caption style and text alignment mode.
	/// </summary>
	/// <remarks>
	/// For additional help see: <see cref="PanelCaptionDisplayMode"/>
	/// </remarks>
	public enum PanelCaptionStyle
	{
		/// <summary>
		/// Use default value.
		/// </summary>
		UseDefault = 1,
		
		/// <summary>
		/// Standard.
		/// </summary>
		Standard = 2,
		
		/// <summary>
		/// Dark.
		/// </summary>
		Dark = 3,
		
		/// <summary>
		/// Light.
		/// </summary>
		Light = 4
	}

	/// <summary>
	/// Provides the orientation of text.
	/// </summary>
	public enum TextOrientation
	{
	/// <summary>
	/// Default value.
	/// </summary>
		Default = 1,

	/// <summary>
	/// Vertical Orientation.
	/// </summary>
		Vertical = 2,
	
	/// <summary>
	/// Horizontal Orientation.
	/// </summary>
		Horizontal = 3
	}

	/// <summary>
	/// Represents the panel manager rendering mode.
	/// </summary>
	public enum OperationMode
	{
		/// <summary>
		/// Use normal rendering mode.
		/// </summary>
		Server = 1,

		/// <summary>
		/// Use callback rendering mode.
		/// </summary>
		CallBack = 2
	}

	/// <summary>
	/// Represents a client side panel object.
	/// </summary>
	internal enum ClientPanelObject
	{
		/// <summary>
		/// Negative values mean a tab separator or no target, and the positive ones name the client
		/// object that was hit; 0 is not used.
		/// </summary>
		TabSeparator = -2,
		None = -1,
		OutlookButton = 1,
		PanelCaption = 2,
		HorizontalTileSeparator = 3,
		VerticalTileSeparator = 4
	}

	/// <summary>
	/// Supplies dimension that should be used in calculating dimensions within
	/// splits.
	/// </summary>
	internal enum DimensionResize
	{
		/// <summary>
		/// The Height.
		/// </summary>
		Height = 1,

		/// <summary>
		/// The Width.
		/// </summary>
		Width = 2
	}

	/// <summary>
	/// Describes different types of panels.
	/// </summary>
	internal enum UIPanelType
	{
		/// <summary>
		/// PanelBase takes 0, so a zero value reads as the base kind; the two concrete kinds follow
		/// as 1 and 2.
		/// </summary>
		PanelBase = 0,
		Panel = 1,
		PanelGroup = 2
	}

	/// <summary>
	/// Declares the kinds of inner content supported by a panel.
	/// </summary>
	public enum InnerContainerType
	{
		/// <summary>
		/// Use an url.
		/// </summary>
		UseUrl = 0,

		/// <summary>
		/// Use inner container frames.
		/// </summary>
		UseFrames = 1,

		/// <summary>
		/// Use a user control url.
		/// </summary>
		UseUserControlUrl = 2,

		/// <summary>
		/// Use template mode.
		/// </summary>
		UseTemplate = 3
	}

	/// <summary>
	/// Declares different available modes of loading inner container frame urls.
	/// </summary>
	public enum InnerContainerUrlLoadingMode
	{
		/// <summary>
		/// Load when the panel loads.
		/// </summary>
		OnPanelLoad = 0,

		/// <summary>
		/// Load when the panel is selected.
		/// </summary>
		OnPanelSelected = 1
	}

	/// <summary>
	/// Provides the visual style of panels.
	/// </summary>
	public enum PanelVisualStyle
	{
		/// <summary>
		/// Same numbers as VisualStyle, with UseDefault in place of Default, so a value keeps its
		/// meaning when converted between the two by number.
		/// </summary>
		UseDefault = 1,
		Standard = 2,
		Office2003Blue = 3,
		Office2003Olive = 4,
		Office2003Silver = 5,
		Office2007Blue = 6
	}

	/// <summary>
	/// Provides the behavior of a selected tab.
	/// </summary>
	public enum TabSelectedBehavior
	{
		/// <summary>
		/// Starts at 1 with None as the first value; there is no separate default member.
		/// </summary>
		None = 1,
		HideAdjacentBorders = 2,
		HideAdjacentRightBorder = 3
	}

	/// <summary>
	/// Identifies the format style used for a tab state.
	/// </summary>
	internal enum TabStateStyle
	{
		/// <summary>
		/// None is 0; each other member stands for one of the tab's format style properties.
		/// </summary>
		None = 0,
		FormatStyle = 1,
		HotFormatStyle = 2,
		PressedFormatStyle = 3,
		SelectedFormatStyle = 4,
		DisabledFormatStyle = 5
	}

	/// <summary>
	/// Provides the alignment of the tab strip.
	/// </summary>
	public enum TabStripAlignment
	{
		/// <summary>
		/// Written in hexadecimal but numbered 1 to 3, with 1 for the default like the other
		/// alignment enumerations.
		/// </summary>
		UseDefault = 0x1,
		Bottom = 0x2,
		Top = 0x3
	}
}
