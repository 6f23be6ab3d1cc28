/*
 * Lists, by fixed number, the style elements the visual style editor writes to its XML document:
 * one set for command bars and menus, another for panel captions, navigator, tiles and tabs.
 * Elements are matched by these numbers on load, so existing members must keep their values and
 * new ones are added at the end.
 */
namespace Janus.Web.UI.Internal
{
	/// <summary>
	/// Represents all schema elements that can be serialized to
	/// the XML data document during the Visual Style Editor.
	/// </summary>
	internal enum CommandsBarSchemeElement
	{
		//
		// MARKER: These must be the same so the code can properly load
		//
		ToolBar = 0,
		ToolBarItem = 1,
		ToolBarHotItem = 2,
		ToolBarSelectedItem = 3,
		ToolBarSeparator = 4,

		// New to .Net version
		ToolBarLeftSeparator = 5,
		ToolBarRightSeparator = 6,

		ToolBarPressedItem = 7,
		ToolBarItemInnerSpan = 8,
		ToolBarItemInnerSpanMenu = 9,

		MenuBar = 10,
		MenuBarHotItem = 11,
		MenuBarItem = 12,
		MenuBarPressedItem = 13,
		MenuBarDropDownIndicator = 14,
		MenuBarItemInnerSpan = 15,
		MenuItemDropDown = 16,
		MenuItemImageArea = 17,
		MenuItemImageAreaPressed = 18,
		MenuItem = 19,
		MenuItemHot = 20,
		MenuItemPressed = 21,
		MenuItemSeparator = 22,

		// New to .Net version
		MenuBarToolBarPressedItem = 23
	}

	/// <summary>
	///  Represents schema elements that can be serialized to
	///  the XML data document during the Visual Style Editor.
	/// </summary>
	internal enum UISchemeElement
	{
		//
		// MARKER: These must be the same so the code can properly load
		//
		DarkCaption = 0,
		/// <summary>
		/// From here each member is one more than the one before, so LightCaption is 1 and
		/// LightCaptionEx is 30; inserting a member in the middle would renumber everything after
		/// it.
		/// </summary>
		LightCaption,
		OutlookNavigatorSplit,
		OutlookNavigatorItem,
		OutlookNavigatorItemSelected,
		OutlookNavigatorItemHot,
		OutlookNavigatorItemPressed,
		HorizontalTilesSplit,
		VerticalTilesSplit,
		TabButtonsBackground,
		TabButtonSeparator,
		TabButtonSelected,
		TabButtonTopSelected,
		TabButton,
		TabButtonTop,
		TabButtonCellA,
		TabButtonCellB,
		TabButtonCellC,
		TabButtonCellD,
		TabButtonCellE,
		TabButtonCellF,
		TabButtonHot,
		TabButtonHotTop,
		TabButtonPressed,
		TabScroll,

		/// <summary>
		/// These share names with CommandsBarSchemeElement members but not their numbers:
		/// MenuItemDropDown is 25 here and 16 there.
		/// </summary>
		MenuItemDropDown,
		MenuItemImageArea,
		MenuItem,
		MenuItemHot,

		DarkCaptionEx,
		LightCaptionEx
	}
}
