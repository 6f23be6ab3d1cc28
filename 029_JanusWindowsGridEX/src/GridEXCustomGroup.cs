// A custom group of a table (rows grouped by conditions).
using Janus.Data;

namespace Janus.Windows.GridEX
{
	[System.ComponentModel.TypeConverter(typeof(Janus.Windows.GridEX.Design.CustomGroupConverter))]
	public class GridEXCustomGroup : JanusCustomGroupBase
	{
		// The table whose columns the group's settings name while it is loaded from a layout, before it joins
		// the table's collection.
		internal GridEXTable objTable;

		public GridEXCustomGroup()
		{
		}

		public string Key
		{
			get { return this.BaseKey; }
			set { this.BaseKey = value; }
		}

		public CustomGroupType CustomGroupType
		{
			get { return this.BaseCustomGroupType; }
			set { this.BaseCustomGroupType = value; }
		}

		// The columns whose combined values group the rows when the group's type is CompositeColumns.
		public GridEXColumn[] CompositeColumns
		{
			get
			{
				JanusFieldBase[] fields = this.BaseCompositeFields;
				if (fields == null)
					return null;
				GridEXColumn[] columns = new GridEXColumn[fields.Length];
				for (int i = 0; i < fields.Length; i++)
					columns[i] = fields[i] as GridEXColumn;
				return columns;
			}
			set { this.BaseCompositeFields = value; }
		}

		public GridEXTable Table
		{
			get { return this.CollectionOwner as GridEXTable; }
		}

		// The table of the group: the one it is loaded for, else the one whose collection holds it.
		internal GridEXTable MainTable
		{
			get { return this.objTable != null ? this.objTable : this.Table; }
		}
	}

	// One row (one condition) of a custom group.
	public partial class GridEXCustomGroupRow : JanusCustomGroupRowBase
	{
		private GridEXTable table;

		public GridEXCustomGroupRow()
		{
		}

		// The table whose columns the row's condition names: the one it is loaded for, else its group's.
		public GridEXTable Table
		{
			get
			{
				if (this.table != null)
					return this.table;
				GridEXCustomGroup group = this.CollectionOwner as GridEXCustomGroup;
				return group != null ? group.MainTable : null;
			}
			internal set { this.table = value; }
		}
	}
}
