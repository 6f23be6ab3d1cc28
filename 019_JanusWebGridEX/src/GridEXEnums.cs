/*
 * Enums for grid template cells, text alignment, themed areas, total-row placement, tri-state
 * values, trimming, up-down style, update mode and visual style, plus the UpdatingCell delegate.
 */
using System;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Each cell kind has its own bit, and All (31) is 1+2+4+8+16, so All &amp; TotalRowCells is
	/// nonzero; a new kind needs the next bit and a larger All.
	/// </summary>
	[Flags]
	public enum TemplateCells
	{
		None = 0,
		RowCells = 1,
		NewRowCells = 2,
		FilterRowCells = 4,
		TotalRowCells = 8,
        GroupTotalRowCells = 16,
        All = 31,
	}

	internal enum TemplateType
	{
		PreviewRow = 1,
		Cell = 2,
		PageNavigator = 3,
		PageNavigatorPanel = 4,
	}

	/// <summary>
	/// Determines how text strings are aligned.
	/// </summary>
	public enum TextAlignment
	{
		Left = 1,
		Right = 2,
		Center = 3,
		Justify = 4,
	}

	internal enum ThemedArea
	{
		None = 1,
		ScrollBars = 2,
		EditControls = 3,
		Headers = 4,
		GroupByBox = 5,
		TreeGliphs = 6,
		GroupRows = 7,
		ControlBorder = 8,
		All = 9,
	}

	public enum TotalRowPosition
	{
		BottomScrollable = 0,
		BottomFixed = 1,
	}

	public enum TriState
	{
		Empty = 1,
		False = 2,
		True = 3,
	}

	public enum Trimming
	{
		NoTrimming = 0,
		Ellipsis = 1,
	}

	public enum UpDownStyle
	{
		UpDownCombo = 0,
		UpDownList = 1,
	}

	public enum UpdateMode
	{
		RowUpdate = 1,
		RowUpdateBatch = 2,
	}

	public delegate void UpdatingCellEventHandler( object sender, UpdatingCellEventArgs e );

	public enum VisualStyle
	{
		Default = 1,
		Standard = 2,
		Office2003Blue = 3,
		Office2003Olive = 4,
		Office2003Silver = 5,
		Custom = 6,
		Office2007 = 7,
	}
}
