// Fields of GridEXTable behind its properties and layout (the property each backs is named beside it).
using System.ComponentModel;
using System.Drawing;

namespace Janus.Windows.GridEX
{
	public partial class GridEXTable
	{
		private CellLayoutMode ajz; // CellLayoutMode
		private GridEXFormatStyle aly; // PreviewRowFormatStyle
		private GridEXFormatStyle alu; // GetGroupFormatStyle
		private GridEXFormatStyle alt; // AlternatingRowFormatStyle
		private GridEXFormatStyle alo; // GroupByBoxInfoFormatStyle
		private GridEXFormatStyle alp; // RowFormatStyle
		private GridEXFormatStyle alr; // HeaderFormatStyle
		private GridEXFormatStyle alq; // RowHeaderFormatStyle
		private GridEXFormatStyle alw; // TotalRowFormatStyle
		private GridEXFormatStyle alv; // GroupTotalRowFormatStyle
		private GridEX ajx; // GridEX
		private GridEXFormatStyle als; // TableHeaderFormatStyle
		private GridEXFormatStyle alx; // NewRowFormatStyle
		private InheritableBoolean aka; // ColumnSetHeaders
		internal bool akz; // the layout is to be built again
		private Pen akp; // GridLinePen
		private bool ake; // PreviewRow
		private int akc;
		private InheritableBoolean aln; // UseGroupRowSelector
		private InheritableBoolean alf; // TableHeader
		private RowHeaderContent alm; // RowHeaderContent
		private GridLines akn; // GridLines
		private InheritableBoolean aks; // RepeatHeaders
		private string alk; // CellToolTipText
		private GridLineStyle ako; // GridLineStyle
		private InheritableBoolean akq; // AllowEdit
		private InheritableBoolean ald; // ExpandableGroups
		private InheritableBoolean aki; // ColumnHeaders
		private InheritableBoolean akk; // RowHeaders
		private InheritableBoolean akr; // AllowDelete
		private bool akw;
		private bool akx; // ShowGroupConditionCount
		private InheritableBoolean alc; // AllowRemoveColumns
		private InheritableBoolean alb; // HideColumnsWhenGrouped
		private PropertyDescriptor akd; // PropTotalRowDescriptor
		private GridEXColumnSetCollection ajy; // ColumnSets
		private Internal.ColumnPrintLayout ala; // the print layout of the columns, made when the table is first printed
		private CellToolTip all; // CellToolTip
		private GridEXFormatConditionCollection akt; // FormatConditions
		private GridEXFormatCondition akv; // the table's own condition, which the conditions collection owns

		// Drops the print layouts of the table and its child tables: the next print builds them again.
		internal void ResetPrintLayout()
		{
			this.ala = null;
			foreach (GridEXTable childTable in this.ChildTables)
				childTable.ResetPrintLayout();
		}

		// Whether the header shows the column sets' headers over their columns' headers.
		internal bool IsFlatMultiHeader()
		{
			return this.ajz == CellLayoutMode.UseColumnSets && this._ShowColumnSetHeaders();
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
			if (this.akp != null)
			{
				this.akp.Dispose();
				this.akp = null;
			}
			this.OnChanged();
		}

		// Whether the table's group rows can be expanded and collapsed (ExpandableGroups; they can unless it is
		// False).
		internal bool IsExpandable()
		{
			return this.ald != InheritableBoolean.False;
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
				this.GridEX.n();
			}
		}

		// The user data of the table (Tag).
		private object alj;

		// Whether the table's layout adds the filter row: the grid filters through it.
		internal bool IsAddingFilterRow
		{
			get { return this.GridEX != null && this.GridEX.FilterMode != FilterMode.None; }
		}

		// Whether the rows show a preview row: it is on and names the field it shows.
		internal bool HasPreview
		{
			get { return this.ake && !string.IsNullOrEmpty(this.previewRowMember); }
		}
	}
}
