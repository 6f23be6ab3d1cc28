/*
 * The owner of layout items (a layout row): its table, the grid row it shows, and the placing of
 * an item's row-relative rectangle on the surface.
 */
using System.Drawing;

namespace Janus.Web.GridEX.Designer.Internal
{
	internal interface ILayoutItemOwner
	{
		GridEXTable Table { get; }

		IGridEXRow GridEXRow { get; }

		Rectangle GetItemRect(Rectangle rect);
	}

	/// <summary>
	/// A grid row a layout row shows; a() is the row's data item, which tells two rows of one record
	/// apart from others.
	/// </summary>
	internal interface IGridEXRow
	{
		object a();
	}
}
