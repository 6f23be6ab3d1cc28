// Fields of GridEXTable behind its properties and layout (the property each backs is named beside it).
using System.ComponentModel;
using System.Drawing;

namespace Janus.Windows.GridEX
{
	public partial class GridEXTable
	{
		private int aku; // RowHeight
		private int akb;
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
		private int akh; // HeaderLines
		private InheritableBoolean aka; // ColumnSetHeaders
		private bool akz;
		private int akg; // PreviewRowLines
		private Pen akp; // GridLinePen
		private bool ake; // PreviewRow
		private int akc;
		private InheritableBoolean aln; // UseGroupRowSelector
		private InheritableBoolean alf; // TableHeader
		private RowHeaderContent alm; // RowHeaderContent
		private int akj; // ColumnSetHeaderLines
		private GridLines akn; // GridLines
		private InheritableBoolean aks; // RepeatHeaders
		private int alg; // ImageIndex
		private Color akm; // GridLineColor
		private string alk; // CellToolTipText
		private GridLineStyle ako; // GridLineStyle
		private InheritableBoolean akq; // AllowEdit
		private InheritableBoolean ald; // ExpandableGroups
		private string alh; // ImageKey
		private int akl; // RowHeaderWidth
		private InheritableBoolean aki; // ColumnHeaders
		private InheritableBoolean akk; // RowHeaders
		private InheritableBoolean akr; // AllowDelete
		private bool akw;
		private bool akx; // ShowGroupConditionCount
		private InheritableBoolean alc; // AllowRemoveColumns
		private string ale; // NewRowInfoText
		private string akf; // PreviewRowMember
		private string aky; // GroupConditionCountTitle
		private InheritableBoolean alb; // HideColumnsWhenGrouped
		private bool ali; // AllowGroup
		private PropertyDescriptor akd; // PropTotalRowDescriptor
		private GridEXColumnSetCollection ajy; // ColumnSets
		private Internal.JNSS ala; // the print layout of the columns, made when the table is first printed
		private CellToolTip all; // CellToolTip
		private GridEXFormatConditionCollection akt; // FormatConditions
		private GridEXFormatCondition akv; // the table's own condition, which the conditions collection owns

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
			get { return this.ake && !string.IsNullOrEmpty(this.akf); }
		}
	}
}
