// The painting enums of the designer's grid preview, the style-list toolbar options and the kinds of
// layout row and item; each lists the values its callers name. Declared here, they stand before the
// web grid's enums of the same names in the designer's namespaces.
using System;

namespace Janus.Web.GridEX.Designer
{
	public enum TextAlignment
	{
		Empty,
		Near,
		Center,
		Far
	}

	public enum AlphaMode
	{
		Empty,
		Default,
		Opaque,
		Transparent,
		UseAlpha,
		Inherit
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

	public enum ImageHorizontalAlignment
	{
		Empty,
		Center,
		Near,
		Far,
		AfterText
	}

	public enum ImageVerticalAlignment
	{
		Empty,
		Center,
		Near,
		Far,
		TopOfText,
		BottomOfText
	}

	internal enum BorderStyle
	{
		None,
		Flat,
		Raised,
		RaisedLight3D,
		Sunken,
		SunkenLight3D
	}

	internal enum ButtonAppearance
	{
		Regular,
		Flat,
		FlatBorderless,
		Light3D,
		PopUp
	}

	[Flags]
	internal enum BorderFlags
	{
		None = 0,
		Left = 1,
		Top = 2,
		Right = 4,
		Bottom = 8,
		All = Left | Top | Right | Bottom
	}

	[Flags]
	internal enum ThemedArea
	{
		None = 0,
		ScrollBars = 1,
		Headers = 4,
		ControlBorder = 64,
		All = 1023
	}

	internal enum ScrollBars
	{
		Vertical,
		Horizontal,
		Both,
		Automatic
	}

	internal enum View
	{
		Table,
		Card
	}

	internal enum ScrollBarType
	{
		Vertical,
		Horizontal
	}

	public enum PredefinedStyle
	{
		None,
		RowFormatStyle,
		AlternatingRowFormatStyle,
		HeaderFormatStyle,
		GroupByBoxFormatStyle,
		GroupByBoxInfoFormatStyle,
		GroupRowFormatStyle,
		PreviewRowFormatStyle,
		CardCaptionFormatStyle,
		CardColumnHeaderFormatStyle,
		SelectedFormatStyle,
		SelectedInactiveFormatStyle,
		LinkFormatStyle,
		RowWithErrorsFormatStyle,
		TableHeaderFormatStyle
	}

	[Flags]
	internal enum ToolbarOptions
	{
		None = 0,
		Add = 1,
		Remove = 2,
		Clear = 4,
		MoveUp = 8,
		MoveDown = 16,
		All = 63
	}
}

namespace Janus.Web.GridEX.Designer.Internal
{
	internal enum LayoutItemType
	{
		PreviewRow,
		GroupByBoxHeader,
		ColumnHeader,
		TotalRowCell,
		GroupHeaderRow,
		GroupTotalCell,
		RowHeader,
		NewRowSeparator,
		TotalRowSeparator,
		ColumnSetHeader,
		CardCell,
		EmptyHeader,
		TableHeader,
		GroupByBoxTableHeader
	}

	internal enum LayoutRowType
	{
		ColumnHeader
	}
}
