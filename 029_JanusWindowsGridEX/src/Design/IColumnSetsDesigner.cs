// The design surface that lays out a table's column sets: the field chooser's list, while it shows column sets,
// hands a click on one of its columns on to it, with the point within the column.
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.Design
{
	internal interface IColumnSetsDesigner
	{
		void FireClickColumnView(LayoutItem column, int x, int y);
	}
}
