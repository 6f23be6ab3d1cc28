// The grid's settings that its tables take where their own are Default.
namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		internal bool ShouldDisplayRowHeaders
		{
			get { return this.RowHeaders == InheritableBoolean.True; }
		}

		internal bool ShouldDisplayHeaderColumns
		{
			get { return this.ColumnHeaders == InheritableBoolean.True; }
		}

		internal bool TableHeaderInternal
		{
			get { return this.TableHeaders == InheritableBoolean.True; }
		}

		internal bool IsHideColumnsWhenGrouped
		{
			get { return this.HideColumnsWhenGrouped == InheritableBoolean.True; }
		}

		internal bool GetAllowEdit()
		{
			return this.AllowEdit == InheritableBoolean.True;
		}

		internal bool GetAllowDelete()
		{
			return this.AllowDelete == InheritableBoolean.True;
		}

		internal bool GetAllowAddNew()
		{
			return this.AllowAddNew == InheritableBoolean.True;
		}
	}
}
