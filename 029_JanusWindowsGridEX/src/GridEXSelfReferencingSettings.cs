// The self-referencing (tree) settings of a table, over Janus.Data's settings.
using Janus.Data;
using Janus.Windows.GridEX.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXSelfReferencingSettings : JanusSelfReferencingSettingsBase
	{
		internal GridEXSelfReferencingSettings(GridEXTable table) : base(table)
		{
		}

		public GridEXTable Table
		{
			get { return this.BaseTable as GridEXTable; }
		}

		public string ParentDataMember
		{
			get { return this.BaseParentMember; }
			set { this.BaseParentMember = value; this.Table.OnChanged(); }
		}

		public string ChildDataMember
		{
			get { return this.BaseChildMember; }
			set { this.BaseChildMember = value; this.Table.OnChanged(); }
		}

		public string ChildListMember
		{
			get { return this.BaseChildListMember; }
			set { this.BaseChildListMember = value; this.Table.OnChanged(); }
		}

		public object ParentRootValue
		{
			get { return this.BaseParentRootValue; }
			set { this.BaseParentRootValue = value; this.Table.OnChanged(); }
		}

		public bool TreatOrphanRowsAsRoot
		{
			get { return this.BaseTreatOrphanRowsAsRoot; }
			set { this.BaseTreatOrphanRowsAsRoot = value; this.Table.OnChanged(); }
		}

		public ParentRootMode ParentRootMode
		{
			get { return DataEnumConverter.Convert(this.BaseParentRootMode); }
			set { this.BaseParentRootMode = DataEnumConverter.Convert(value); this.Table.OnChanged(); }
		}

		// Whether the expand column is sized again to fit its cells when a row is expanded.
		public bool AutoSizeColumnOnExpand { get; set; }

		// The column that shows the expand boxes and tree lines of the self-referencing rows.
		public GridEXColumn ExpandColumn { get; set { field = value; this.Table.OnChanged(); } }

		public HierarchicalGroupMode HierarchicalGroupMode
		{
			get { return DataEnumConverter.Convert(this.BaseHierarchicalGroupMode); }
			set { this.BaseHierarchicalGroupMode = DataEnumConverter.Convert(value); this.Table.OnChanged(); }
		}

		// Whether any setting differs from its default: the table then stores the settings in its layout.
		internal bool HasChanges()
		{
			return this.BaseParentMember.Length > 0 || this.BaseChildMember.Length > 0 || this.BaseChildListMember.Length > 0
				|| this.BaseParentRootValue != null || this.BaseTreatOrphanRowsAsRoot || this.ExpandColumn != null || this.AutoSizeColumnOnExpand
				|| this.BaseParentRootMode != Janus.Data.ParentRootMode.NullValue
				|| this.BaseHierarchicalGroupMode != Janus.Data.HierarchicalGroupMode.ParentRows
				|| this.BaseAggregationMode != Janus.Data.SelfReferencingAggregationMode.AllRows;
		}
	}
}
