// Table settings that the renderers read through the grid: each is its root table's.
namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		internal GridEXTable ParentTable
		{
			get { return this.RootTable.ParentTable; }
		}

		internal GridEXColumnCollection Columns
		{
			get { return this.RootTable.Columns; }
		}

		internal GridEXChildTableCollection ChildTables
		{
			get { return this.RootTable.ChildTables; }
		}

		internal GridEXSelfReferencingSettings SelfReferencingSettings
		{
			get { return this.RootTable.SelfReferencingSettings; }
		}

		internal HierarchicalMode HierarchicalMode
		{
			get { return this.RootTable.HierarchicalMode; }
		}

		internal GridEXGroupCollection Groups
		{
			get { return this.RootTable.Groups; }
		}

		internal CellLayoutMode CellLayoutMode
		{
			get { return this.RootTable.CellLayoutMode; }
		}

		internal bool ExpandablePreviewRows
		{
			get { return this.RootTable.ExpandablePreviewRows; }
		}

		internal bool PreviewRow
		{
			get { return this.RootTable.PreviewRow; }
		}

		internal System.Web.UI.WebControls.Unit RowHeaderWidth
		{
			get { return this.RootTable.RowHeaderWidth; }
		}

		internal GridEXColumnSetCollection ColumnSets
		{
			get { return this.RootTable.ColumnSets; }
		}

		internal int ColumnSetRowCount
		{
			get { return this.RootTable.ColumnSetRowCount; }
		}
	}
}
