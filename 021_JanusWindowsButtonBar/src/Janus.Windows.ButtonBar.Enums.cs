// The enumerations and event delegates of the ButtonBar assembly; their members are the ones the control's files use, the default value of the control's
// properties first.
using System;

namespace Janus.Windows.ButtonBar
{
	public enum ButtonBarStyle
	{
		Default,
		VisualStudio,
		VS2005,
		VS2010,
		OutlookExpress,
		CommonDialog,
		Office2000,
		OfficeXP,
		Office2003,
		Office2007,
		Office2010
	}

	public enum ButtonBarView
	{
		LargeIcons,
		SmallIcons
	}

	public enum ButtonBarOrientation
	{
		Vertical,
		Horizontal
	}

	public enum ButtonBarArea
	{
		ButtonBar,
		Background,
		GroupHeader,
		GroupBackground,
		Item
	}

	public enum GroupAppearance
	{
		Light3D,
		Standard,
		Flat,
		PopUp,
		Office
	}

	public enum ItemAppearance
	{
		PopUp,
		Flat,
		Office
	}

	public enum UnfoldEffect
	{
		Slide,
		None
	}

	public enum ScrollLocation
	{
		ItemsLevel,
		GroupsLevel,
		LeftTop,
		ScrollButtonsTogether,
		VS2005
	}

	public enum SelectionArea
	{
		Image,
		Item,
		ImageOnly,
		FullItem
	}

	public enum DragMode
	{
		Automatic,
		AutomaticNoMove,
		None
	}

	public enum DragStyle
	{
		DropLine,
		Rtl,
		Standard,
		InvertedRect
	}

	public enum ItemState
	{
		Normal,
		Selected,
		Focus,
		SelectedFocus
	}

	public enum newBorderStyle
	{
		None,
		Flat,
		Raised,
		RaisedLight3D,
		Sunken,
		SunkenLight3D
	}

	[Flags]
	public enum BorderFlags
	{
		None = 0,
		Left = 1,
		Top = 2,
		Right = 4,
		Bottom = 8,
		All = Left | Top | Right | Bottom
	}

	[Flags]
	public enum ThemedArea
	{
		None = 0,
		Background = 1,
		Border = 2,
		Groups = 4,
		Items = 8,
		ScrollButton = 16,
		All = Background | Border | Groups | Items | ScrollButton
	}

	[Flags]
	public enum OwnerDrawnArea
	{
		None = 0,
		GroupHeader = 1,
		GroupBackground = 2,
		Items = 4,
		All = GroupHeader | GroupBackground | Items
	}

	public enum Alignment
	{
		Near,
		Center,
		Far
	}

	public enum ImageDrawMode
	{
		Stretched,
		Tile,
		Centered
	}

	public enum TriState
	{
		Empty,
		True,
		False
	}

	public enum AlphaMode
	{
		Empty,
		None,
		Opaque,
		Transparent,
		UseAlpha
	}

	public enum PredefinedStyle
	{
		None,
		Groups,
		Items,
		GroupBackground,
		Hot,
		Pressed,
		Selected,
		Disabled
	}

	public enum HitTest
	{
		None,
		ButtonBarGroup,
		ButtonBarItem
	}

	public enum BackgroundGradientMode
	{
		Empty,
		Solid,
		Horizontal,
		Vertical,
		Diagonal,
		DiagonalBackwards
	}

	public enum VisualStyle
	{
		Default,
		Standard,
		Office2003,
		VS2005,
		Office2007,
		VS2010,
		Office2010
	}

	public enum BorderStyle
	{
		None,
		Standard,
		Flat,
		Light3D
	}

	public enum Office2007ColorScheme
	{
		Default,
		Blue,
		Silver,
		Black,
		Custom
	}

	public delegate void ItemEventHandler(object sender, ItemEventArgs e);

	public delegate void ItemCancelEventHandler(object sender, ItemCancelEventArgs e);

	public delegate void GroupEventHandler(object sender, GroupEventArgs e);

	public delegate void GroupCancelEventHandler(object sender, GroupCancelEventArgs e);

	public delegate void DrawButtonBarAreaEventHandler(object sender, DrawButtonBarAreaEventArgs e);

	/// <summary>
	/// The owner of a group, an item or a format style: the ButtonBar it belongs to.
	/// </summary>
	public interface IFormatStyleOwner
	{
		ButtonBar ButtonBar { get; }
	}
}
