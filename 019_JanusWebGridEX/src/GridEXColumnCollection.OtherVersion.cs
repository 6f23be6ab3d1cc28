using System;
using System.Collections;
using System.Web.UI;
using System.ComponentModel;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX
{
	public partial class GridEXColumnCollection
	{
		internal void ResetCache()
		{
			for (int i = 0; i < List.Count; i++)
			{
				GridEXColumn column = (GridEXColumn)List[i];
				column.ResetCache();
				column = null;
			}
		}
	}
}
