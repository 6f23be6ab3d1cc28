// Called by the grid's designer page (Design/Designer/JNSFC).
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public partial class GridEXGroup
	{
		/// <summary>
		/// Attaches an item the designer is editing to the collection it will join, so that its table is known while
		/// its properties are edited (null detaches it again before it is added: a collection takes no item that
		/// already has a parent).
		/// </summary>
		internal void SetCollection(JanusCollectionBase collection)
		{
			this.BaseSetParentCollection(collection);
		}
	}
}
