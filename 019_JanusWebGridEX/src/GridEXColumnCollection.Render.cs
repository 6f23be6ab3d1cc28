// Look-up of a column by key that the cells use when a key may name no column.
namespace Janus.Web.GridEX
{
	public partial class GridEXColumnCollection
	{
		/// <summary>
		/// The column with the given key, or null when the collection holds none.
		/// </summary>
		internal GridEXColumn TryFindByKey(string key)
		{
			return this.Contains(key) ? this.GetColumnByKey(key) : null;
		}
	}
}
