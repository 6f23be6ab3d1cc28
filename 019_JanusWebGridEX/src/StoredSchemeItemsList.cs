/*
 * A collection of stored scheme entries that only this assembly can construct; the id-and-CSS Add
 * wraps its arguments in a plain StoredSchemeItem before adding it.
 */
using System.Collections;
using System.Xml.Serialization;

namespace Janus.Web.GridEX
{
	public class StoredSchemeItemsList : CollectionBase
	{
		internal StoredSchemeItemsList()
		{
		}

		public void Add(StoredSchemeItem item)
		{
			this.List.Add(item);
		}

		public virtual void Add(int id, string css)
		{
			this.Add(new StoredSchemeItem(id, css));
		}
	}
}
