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
			set { this.BaseParentMember = value; }
		}

		public string ChildDataMember
		{
			get { return this.BaseChildMember; }
			set { this.BaseChildMember = value; }
		}

		public string ChildListMember
		{
			get { return this.BaseChildListMember; }
			set { this.BaseChildListMember = value; }
		}

		public object ParentRootValue
		{
			get { return this.BaseParentRootValue; }
			set { this.BaseParentRootValue = value; }
		}

		public bool TreatOrphanRowsAsRoot
		{
			get { return this.BaseTreatOrphanRowsAsRoot; }
			set { this.BaseTreatOrphanRowsAsRoot = value; }
		}

		public ParentRootMode ParentRootMode
		{
			get { return DataEnumConverter.Convert(this.BaseParentRootMode); }
			set { this.BaseParentRootMode = DataEnumConverter.Convert(value); }
		}

		// The column that shows the expand boxes and tree lines of the self-referencing rows.
		public GridEXColumn ExpandColumn { get; set; }

		public HierarchicalGroupMode HierarchicalGroupMode
		{
			get { return DataEnumConverter.Convert(this.BaseHierarchicalGroupMode); }
			set { this.BaseHierarchicalGroupMode = DataEnumConverter.Convert(value); }
		}
	}
}
