using System;
using System.Collections;
using System.Reflection;
using Janus.Data;

namespace Janus.Windows.GridEX
{
	internal partial class GridEXRowMap
	{
		internal void ciw()
		{
			GridEXRow[] array = new GridEXRow[this.rowTable.Values.Count];
			this.rowTable.Values.CopyTo(array, 0);
			foreach (GridEXRow row in array)
			{
				row.cld();
			}
			this.rowTable.Clear();
		}
	}
}
