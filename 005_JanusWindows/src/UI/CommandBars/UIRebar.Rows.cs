using System.Collections;

namespace Janus.Windows.UI.CommandBars
{
	// The rows of docked bars (RebarRow) under the names the command bars and the rows call: the row list,
	// the orientation, the manager, whether layout runs, and the placement of a bar in a row.
	public partial class UIRebar
	{
		internal ArrayList n() { return this.rows; }
		internal bool jk { get { return this.isHorizontal; } }
		internal UICommandManager jx { get { return this.commandManager; } }
		internal bool jh { get { return this.isInitializing; } }
		internal bool k() { return !this.IsLayoutSuspended; }
		// The bars keep their origins while the rebar's layout is held back.
		internal bool j() { return this.IsLayoutSuspended; }
		// A bar that moves has the rebar repaint the rows behind it.
		internal void UpdateBands() { this.Invalidate(); }
		internal void u() { this.LayoutRows(); }
		internal void a(RebarRow row) { this.RebarSizeInvalidate(row); }

		// Puts the bar in a new row after the last one.
		internal void a(UICommandBar commandBar) { this.InsertCommandBar(commandBar, this.rows.Count); }

		// Puts the bar in the row its RowIndex names.
		internal void b(UICommandBar commandBar) { this.AttachCommandBar(commandBar, commandBar.storedRowIndex); }

		private void PlaceBar(UICommandBar commandBar)
		{
			if (commandBar.GetRow() == null)
			{
				this.AttachCommandBar(commandBar, commandBar.hasRowIndex ? commandBar.storedRowIndex : this.rows.Count);
			}
		}

		// Adds the bar to the row at rowIndex; an index past the last row starts a new row.
		internal void AttachCommandBar(UICommandBar commandBar, int rowIndex)
		{
			if (rowIndex < 0)
			{
				rowIndex = 0;
			}
			if (rowIndex >= this.rows.Count)
			{
				this.InsertCommandBar(commandBar, this.rows.Count);
				return;
			}
			RebarRow row = (RebarRow)this.rows[rowIndex];
			if (commandBar.GetRow() != null && commandBar.GetRow() != row)
			{
				commandBar.GetRow().GetBars().Remove(commandBar);
			}
			if (!row.GetBars().Contains(commandBar))
			{
				row.GetBars().Add(commandBar);
			}
			this.LayoutRows();
		}

		// Starts a new row at rowIndex holding the bar.
		internal void InsertCommandBar(UICommandBar commandBar, int rowIndex)
		{
			if (rowIndex < 0)
			{
				rowIndex = 0;
			}
			if (rowIndex > this.rows.Count)
			{
				rowIndex = this.rows.Count;
			}
			if (commandBar.GetRow() != null)
			{
				commandBar.GetRow().GetBars().Remove(commandBar);
			}
			RebarRow row = new RebarRow(this, rowIndex, null);
			this.rows.Insert(rowIndex, row);
			row.GetBars().Add(commandBar);
			this.LayoutRows();
		}

		// The index of the row that holds these bars, or -1.
		internal int b(UICommandBar commandBar, UICommandBarCollection bars)
		{
			for (int i = 0; i < this.rows.Count; i++)
			{
				if (((RebarRow)this.rows[i]).GetBars() == bars)
				{
					return i;
				}
			}
			return -1;
		}

		// Moves the row to index, as a drag of the bar asks.
		internal void a(RebarRow row, int index, UICommandBar commandBar) { this.StableSwapAt(row, index, commandBar); }
		internal void a(RebarRow row, int index) { this.SwapRebarsAt(row, index); }
	}
}
