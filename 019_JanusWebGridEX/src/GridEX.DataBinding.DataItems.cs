using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.UI;
using Janus.Data;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		internal static System.Collections.Generic.List<Data.GridEXDataItem> CreateDataItems(object source, GridEXTable table)
		{
			System.Collections.Generic.List<Data.GridEXDataItem> items = new System.Collections.Generic.List<Data.GridEXDataItem>();
			if (source is IEnumerable)
			{
				IEnumerator enumerator = ((IEnumerable)source).GetEnumerator();
				while (enumerator.MoveNext())
				{
					items.Add(new Data.GridEXDataItem(enumerator.Current, table));
				}
			}

			return items;
		}
	}
}
