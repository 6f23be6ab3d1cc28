using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		/// <summary>
		/// Hits the test list item.
		/// </summary>
		/// <param name="clientX">The client x.</param>
		/// <param name="clientY">The client y.</param>
		/// <returns></returns>
		private int GetListItemAt(int clientX, int clientY)
		{
			// Returns the index of the first entry in listItemBounds that contains the point after
			// RectangleToParentClient conversion, or -1 when none does or the array is null.
			if (listItemBounds != null)
			{
				for (int i = 0; i < listItemBounds.Length; i++)
				{
					if (AdjustCalcRectangle(listItemBounds[i], false).Contains(clientX, clientY))
						return i;
				}
			}
			return -1;
		}


		/// <summary>
		/// Releasing the popup tooltip, both pens, the RootTable state, layoutCache and the
		/// controlManager state. The pen fields are set to null after disposal, so the getters
		/// build new pens on their next call.
		/// </summary>
		private void ReleaseResources()
		{
			if (toolTip != null)
			{
				toolTip.DestroyHandle();
				toolTip = null;
			}
			if (treeLinePen != null)
			{
				treeLinePen.Dispose();
				treeLinePen = null;
			}
			if (treeLineDotPen != null)
			{
				treeLineDotPen.Dispose();
				treeLineDotPen = null;
			}
			if (RootTable != null)
			{
				RootTable.DisposeResources();
			}
			layoutCache = null;
            controlManager.cpo();
		}

		/// <summary>
		/// Refilters the grid.
		/// </summary>
		/// <param name="refilteringTable">The refiltering table.</param>
		internal void Refilter(GridEXTable refilteringTable)
		{
			// Calls rebind(false) and then Relayout().
			rebind(false);
			Relayout();
		}

		private GridEXRow GetDisplayRow(int rowPosition)
		{
			// Negative positions: -2 gives GetFilterRow() when newRecordNavigationMode is not None, -1 gives
			// g(dataSourceManager.NewRow) when IsNewRowOnTop() is true, and any other negative value gives null.
			if (rowPosition < 0)
			{
				if (rowPosition == -2 && newRecordNavigationMode != NewRecordNavigationMode.None)
				{
					return GetFilterRow();
				}
				else if (rowPosition == -1 && IsNewRowOnTop())
				{
					return g(dataSourceManager.NewRow);
				}
				return null;
			}
			else if (DisplayRows.IsIndexSuspend)
				return null;
			else if (rowPosition == TableHeaderPosition)
			{
				return g(dataSourceManager.a());
			}
			else if (rowPosition <= RowCount - 1)
			{
				return g(DisplayRows[rowPosition]);
			}
			else
			{
				return null;
			}
		}
	}
}
