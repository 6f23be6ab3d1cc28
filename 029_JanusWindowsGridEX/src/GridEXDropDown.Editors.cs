using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// The drop-down list behaviour of a GridEXDropDown, as the combos that open it call it: its rows stand
	/// for values (the ValueMember column) shown as texts (the DisplayMember column); it opens as a popup
	/// under its combo and tells the combo when it closes.
	/// </summary>
	public partial class GridEXDropDown : Janus.Data.ILookUpTable
	{
		private const int DefaultVisibleRows = 8;

		private ToolStripDropDown popup;
		private IDropListOwner listOwner;
		private bool selectCurrentOnHScroll;
		private EventHandler hScrollTouched;

		/// <summary>
		/// The combo that opens this list.
		/// </summary>
		internal Control dropBase;

		/// <summary>
		/// The drop-downs of the grid that owns this one (null while it belongs to no grid): the grid's image list
		/// (GridEX.HotTrackingImagesAndRows) and its GridEX are read through it.
		/// </summary>
		internal GridEXDropDownCollection ParentGridViewDropDown
		{
			get { return this.DropDownCollection; }
		}

		/// <summary>
		/// The collection this drop-down belongs to, under the name GridEXTable.ResetNoFieldColumns reads: a
		/// column keeps its drop-down only while the drop-down is in a grid's collection.
		/// </summary>
		internal GridEXDropDownCollection age
		{
			get { return this.DropDownCollection; }
		}

		/// <summary>
		/// Gets or sets whether moving through the closed list selects the row in the data source.
		/// </summary>
		internal bool SelectCurrentOnHScroll
		{
			get { return this.selectCurrentOnHScroll; }
			set { this.selectCurrentOnHScroll = value; }
		}

		/// <summary>
		/// Occurs when the list is scrolled.
		/// </summary>
		internal event EventHandler HScrollTouched
		{
			add { this.hScrollTouched = (EventHandler)Delegate.Combine(this.hScrollTouched, value); }
			remove { this.hScrollTouched = (EventHandler)Delegate.Remove(this.hScrollTouched, value); }
		}

		protected override void OnScroll(EventArgs e)
		{
			base.OnScroll(e);
			if (this.hScrollTouched != null)
				this.hScrollTouched(this, e);
		}

		#region Values and texts

		private GridEXColumn GetMemberColumn(string member)
		{
			if (this.RootTable == null)
				return null;
			if (!string.IsNullOrEmpty(member))
			{
				GridEXColumn column = this.RootTable.Columns[member];
				if (column != null)
					return column;
			}
			return this.RootTable.Columns.Count > 0 ? this.RootTable.Columns[0] : null;
		}

		private GridEXColumn ValueColumn
		{
			get { return this.GetMemberColumn(this.ValueMember); }
		}

		private GridEXColumn DisplayColumn
		{
			get { return this.GetMemberColumn(string.IsNullOrEmpty(this.DisplayMember) ? this.ValueMember : this.DisplayMember); }
		}

		/// <summary>
		/// Gets the record rows of the list in their order.
		/// </summary>
		private IEnumerable<GridEXRow> ItemRows
		{
			get
			{
				if (this.RootTable == null)
					yield break;
				foreach (GridEXRow row in this.GetRows())
				{
					if (row != null && row.RowType == RowType.Record)
						yield return row;
				}
			}
		}

		private object GetRowValue(GridEXRow row)
		{
			GridEXColumn column = this.ValueColumn;
			return column == null ? null : row.Cells[column].Value;
		}

		private string GetRowText(GridEXRow row)
		{
			GridEXColumn column = this.DisplayColumn;
			return column == null ? "" : row.Cells[column].Text;
		}

		private GridEXRow FindRowByValue(object value)
		{
			if (Internal.JNSCK.IsNull(value))
				return null;
			foreach (GridEXRow row in this.ItemRows)
			{
				if (Internal.JNSCK.CompareValues(this.GetRowValue(row), value, null, false) == 0)
					return row;
			}
			return null;
		}

		// A row of the list as a value item of Janus.Data: the lookup the grid makes when it checks values against the
		// column's drop-down (ILookUpTable).
		private sealed class RowValueItem : Janus.Data.IJanusValueItem
		{
			private readonly object dataRow;
			private object value;
			private string text;
			private Image image;
			private int imageIndex = -1;

			internal RowValueItem(object dataRow, object value, string text, Image image)
			{
				this.dataRow = dataRow;
				this.value = value;
				this.text = text;
				this.image = image;
			}

			public object DataRow { get { return this.dataRow; } }
			public object Value { get { return this.value; } set { this.value = value; } }
			public string Text { get { return this.text; } set { this.text = value; } }
			public Image Image { get { return this.image; } set { this.image = value; } }
			public int ImageIndex { get { return this.imageIndex; } set { this.imageIndex = value; } }
		}

		private Janus.Data.IJanusValueItem ToValueItem(GridEXRow row)
		{
			if (row == null)
				return null;
			object value = this.GetRowValue(row);
			return new RowValueItem(row.DataRow, value, this.GetRowText(row), this.GetValueImage(value));
		}

		Janus.Data.IJanusValueItem Janus.Data.ILookUpTable.GetItemFromValue(object value)
		{
			return this.ToValueItem(this.FindRowByValue(value));
		}

		Janus.Data.IJanusValueItem Janus.Data.ILookUpTable.GetItemFromText(string text)
		{
			return this.ToValueItem(this.FindRowByText(text, false));
		}

		// A drop-down shows its rows' texts in place of their values.
		bool Janus.Data.ILookUpTable.ReplaceValues
		{
			get { return true; }
		}

		private GridEXRow FindRowByText(string text, bool startsWith)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			foreach (GridEXRow row in this.ItemRows)
			{
				string rowText = this.GetRowText(row) ?? "";
				if (startsWith ? rowText.StartsWith(text, StringComparison.CurrentCultureIgnoreCase) : string.Compare(rowText, text, true, Internal.JNSCK.CultureInfo) == 0)
					return row;
			}
			return null;
		}

		/// <summary>
		/// Gets the value whose text is the given text, or null when no row shows it.
		/// </summary>
		internal object GetValueMember(string text)
		{
			GridEXRow row = this.FindRowByText(text, false);
			return row == null ? null : this.GetRowValue(row);
		}

		/// <summary>
		/// Gets the value of the first row whose text starts with the given text.
		/// </summary>
		internal object GetFirstStartsWithMemberValue(string text)
		{
			GridEXRow row = this.FindRowByText(text, true);
			return row == null ? null : this.GetRowValue(row);
		}

		/// <summary>
		/// Gets the value of the next row after the current value whose text starts with the typed key,
		/// going round to the first rows.
		/// </summary>
		internal object GetMemberValue(object currentValue, string key)
		{
			List<GridEXRow> rows = new List<GridEXRow>(this.ItemRows);
			if (rows.Count == 0 || string.IsNullOrEmpty(key))
				return null;
			int start = rows.IndexOf(this.FindRowByValue(currentValue));
			for (int i = 1; i <= rows.Count; i++)
			{
				GridEXRow row = rows[(start + i + rows.Count) % rows.Count];
				string text = this.GetRowText(row) ?? "";
				if (text.StartsWith(key, StringComparison.CurrentCultureIgnoreCase))
					return this.GetRowValue(row);
			}
			return null;
		}

		/// <summary>
		/// Gets the text shown for a value; a value no row holds shows as itself, or as the given text when
		/// asked to.
		/// </summary>
		internal string GetMemberText(object value, string notInListText, bool useNotInListText)
		{
			GridEXRow row = this.FindRowByValue(value);
			if (row != null)
				return this.GetRowText(row);
			if (useNotInListText || Internal.JNSCK.IsNull(value))
				return Internal.JNSCK.IsNull(value) ? "" : notInListText;
			return Internal.JNSCK.ToStringOrEmpty(value);
		}

		/// <summary>
		/// Gets the image of the ImageColumn in the row of a value.
		/// </summary>
		internal Image GetValueImage(object value)
		{
			GridEXRow row = this.FindRowByValue(value);
			if (row == null || this.ImageColumn == null)
				return null;
			GridEXCell cell = row.Cells[this.ImageColumn];
			if (cell.Image != null)
				return cell.Image;
			return cell.Value as Image;
		}

		/// <summary>
		/// Gets whether a row shows the given text.
		/// </summary>
		internal bool IsOnList(string text)
		{
			return this.FindRowByText(text, false) != null;
		}

		/// <summary>
		/// Makes the row of CurrentValueMember the current row of the list.
		/// </summary>
		internal void InitValueMember()
		{
			GridEXRow row = this.FindRowByValue(this.CurrentValueMember);
			if (row != null)
			{
				this.MoveTo(row);
				this.EnsureVisible();
			}
		}

		/// <summary>
		/// Gets the value of the current row.
		/// </summary>
		internal object GetCurrentValue()
		{
			GridEXRow row = this.CurrentRow;
			if (row == null || row.RowType != RowType.Record)
				return null;
			return this.GetRowValue(row);
		}

		/// <summary>
		/// Moves the current row by a number of rows (a wheel turn or a page).
		/// </summary>
		internal void DoScroll(int rows)
		{
			if (rows == 0 || this.RowCount == 0)
				return;
			int position = Math.Max(0, Math.Min(this.RowCount - 1, this.Row + rows));
			this.MoveTo(position);
			this.EnsureVisible();
			this.CurrentValueMember = this.GetCurrentValue();
		}

		#endregion

		#region Popup

		/// <summary>
		/// Fits the list's size to its columns and up to eight rows.
		/// </summary>
		internal void UpdateSizes()
		{
			if (this.RootTable == null)
				return;
			int width = SystemInformation.VerticalScrollBarWidth + 4;
			foreach (GridEXColumn column in this.RootTable.Columns)
			{
				if (column.Visible)
					width += column.Width;
			}
			int rows = Math.Max(1, Math.Min(DefaultVisibleRows, this.RowCount));
			int rowHeight = this.Font.Height + 6;
			int height = (rows + 1) * rowHeight + 4;
			this.Size = new Size(Math.Max(width, this.Width), height);
		}

		/// <summary>
		/// Opens the list as a popup under the given screen bounds; the owner hears when it closes.
		/// </summary>
		internal void EditorShow(Rectangle screenBounds, IDropListOwner owner)
		{
			this.EditorHide();
			this.listOwner = owner;
			if (this.Width < screenBounds.Width)
				this.Width = screenBounds.Width;
			if (this.Height < 40)
				this.UpdateSizes();

			// The list keeps its binding (and so its rows) in the popup, which has no binding context to give it.
			if (this.BindingContext == null)
				this.BindingContext = this.GridEXBindingContext_fortest;
			this.Visible = true;
			this.popup = Janus.Windows.GridEX.EditControls.DropDownPopup.Show(this, new Point(screenBounds.Left, screenBounds.Bottom), new ToolStripDropDownClosedEventHandler(this.Popup_Closed));
			this.Focus();
		}

		internal void ShowDropDown(Rectangle screenBounds, IDropListOwner owner)
		{
			this.EditorShow(screenBounds, owner);
		}

		private void Popup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			// Closed by a click outside the list or by the system: the owner takes it as cancelled.
			IDropListOwner owner = this.listOwner;
			this.ReleasePopup();
			if (owner != null)
				owner.OnDropListHide(true);
		}

		// The list gives the focus back to its owner when it closes with the focus.
		private void ReleasePopup()
		{
			ToolStripDropDown oldPopup = this.popup;
			this.popup = null;
			if (oldPopup != null && this.ContainsFocus && this.listOwner is Control)
				((Control)this.listOwner).Focus();
			this.listOwner = null;
			Janus.Windows.GridEX.EditControls.DropDownPopup.Close(oldPopup, new ToolStripDropDownClosedEventHandler(this.Popup_Closed));
			this.Visible = false;
		}

		/// <summary>
		/// Closes the list without telling the owner.
		/// </summary>
		internal void EditorHide()
		{
			this.ReleasePopup();
		}

		/// <summary>
		/// Closes the list at the owner's request; unless cancelled, the current row's value becomes
		/// CurrentValueMember.
		/// </summary>
		internal void EditorClose(bool cancel)
		{
			if (!cancel)
				this.CurrentValueMember = this.GetCurrentValue();
			this.ReleasePopup();
		}

		/// <summary>
		/// Closes the list and tells its owner: Enter accepts the current row, Escape cancels.
		/// </summary>
		private void CloseByUser(bool cancel)
		{
			IDropListOwner owner = this.listOwner;
			if (!cancel)
				this.CurrentValueMember = this.GetCurrentValue();
			this.ReleasePopup();
			if (owner != null)
				owner.OnDropListHide(cancel);
		}

		internal void Hide(bool cancel)
		{
			this.CloseByUser(cancel);
		}

		/// <summary>
		/// Handles the keys its combo passes while the list is open: the arrows and page keys move the
		/// current row, Enter accepts it and Escape closes the list.
		/// </summary>
		internal bool RouteKeys(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Up:
					this.DoScroll(-1);
					return true;
				case Keys.Down:
					this.DoScroll(1);
					return true;
				case Keys.PageUp:
					this.DoScroll(-DefaultVisibleRows);
					return true;
				case Keys.PageDown:
					this.DoScroll(DefaultVisibleRows);
					return true;
				case Keys.Enter:
					this.CloseByUser(false);
					return true;
				case Keys.Escape:
					this.CloseByUser(true);
					return true;
			}
			return false;
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (this.listOwner != null && this.RouteKeys(keyData))
				return true;
			return base.ProcessDialogKey(keyData);
		}

		// Under Mono the popup that holds the open list takes the keys' dialog-key step itself and passes them on to
		// KeyDown.
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (this.listOwner != null && this.RouteKeys(e.KeyData))
				e.Handled = true;
			else
				base.OnKeyDown(e);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (this.listOwner != null && e.Button == MouseButtons.Left)
			{
				GridEXRow row = this.CurrentRow;
				if (row != null && row.RowType == RowType.Record)
					this.CloseByUser(false);
			}
		}

		#endregion

		#region The MultiColumnCombo's calls

		/// <summary>
		/// Gets the value of the current row.
		/// </summary>
		internal object FindItem()
		{
			return this.GetCurrentValue();
		}

		/// <summary>
		/// Gets the value of the first row whose text starts with the typed text; the current row moves to it.
		/// </summary>
		internal object FindItem(string text)
		{
			GridEXRow row = this.FindRowByText(text, true);
			if (row == null)
				return null;
			this.MoveTo(row);
			return this.GetRowValue(row);
		}

		/// <summary>
		/// Gets the data row (the item) that holds a value.
		/// </summary>
		internal object FindItem(object value)
		{
			GridEXRow row = this.FindRowByValue(value);
			return row == null ? null : row.DataRow;
		}

		/// <summary>
		/// Gets the value whose text is the given text.
		/// </summary>
		internal object FindValue(string text)
		{
			return this.GetValueMember(text);
		}

		/// <summary>
		/// Gets the value held by a data row (an item) of the list.
		/// </summary>
		internal object FindValue(object dataRow)
		{
			GridEXRow row = dataRow == null ? null : this.GetRow(dataRow);
			return row == null ? null : this.GetRowValue(row);
		}

		internal bool IsItemInList(string text)
		{
			return this.IsOnList(text);
		}

		internal string GetItemValue(object value)
		{
			return this.GetMemberText(value, "", false);
		}

		internal Image GetImage(object value)
		{
			return this.GetValueImage(value);
		}

		/// <summary>
		/// Makes the row of a value the current row.
		/// </summary>
		internal void SetSelectedValue(object value)
		{
			this.CurrentValueMember = value;
			this.InitValueMember();
		}

		internal object PerformKeyBasedSearchIncremental(object currentValue, string key)
		{
			return this.GetMemberValue(currentValue, key);
		}

		/// <summary>
		/// Moves the current row by the turn of the mouse wheel (one row a notch).
		/// </summary>
		internal void OnMouseWheel(int delta)
		{
			this.DoScroll(-delta / SystemInformation.MouseWheelScrollDelta);
		}

		/// <summary>
		/// Takes the button appearance and colours of its combo's control style.
		/// </summary>
		internal void UpdateStyles(ControlStyle style, bool refresh)
		{
			ControlStyle own = this.ControlStyle;
			if (style == null || own == null)
				return;
			own.ButtonAppearance = style.ButtonAppearance;
			own.ControlTextColor = style.ControlTextColor;
			own.WindowColor = style.WindowColor;
			own.WindowTextColor = style.WindowTextColor;
			if (refresh)
				this.Invalidate();
		}

		internal GridEXLayout SaveLayout()
		{
			return this.DesignTimeLayout;
		}

		internal void ApplyLayout(GridEXLayout layout)
		{
			this.DesignTimeLayout = layout;
		}

		#endregion
	}
}
