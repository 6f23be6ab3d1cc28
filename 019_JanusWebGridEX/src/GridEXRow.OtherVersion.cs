using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.GridEX.Internal;
using Janus.Web.GridEX.Data;
using Janus.Data;

namespace Janus.Web.GridEX
{
	public partial class GridEXRow
	{
		/// <summary>
		/// Releases what the row holds: owned styles are disposed and every cached object is set to
		/// null. Cells and RowStyle rebuild empty objects on their next read, and every view-state
		/// value (selection, captions, preview text) is lost.
		/// </summary>
		internal void ReleaseResources()
		{
			this.properties = null;
			this.dataRow = null;
			if (this.conditionStyle != null)
			{
				this.conditionStyle.Dispose();
			}
			this.conditionStyle = null;
			if (this.rowStyle != null)
			{
				this.rowStyle.Dispose();
			}
			this.rowStyle = null;
			this.styleClass = null;
			this.selectedStyleClass = null;
			if (this.cells != null)
			{
				this.cells.a();
			}
			this.cells = null;
			this.viewState = null;
		}

		internal JanusRow GetLastGroupRow()
		{
			// Only group headers have a last group row; any other type throws
			// InvalidOperationException. The result is cached after the first call and may stay
			// null when no candidate is found.
			if (this.RowType != RowType.GroupHeader)
			{
				throw new InvalidOperationException();
			}

			if (this.lastGroupRow == null)
			{
				bool found = false;
				JanusRow lastGroupFooter = null;
				JanusRow[] groupRows = this.GridEX.bbv(this.Group);
				// Takes the first row returned by GridEX.bbv for this group whose position lies
				// past this header. Example: a header at 7 and group rows at 3, 12 and 20 pick 12.
				for (int i = 0; i < groupRows.Length && !found; i++)
				{
					lastGroupFooter = groupRows[i];
					if (RowPositionTag.GetRowPosition(lastGroupFooter) > this.Position)
					{
						found = true;
					}
				}
				if (found)
				{
					if (!this.GridEX.y())
					{
						// Without GridEX.y(), the row just before the found one is used when both
						// share this header's parent; otherwise FindLastRowInGroup searches
						// backward from it. With y(), the last descendant among GridEX.GetDataRowsInPage() is
						// used.
						if (lastGroupFooter.ParentRow == this.logicalRow.ParentRow)
						{
							this.lastGroupRow = this.GridEX.GetDataRowAt(RowPositionTag.GetRowPosition(lastGroupFooter) - 1);
						}
						else
						{
							this.lastGroupRow = this.FindLastRowInGroup(RowPositionTag.GetRowPosition(lastGroupFooter), RowPositionTag.GetRowPosition(this.logicalRow));
						}
					}
					else
					{
						JanusRow[] rows = GetDescendantsInRows(this.logicalRow, this.GridEX.GetDataRowsInPage());
						if (rows.Length > 0)
						{
							this.lastGroupRow = rows[rows.Length - 1];
						}
					}
				}
				else
				{
					// Estimate the last row of the group
					if (!this.GridEX.y())
					{
						// Here no later group row exists; JNSQ.a runs on all displayed rows under
						// the header before the last one is taken.
						JanusRow[] rows = GetAllDisplayedRows(this.logicalRow);
						if (rows.Length > 0)
						{
							JNSQ.a(rows);
							this.lastGroupRow = rows[rows.Length - 1];
						}
					}
					else
					{
						JanusRow[] rows = GetDescendantsInRows(this.logicalRow, this.GridEX.GetDataRowsInPage());
						if (rows.Length > 0)
						{
							this.lastGroupRow = rows[rows.Length - 1];
						}
					}
				}
			}
			return this.lastGroupRow;
		}

		internal void LoadCellsState(object obj)
		{
			// Expects the array built by SaveCellsState, one entry per cell in the same order.
			// Null leaves the cells untouched. The loop bound goes through Cells, which creates
			// the collection before each cell takes its entry through avb.
			if (obj == null)
			{
				return;
			}
			object[] val = (object[])obj;
			for (int i = 0; i < this.Cells.Count; i++)
			{
				GridEXCell gridexcell = this.cells[i];
				gridexcell.avb(val[i]);
			}
		}

		internal object SaveCellsState()
		{
			// Returns null when no cells exist or when every cell gives null from auv, so rows
			// without per-cell state store nothing. Otherwise the array lines up with the cell
			// indexes and keeps the null entries.
			if (this.cells == null)
			{
				return null;
			}
			bool hasCutomValue = false;
			object[] allValues = new object[this.cells.Count];
			for (int i = 0; i < this.cells.Count; i++)
			{
				GridEXCell gridexcell = this.cells[i];
				allValues[i] = gridexcell.auv();
				if (allValues[i] != null)
				{
					hasCutomValue = true;
				}
			}
			if (hasCutomValue)
			{
				return allValues;
			}
			return null;
		}

		/// <summary>
		/// Gets a value indicating if the row contains visible child rows.
		/// </summary>
		internal bool HasVisibleChildren
		{
			get
			{
				// Answers false whenever GridEX.w() is false, before looking at any child.
				// Children that are not loaded are not enumerated, so an unloaded row also answers
				// false.
				if (!this.GridEX.w())
				{
					return false;
				}

				if (this.logicalRow.ChildrenLoaded)
				{
					foreach (JanusRow child in this.logicalRow.GetChildRows())
					{
						if (child.Visible)
						{
							return true;
						}
					}
				}

				return false;
			}
		}

		internal bool IsSelectionBar
		{
			get
			{
				// Computed once and cached. A top-level row is the selection bar when GridEX.azu()
				// returns it or returns null. A nested row qualifies as the grid's afj row when
				// GridEX.y() is false, or, when y() is true, as the last child row on the page of
				// its parent for this table.
				if (this.isSelectionBar == null)
				{
					if (this.ParentRow == null)
					{
						GridEXRow selectionbar = this.GridEX.azu();
						if (selectionbar == null ||
							this == selectionbar)
						{
							this.isSelectionBar = true;
						}
						else
						{
							this.isSelectionBar = false;
						}
					}
					else
					{
						if (!this.GridEX.y() &&
							this.GridEX.afj == this)
						{
							this.isSelectionBar = true;
						}
						else
							if (this.GridEX.y())
						{
							this.isSelectionBar = this.ParentRow.GetLastChildRow(this.Table) == this;
						}
						else
						{
							this.isSelectionBar = false;
						}
					}
				}

				return (bool)this.isSelectionBar;
			}
		}
	}
}
