// The checked rows of a grid's data source manager: a read-only snapshot of the rows checked when it is made; the
// manager makes a new one after the checks change.
using System.Collections;

namespace Janus.Web.GridEX.Data
{
	internal class CheckedRowsCollection : ReadOnlyCollectionBase
	{
		internal CheckedRowsCollection(DataSourceManager manager)
		{
			this.InnerList.AddRange(manager.GetCheckedRows());
		}
	}
}
