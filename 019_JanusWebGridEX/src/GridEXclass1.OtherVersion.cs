using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;
using System.Security.Permissions;
using System.Security;
using System.Timers;
using Janus.Web.GridEX.Internal;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		internal bool IsRightToLeft()
		{
			if (RightToLeft)
				return true;

			if (IsDropDownList)
			{
				GridEXDropDown dropDown = (GridEXDropDown) this;
				if (dropDown.GridEX != null)
					return dropDown.GridEX.RightToLeft;
				else
					return dropDown.BindingControl.RightToLeft;
			}

			return false;
		}

		internal bool RootTableHasChildTables()
		{
			return (RootTable != null && RootTable.HasChildTables());
		}

		internal bool AnyTableHasChildTables()
		{
			foreach (GridEXTable t in Tables)
			{
				if (t.HasChildTables())
					return true;
			}
			return false;
		}

		internal InternalStyleBase TabOp()
		{
			return adh;
		}

		internal JanusRow[] GetVisibleChildRows(JanusRow parent, JanusTableBase table)
		{
			if (parent.ChildrenLoaded)
			{
				ArrayList tmp = new ArrayList();
				JanusRow[] all = AllRows;

				JanusRow[] childs = parent.GetDataRows(table);
				foreach (JanusRow r in childs)
				{
					if (Array.IndexOf(all, r) != -1)
						tmp.Add(r);
				}

				return (JanusRow[]) tmp.ToArray(typeof(JanusRow));
			}
			else
				return new JanusRow[0];

		}

		internal JanusRow[] GetTableRows(JanusTableBase table)
		{
			ArrayList tmp = new ArrayList();
			JanusRow[] all = AllRows;

			foreach (JanusRow r in all)
			{
				if (r is JanusDataRow && r.Table is GridEXTable && r.Table == table)
					tmp.Add(r);
			}

			return (JanusRow[]) tmp.ToArray(typeof(JanusRow));
			
		}

		internal JanusRow[] GetCheckedTableRows(JanusTableBase table)
		{
			ArrayList tmp = new ArrayList();

			JanusRow[] all = AllRows;
			
			foreach (JanusRow r in all)
			{
				if (r is JanusDataRow && r.Table is GridEXTable && r.Table == table && r.IsChecked)
					tmp.Add(r);
			}

			return (JanusRow[]) tmp.ToArray(typeof(JanusRow));
		}

		internal JanusRow[] GetGroupDataRows(GridEXTable table, GridEXGroup group)
		{
			return (JanusRow[]) DataSourceManager.GetRows(table as JanusTableBase, group as JanusGroupBase).ToArray(typeof(JanusRow));
		}
	}
}
