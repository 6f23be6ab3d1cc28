// Fields of GridEX that its partial files use and no part declares (029 holds GridEX's members but none of
// its fields); each type is the one its uses show. Begun with the most used; the rest are listed as left.
using Janus.Data;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		// The current row (RowType, CancelEdit, Table; a() gives its Janus.Data row).
		private GridEXRow xq;

		// The current column.
		private GridEXColumn xs;

		// The data source manager (RootRow, RowManager, CheckedBehavior).
		private DataSourceManager uh;

		// The drag-and-drop state of a header item (target position ajo, dragged item ajq, target row ajp).
		private JNSBH wt;

		// The edit control container of the cell being edited.
		private JNSCA xz;

		// The layout item under the mouse.
		private LayoutItem wu;

		// The new row.
		private GridEXRow xp;

		// The view (table, card or single card) that the View property sets; GridEX.4 reads it as viewMode,
		// the other partial files read it as vf (pointed here).
		private View viewMode;
	}
}
