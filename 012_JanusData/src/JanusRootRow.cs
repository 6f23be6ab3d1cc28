/*
 * Top table row of a DataSourceManager. It takes its list from the manager, forwards every row
 * change to the manager's OnRowChange, and reports a new-row position only when that position is
 * Bottom.
 */
using System.Collections.Generic;

namespace Janus.Data
{
	public class JanusRootRow : JanusTableRow
	{
		private DataSourceManager fmanager;

		internal JanusRootRow(DataSourceManager manager, bool preventGroups) : base((JanusTableBase) manager.RootTable, preventGroups)
		{
		    fmanager = manager;
		}

		public override bool CanHaveChildren()
		{
			return true;
		}

		protected override TableListHolderRow BaseList
		{
			get
			{
				if (fmanager != null)
				{
					return fmanager.List;
				}
				return null;
			}
		}

		public override DataSourceManager DataSourceManager
		{
			get
			{
				return fmanager;
			}
		}

		protected override void OnRowChange(JanusRow row, RowChangeType change)
		{
			// Base handling runs first, so the manager hears of a change after this row has
			// processed it.
			base.OnRowChange(row, change);
			if (DataSourceManager != null)
			{
				DataSourceManager.OnRowChange(row, change, this);
			}
		}

		public override JanusNewRowPosition NewRowPosition
		{
			get
			{
				JanusNewRowPosition result = base.NewRowPosition;
				if (result == JanusNewRowPosition.Bottom)
				{
					return result;
				}
				return JanusNewRowPosition.None;
			}
		}
	}
}
