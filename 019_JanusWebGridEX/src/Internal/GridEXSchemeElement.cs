namespace Janus.Web.GridEX.Internal
{
	/// <summary>
	/// Represents the enum that indicates the scheme elements that can be customized at item level for GridEX component.
	/// </summary>
	internal enum GridEXSchemeElement
	{
		/// <summary>
		/// Determines the GroupByBox scheme element.
		/// </summary>
		GroupByBox,

		/// <summary>
		/// Determines the GroupByBoxInfo scheme element.
		/// </summary>
		GroupByBoxInfo,

		/// <summary>
		/// Determines the PageNavigator scheme element.
		/// </summary>
		PageNavigator,

		/// <summary>
		/// Determines the ColumnHeader scheme element.
		/// </summary>
		ColumnHeader,

		/// <summary>
		/// Determines the TopRowSeparator scheme element.
		/// </summary>
		TopRowSeparator,

		/// <summary>
		/// Determines the RowHeader scheme element.
		/// </summary>
		RowHeader,
		
		/// <summary>
		/// Determines the GroupHeader scheme element.
		/// </summary>
		GroupHeader,

		/// <summary>
		/// Determines the GroupHeaderTable scheme element.
		/// </summary>
		GroupHeaderTable,

		/// <summary>
		/// Determines the GroupIndent scheme element.
		/// </summary>
		GroupIndent,

		/// <summary>
		/// Determines the GroupIndentBottom scheme element.
		/// </summary>
		GroupIndentBottom,
		
		/// <summary>
		/// Determines the GroupIndentBackground scheme element.
		/// </summary>
		GroupIndentBackground,
		
		/// <summary>
		/// Determines the GroupHeaderAction scheme element.
		/// </summary>
		GroupHeaderAction,

		/// <summary>
		/// Determines the GroupHeaderChild scheme element.
		/// </summary>
		GroupHeaderChild,
		
		/// <summary>
		/// Determines the Row scheme element.
		/// </summary>
		Row,
		
		/// <summary>
		/// Determines the SelectedRow scheme element.
		/// </summary>
		SelectedRow,
		
		/// <summary>
		/// Determines the GroupFooterRow scheme element.
		/// </summary>
		GroupFooterRow,

		/// <summary>
		/// Determines the GroupHeaderRow scheme element.
		/// </summary>
		GroupHeaderRow,

		/// <summary>
		/// Determines the SelectedGroupRow scheme element.
		/// </summary>
		SelectedGroupRow,

		/// <summary>
		/// Determines the AlternateRow scheme element.
		/// </summary>
		AlternateRow,

		/// <summary>
		/// Determines the FilterRow scheme element.
		/// </summary>
		FilterRow,
		
		/// <summary>
		/// Determines the TotalRow scheme element.
		/// </summary>
		TotalRow,

		/// <summary>
		/// Determines the NewRecord scheme element.
		/// </summary>
		NewRecord,

		/// <summary>
		/// Determines the AlternateRowPreview scheme element.
		/// </summary>
		AlternateRowPreview,

		/// <summary>
		/// Determines the RowPreview scheme element.
		/// </summary>
		RowPreview,
	
		/// <summary>
		/// Determines the CalendarHeader scheme element.
		/// </summary>
		CalendarHeader,

		/// <summary>
		/// Determines the CalendarButton scheme element.
		/// </summary>
		CalendarButton,

		/// <summary>
		/// Determines the ScrollBar scheme element.
		/// </summary>
		ScrollBar,

		/// <summary>
		/// Determines the GroupHeaderActionJunction scheme element.
		/// </summary>
		GroupHeaderActionJunction,

		/// <summary>
		/// Determines the GroupHeaderActionOutlook2003
		/// </summary>
		GroupHeaderActionOutlook2003,

		/// <summary>
		/// Determines the GroupHeaderRowOutlook2003
		/// </summary>
		GroupHeaderRowOutlook2003,

		/// <summary>
		/// Determines the GroupHeaderChildOutlook2003
		/// </summary>
		GroupHeaderChildOutlook2003,

		/// <summary>
		/// Determines the GroupFooterRowSeparator
		/// </summary>
		GroupFooterRowSeparator,

		/// <summary>
		/// Determines the ColumnSetHeader
		/// </summary>
		ColumnSetHeader,

		/// <summary>
		/// Determines the ColumnSetHeaderCaption
		/// </summary>
		ColumnSetHeaderCaption,

		/// <summary>
		/// Determines the TableHeader scheme element.
		/// </summary>
		TableHeader,
        DropDownButton,
        TextEditor,

		/// <summary>
		/// Determines the image of an expanded group header's button.
		/// </summary>
		GroupCollapseFilterImage,

		/// <summary>
		/// Determines the image of a collapsed group header's button.
		/// </summary>
		GroupExpandFilterImage
	}
}
