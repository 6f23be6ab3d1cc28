// Called by the grid's designer page (Design/Designer/JNSFC) and the filter condition editor (Design/FilterConditionEditor).
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public partial class GridEXCustomGroupRow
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

		/// <summary>
		/// The table of the custom group whose rows hold this row (null while the row is in no collection):
		/// the filter condition editor offers its columns.
		/// </summary>
		internal GridEXTable GetCollectionTable()
		{
			GridEXCustomGroupRowCollection rows = this.BaseParentCollection as GridEXCustomGroupRowCollection;
			return rows == null ? null : rows.GetTable();
		}
	}
}
