using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// The drop-down list of a value list: it shows the items (image and text) in a popup under its owner,
	/// marks the selected one, and tells the owner when an item is chosen or the list is dismissed.
	/// </summary>
	internal class ValueListDropDown : Control
	{
		private const int DefaultVisibleItems = 8;

		private GridEXValueListItemCollection items;
		private ImageList imageList;
		private GridEXValueListItem selectedItem;
		private int hotIndex = -1;
		private int topIndex;
		private IDropListOwner owner;
		private ToolStripDropDown popup;

		/// <summary>
		/// The number of items the list shows without scrolling.
		/// </summary>
		internal int visibleItems = DefaultVisibleItems;

		internal ValueListDropDown()
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Selectable, true);
			this.BackColor = SystemColors.Window;
			this.ForeColor = SystemColors.WindowText;
		}

		/// <summary>
		/// Sets the items the list shows.
		/// </summary>
		internal void SetItems(GridEXValueListItemCollection items)
		{
			this.items = items;
			this.topIndex = 0;
			this.Invalidate();
		}

		/// <summary>
		/// Sets the image list the items' image indexes point into.
		/// </summary>
		internal void SetImageList(ImageList imageList)
		{
			this.imageList = imageList;
		}

		/// <summary>
		/// Selects an item.
		/// </summary>
		internal void SelectItem(GridEXValueListItem item)
		{
			this.selectedItem = item;
			this.EnsureVisible(this.IndexOf(item));
			this.Invalidate();
		}

		/// <summary>
		/// Gets the selected item.
		/// </summary>
		internal GridEXValueListItem GetSelectedItem()
		{
			return this.selectedItem;
		}

		private int Count
		{
			get { return this.items == null ? 0 : this.items.Count; }
		}

		private int ItemHeight
		{
			get
			{
				int height = this.Font.Height + 4;
				if (this.imageList != null)
					height = Math.Max(height, this.imageList.ImageSize.Height + 2);
				return height;
			}
		}

		private int VisibleItems
		{
			get { return Math.Max(1, Math.Min(this.visibleItems > 0 ? this.visibleItems : DefaultVisibleItems, Math.Max(1, this.Count))); }
		}

		private int IndexOf(GridEXValueListItem item)
		{
			return item == null || this.items == null ? -1 : this.items.IndexOf(item);
		}

		private void EnsureVisible(int index)
		{
			if (index < 0)
				return;
			if (index < this.topIndex)
				this.topIndex = index;
			else if (index >= this.topIndex + this.VisibleItems)
				this.topIndex = index - this.VisibleItems + 1;
		}

		private int IndexAt(Point point)
		{
			if (point.Y < 0)
				return -1;
			int index = this.topIndex + point.Y / this.ItemHeight;
			return index < this.Count ? index : -1;
		}

		/// <summary>
		/// Opens the list as a popup under the given screen bounds, as wide as they are.
		/// </summary>
		internal void ShowDropDown(Rectangle screenBounds, IDropListOwner owner)
		{
			this.owner = owner;
			this.Size = new Size(Math.Max(screenBounds.Width, 40), this.VisibleItems * this.ItemHeight + 2);
			this.EnsureVisible(this.IndexOf(this.selectedItem));

			this.popup = DropDownPopup.Show(this, new Point(screenBounds.Left, screenBounds.Bottom), new ToolStripDropDownClosedEventHandler(this.Popup_Closed));
			this.Focus();
		}

		private void Popup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			IDropListOwner listOwner = this.owner;
			this.ReleasePopup();
			if (listOwner != null)
				listOwner.OnDropListHide(true);
		}

		// The list gives the focus back to its owner when it closes with the focus.
		private void ReleasePopup()
		{
			ToolStripDropDown oldPopup = this.popup;
			this.popup = null;
			if (oldPopup != null && this.ContainsFocus && this.owner is Control)
				((Control)this.owner).Focus();
			this.owner = null;
			DropDownPopup.Close(oldPopup, new ToolStripDropDownClosedEventHandler(this.Popup_Closed));
		}

		/// <summary>
		/// Closes the list at its owner's request.
		/// </summary>
		internal void CloseDropDown(bool cancel)
		{
			this.ReleasePopup();
		}

		private void Choose(bool cancel)
		{
			IDropListOwner listOwner = this.owner;
			this.ReleasePopup();
			if (listOwner != null)
				listOwner.OnDropListHide(cancel);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(this.BackColor);
			int height = this.ItemHeight;
			for (int i = this.topIndex; i < this.Count && (i - this.topIndex) * height < this.Height; i++)
			{
				GridEXValueListItem item = this.items[i];
				Rectangle bounds = new Rectangle(1, 1 + (i - this.topIndex) * height, this.Width - 2, height);
				bool selected = item == this.selectedItem;
				bool hot = i == this.hotIndex;
				Color foreColor = this.ForeColor;
				if (selected || hot)
				{
					using (Brush brush = new SolidBrush(SystemColors.Highlight))
						g.FillRectangle(brush, bounds);
					foreColor = SystemColors.HighlightText;
				}
				int x = bounds.X + 2;
				Image image = item.GetImage(this.imageList);
				if (image != null)
				{
					g.DrawImage(image, x, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
					x += image.Width + 2;
				}
				Rectangle textBounds = new Rectangle(x, bounds.Y, bounds.Right - x, bounds.Height);
				TextRenderer.DrawText(g, item.Text, this.Font, textBounds, foreColor, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
			}
			ControlPaint.DrawBorder(g, this.ClientRectangle, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int index = this.IndexAt(e.Location);
			if (index != this.hotIndex)
			{
				this.hotIndex = index;
				this.Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			this.hotIndex = -1;
			this.Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			int index = this.IndexAt(e.Location);
			if (e.Button == MouseButtons.Left && index >= 0)
			{
				this.selectedItem = this.items[index];
				this.Choose(false);
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			int max = Math.Max(0, this.Count - this.VisibleItems);
			this.topIndex = Math.Max(0, Math.Min(max, this.topIndex - e.Delta / SystemInformation.MouseWheelScrollDelta));
			this.Invalidate();
		}

		/// <summary>
		/// Moves the selection by a number of items.
		/// </summary>
		internal void MoveSelection(int offset)
		{
			if (this.Count == 0)
				return;
			int index = this.IndexOf(this.selectedItem);
			index = index < 0 ? (offset > 0 ? 0 : this.Count - 1) : Math.Max(0, Math.Min(this.Count - 1, index + offset));
			this.SelectItem(this.items[index]);
		}

		/// <summary>
		/// Handles the keys of the open list: the arrows and page keys move the selection, Enter chooses it
		/// and Escape dismisses the list.
		/// </summary>
		internal bool RouteKeys(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Up:
					this.MoveSelection(-1);
					return true;
				case Keys.Down:
					this.MoveSelection(1);
					return true;
				case Keys.PageUp:
					this.MoveSelection(-this.VisibleItems);
					return true;
				case Keys.PageDown:
					this.MoveSelection(this.VisibleItems);
					return true;
				case Keys.Enter:
					this.Choose(false);
					return true;
				case Keys.Escape:
					this.Choose(true);
					return true;
			}
			return false;
		}

		// The list's keys are input keys (IsInputKey), so they come to KeyDown, not to ProcessDialogKey.
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (this.owner != null && this.RouteKeys(e.KeyData))
				e.Handled = true;
			base.OnKeyDown(e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.Enter:
				case Keys.Escape:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.ReleasePopup();
			base.Dispose(disposing);
		}
	}
}
