// The layout-row interface that LayoutRowInfo implements and LayoutItem keeps as its owner row: its items,
// grid row, table and the item rectangle within the row.
using System.Collections;
using System.Drawing;

namespace Janus.Windows.GridEX.Internal
{
	internal interface ILayoutRow
	{
		IList Items { get; }

		GridEXRow GridEXRow { get; }

		GridEXTable Table { get; }

		Rectangle GetItemRect(Rectangle rect);
	}
}
