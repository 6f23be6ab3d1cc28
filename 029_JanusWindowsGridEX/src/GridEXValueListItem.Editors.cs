// Read by the value list's AddRange, which clones the items another list owns.
namespace Janus.Windows.GridEX
{
	public partial class GridEXValueListItem
	{
		/// <summary>
		/// The value list that holds the item (null when it is in none).
		/// </summary>
		internal GridEXValueListItemCollection Owner
		{
			get { return this.GetOwnerCollection(); }
		}
	}
}
