// Fields of GridEXTable behind its properties and layout (the property each backs is named beside it).
using System.ComponentModel;
using System.Drawing;

namespace Janus.Windows.GridEX
{
	public partial class GridEXTable
	{
		private CellLayoutMode cellLayoutMode; // CellLayoutMode
		private GridEXFormatStyle previewRowFormatStyleValue; // PreviewRowFormatStyle
		private GridEXFormatStyle groupFormatStyle; // GetGroupFormatStyle
		private GridEXFormatStyle alternatingRowFormatStyleValue; // AlternatingRowFormatStyle
		private GridEXFormatStyle groupByBoxInfoFormatStyleValue; // GroupByBoxInfoFormatStyle
		private GridEXFormatStyle rowFormatStyleValue; // RowFormatStyle
		private GridEXFormatStyle headerFormatStyleValue; // HeaderFormatStyle
		private GridEXFormatStyle rowHeaderFormatStyleValue; // RowHeaderFormatStyle
		private GridEXFormatStyle totalRowFormatStyleValue; // TotalRowFormatStyle
		private GridEXFormatStyle groupTotalRowFormatStyleValue; // GroupTotalRowFormatStyle
		private GridEX gridEXValue; // GridEX
		private GridEXFormatStyle tableHeaderFormatStyleValue; // TableHeaderFormatStyle
		private GridEXFormatStyle newRowFormatStyleValue; // NewRowFormatStyle
		private InheritableBoolean columnSetHeadersValue; // ColumnSetHeaders
		internal bool needsLayout; // the layout is to be built again
		private Pen gridLinePen; // GridLinePen
		private bool previewRow; // PreviewRow
		private int akc;
		private InheritableBoolean useGroupRowSelector; // UseGroupRowSelector
		private InheritableBoolean tableHeaderValue; // TableHeader
		private RowHeaderContent rowHeaderContentValue; // RowHeaderContent
		private GridLines gridLinesValue; // GridLines
		private InheritableBoolean repeatHeadersValue; // RepeatHeaders
		private string cellToolTipTextValue; // CellToolTipText
		private GridLineStyle gridLineStyleValue; // GridLineStyle
		private InheritableBoolean allowEditValue; // AllowEdit
		private InheritableBoolean expandableGroupsValue; // ExpandableGroups
		private InheritableBoolean columnHeadersValue; // ColumnHeaders
		private InheritableBoolean rowHeadersValue; // RowHeaders
		private InheritableBoolean allowDeleteValue; // AllowDelete
		private bool akw;
		private bool showGroupConditionCount; // ShowGroupConditionCount
		private InheritableBoolean allowRemoveColumnsValue; // AllowRemoveColumns
		private InheritableBoolean hideColumnsWhenGroupedValue; // HideColumnsWhenGrouped
		private PropertyDescriptor propTotalRowDescriptor; // PropTotalRowDescriptor
		private GridEXColumnSetCollection columnSetsValue; // ColumnSets
		private Internal.ColumnPrintLayout printLayout; // the print layout of the columns, made when the table is first printed
		private CellToolTip cellToolTipValue; // CellToolTip
		private GridEXFormatConditionCollection formatConditions; // FormatConditions
		private GridEXFormatCondition groupCondition; // the table's own condition, which the conditions collection owns

		// Drops the print layouts of the table and its child tables: the next print builds them again.
		internal void ResetPrintLayout()
		{
			this.printLayout = null;
			foreach (GridEXTable childTable in this.ChildTables)
				childTable.ResetPrintLayout();
		}

		// Whether the header shows the column sets' headers over their columns' headers.
		internal bool IsFlatMultiHeader()
		{
			return this.cellLayoutMode == CellLayoutMode.UseColumnSets && this._ShowColumnSetHeaders();
		}

		// The height of the table's caption header: a line of its header style's font, at least as tall as the
		// grid's images; no height when the table shows no caption.
		internal int GetTableHeaderHeight(Graphics g)
		{
			if (!this.TableHeaderInternal || this.GridEX == null)
				return 0;
			GridEXFormatStyle style = this.GridEX.GetTableHeaderFormatStyle(this);
			int height = Janus.Windows.GridEX.Internal.JNSCK.RoundToInt(style.GetFont(this.GridEX.Font).GetHeight(g)) + 2;
			if (height < this.GridEX.ImageSize.Height + 2)
				height = this.GridEX.ImageSize.Height + 2;
			return height + 2;
		}

		// The grid lines' colour or style changed: the pen is made again and the grid lays out again.
		private void OnGridLineChanged()
		{
			if (this.gridLinePen != null)
			{
				this.gridLinePen.Dispose();
				this.gridLinePen = null;
			}
			this.OnChanged();
		}

		// Whether the table's group rows can be expanded and collapsed (ExpandableGroups; they can unless it is
		// False).
		internal bool IsExpandable()
		{
			return this.expandableGroupsValue != InheritableBoolean.False;
		}

		// Whether the table has no child tables, and whether it is a child table.
		internal bool IsLeafTable
		{
			get { return this.ChildTables.Count == 0; }
		}

		internal bool HasParent
		{
			get { return this.ParentTable != null; }
		}

		// A setting of the table changed: its grid lays out again.
		// Whether the table is fitting its columns to the grid's width (AutoSizeColumns).
		internal bool IsAutoSizing;

		internal void OnChanged()
		{
			if (this.GridEX != null)
			{
				this.GridEX.Relayout();
			}
		}

		// The user data of the table (Tag).
		private object tagValue;

		// Whether the table's layout adds the filter row: the grid filters through it.
		internal bool IsAddingFilterRow
		{
			get { return this.GridEX != null && this.GridEX.FilterMode != FilterMode.None; }
		}

		// Whether the rows show a preview row: it is on and names the field it shows.
		internal bool HasPreview
		{
			get { return this.previewRow && !string.IsNullOrEmpty(this.previewRowMember); }
		}
	}
}
