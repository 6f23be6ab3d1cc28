using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.Design;

namespace Janus.Windows.GridEX
{
	public partial class GridEXTable
	{
		/// <exclude />
		internal void ResetNoFieldColumns2()
		{
			var noFieldItems = new ArrayList();
			foreach (GridEXSortKey sortKey in SortKeys)
			{
				if (sortKey.Column == null || sortKey.Column.GetFieldDescriptor() == null)
					noFieldItems.Add(sortKey);
			}
			foreach (GridEXSortKey sortKey in noFieldItems) SortKeys.Remove(sortKey);
			noFieldItems.Clear();
			foreach (GridEXGroup group in Groups)
			{
				if (group.CustomGroup == null)
					if (group.Column == null || group.Column.GetFieldDescriptor() == null)
						noFieldItems.Add(group);
			}
			foreach (GridEXGroup group in noFieldItems) Groups.Remove(group);
			noFieldItems.Clear();
			foreach (GridEXFormatCondition formatCondition in formatConditions)
			{
				if (formatCondition.TargetColumn != null && formatCondition.TargetColumn.GetFieldDescriptor() == null)
					formatCondition.TargetColumn = null;
				if (formatCondition.Column == null || formatCondition.Column.GetFieldDescriptor() == null)
					if (formatCondition.FilterCondition == null || !formatCondition.a(this))
						noFieldItems.Add(formatCondition);
			}
			foreach (GridEXFormatCondition formatCondition in noFieldItems) formatConditions.Remove(formatCondition);
			if (FilterApplied != null) FilterApplied.cln();
			foreach (GridEXStoredFilter storedFilter in StoredFilters)
				if (storedFilter.FilterCondition != null)
					storedFilter.FilterCondition.cln();
			foreach (GridEXCustomGroup customGroup in CustomGroups) customGroup.cor();
			foreach (GridEXTable childTable in ChildTables) childTable.ResetNoFieldColumns2();
		}
	}
}
