// Laying the grid out again after a setting that changes its layout (the sizes are recalculated and the grid
// repainted, as after a resize of its client area), binding the source stored during initialization, moving to a
// row and scrolling horizontally.
namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		internal void Relayout()
		{
			this.t();
			this.RepaintControl();
			// The record navigator shows where the current row stands now (a sort moves it).
			this.aN();
			// The open field chooser lists the columns hidden now.
			if (this.fieldChooser != null)
				this.fieldChooser.fieldList.UpdateTable();
		}

		// Makes the row at a position current (-3 for none) and selects it; the row is left as it is when its edit
		// cannot be committed.
		internal void SetRowAndSelect(int position)
		{
			this.SetCurrentRow(position);
			this.SelectCurrentRowOnly();
		}

		// Makes the row at a position current without committing the edit of the row left (it was removed), and
		// selects it; a current row already at the position stays as it is.
		internal void m(int position)
		{
			if (this.currentGridEXRow == null || this.currentGridEXRow.Position != position)
			{
				GridEXRow row = position == -3 ? null : this.GetRow(position);
				if (row == null && position != -3)
					return;
				this.ChangeCurrentRow(row, this.currentGridEXRow == null || position >= this.currentGridEXRow.Position);
			}
			this.SelectCurrentRowOnly();
		}

		// Scrolls the table view to a horizontal position, kept within the scroll bar's range: the rows are laid out
		// at the new position and the shown pixels moved, or the grid repainted.
		internal void ScrollHorizontallyTo(int position)
		{
			int maximum = base.HorizontalScrollBar.GetMaximumValue();
			if (position > maximum)
				position = maximum;
			if (position < 0)
				position = 0;
			if (position == this.horizontalScrollOffset)
				return;
			int oldPosition = this.horizontalScrollOffset;
			this.horizontalScrollOffset = position;
			base.HorizontalScrollBar.Value = position;
			this.t();
			if (!this.TryFastHorizontalScroll(oldPosition, position))
				this.Invalidate();
			this.OnScroll(System.EventArgs.Empty);
		}

		// Makes the cell at a row position and column current; false when the row cannot be made current.
		internal bool SetCurrentCell(int position, GridEXColumn column)
		{
			if (!this.SetCurrentRow(position))
				return false;
			if (column != null)
				this.CurrentColumn = column;
			return true;
		}

		// Makes the cell at a row position and column index current; false when the row cannot be made current.
		internal bool SetCurrentCell(int position, int column)
		{
			if (!this.SetCurrentRow(position))
				return false;
			this.Col = column;
			return true;
		}

		// Binds the data source and member stored while the grid was initializing.
		private void ConnectList()
		{
			this.internalSetData(this.dataSource, this.dataMm, true);
		}
	}
}
