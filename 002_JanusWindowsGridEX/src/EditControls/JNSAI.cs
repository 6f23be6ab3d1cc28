/*
 * Shows a pop-up list of value-list items below an owner rectangle and lets the user pick one with
 * the mouse or keys. Show sizes the list through UpdateList, detaches and places the window on
 * screen, and marks it dropped down; Hide reverses these steps and reports to the owner. DrawList
 * paints from firstIndex and records the last painted row in lastItem, which SelectedItem uses to
 * scroll the choice into view. Up to eight rows show at once, and a scroll bar appears when there
 * are more.
 */
using System;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	internal class JNSAI : ScrollableBase
	{
		private const int WS_EX_TOPMOST = 0x00000008;
		private const int WS_EX_TOOLWINDOW = 0x00000080;
		private const int WM_CANCELMODE = 0x001F;
		private const int SWP_NOSIZE = 0x0001;
		private const int SWP_NOMOVE = 0x0002;
		private const int SB_LINEUP = 0;
		private const int SB_LINEDOWN = 1;

		private ImageList list;
		private bool showImage;
		private GridEXValueListItemCollection items;
		/// <summary>
		/// Index of the last row painted by DrawList; -1 until the first paint.
		/// </summary>
		private int lastItem = -1;
		private StringFormat format;
		private int lineHeight;
		private bool showBorder = true;
		private Brush foreBrush;
		private Brush backBrush;
		/// <summary>
		/// Owner told through OnDropListHide when the list closes; set by Show and cleared by Hide.
		/// </summary>
		protected JNSU dropListOwner;
		private int firstIndex = 0;
		private GridEXValueListItem selectedItem;
		private GridEXFormatStyle formatStyle = null;
		/// <summary>
		/// Handle returned by JNSDJ.SetParent when the list is shown, passed back to it on Hide.
		/// </summary>
		private IntPtr hWndParent = IntPtr.Zero;

		/// <summary>
		/// Returns true when the key was handled. Page keys step seven rows, and SetSelectedItem
		/// clamps the result, so with item 3 selected PageUp gives -4, which becomes 0.
		/// </summary>
		internal virtual bool DropedProcessDialogKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.PageUp:
					int index;
					if (selectedItem == null)
						index = 0;
					else
						index = items.IndexOf(selectedItem) - 7;
					
					SetSelectedItem(index);
					break;
				case Keys.PageDown:
					if (selectedItem == null)
						index = 0;
					else
						index = items.IndexOf(selectedItem) + 7;
					
					SetSelectedItem(index);
					break;
				case Keys.Down:
					index = items.IndexOf(selectedItem)+1;
					SetSelectedItem(index);
					break;
				case Keys.Up:
					index = items.IndexOf(selectedItem)-1;
					SetSelectedItem(index);
					break;
				case Keys.Home:
					SetSelectedItem(0);
					break;
				// Passing Count is one past the end; SetSelectedItem clamps it to the last item.
				case Keys.End:
					if (items != null)
						SetSelectedItem(items.Count);
                    break;
                // Enter, F4 and Alt+Up close the list, passing true to the owner only when nothing
                // is selected.
                case Keys.Enter:
				case Keys.F4:
				case Keys.Alt|Keys.Up:
					if (IsDroppedDown)
						Hide((this.SelectedItem == null));
					break;
				case Keys.Escape:
					if (IsDroppedDown)
						Hide(true);

					break;
				default:
					return false;
			}
			return true;
		}

		internal JNSAI()
		{
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			BorderStyle = BorderStyle.Flat;
			// Releasing the mouse on the scroll bar while dropped down pairs the
			// GenerateMoveSizeStart call made in Show.
			ThumbScrollBar.MouseUp += new MouseEventHandler(component1_MouseUp);

			RightToLeft = RightToLeft.Inherit;
			BackColor = SystemColors.Window;
			ForeColor = SystemColors.WindowText;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}

		private void component1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (IsDroppedDown)
				JNSBA.GenerateMoveSizeEnd((Control)this, true);
		}

		public ImageList List
		{
			get {return list;}
			set	
			{
				if (! ScrollableBase.ReferenceEquals(value, list))
				{
					list = value;
				}
			}
		}

		protected override System.Windows.Forms.ImageList GetControlImageList()
		{
            return list;
        }

		public bool ShowImage
		{
			get {return showImage;}
			set {showImage = value;}
		}

		public GridEXValueListItemCollection Items
		{
			get {return items;}
			set	
			{
				if (! ScrollableBase.ReferenceEquals(items, value))
				{
					items = value;
					selectedItem = null;
				}
			}
		}

		public StringFormat TextFormat
		{
			// Built once on first use, so RightToLeft is read only at that moment.
			get	
			{
				if (format == null)
				{
					format = (StringFormat) StringFormat.GenericDefault.Clone();
					format.Alignment = StringAlignment.Near;
					format.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip | StringFormatFlags.FitBlackBox;
					format.LineAlignment = StringAlignment.Center;
					if (RightToLeft == RightToLeft.Yes)
						format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
				}
				return format;
			}
        }

		/// <summary>
		/// Sizes the control to its items; minHeight is used as the lowest allowed width, and Show
		/// passes the owner rectangle's width.
		/// </summary>
		protected void UpdateList(int minHeight)
		{
			int height = 0;
			// With no items the control is one empty row high: the font height plus 2, or the
			// ImageList image height if that is taller, plus the border and a 2-pixel margin.
			if (items == null || items.Count == 0)
			{
				height = (int)Font.GetHeight() + 2;
				if (List != null)
					if (List.ImageSize.Height > height)
						height = List.ImageSize.Height;

				Height = height +
					ControlBorder + 2; // 2 for top + bottom margin
				lineHeight = height;

				this.EnableScrollBar(false);
				return;
			}
            Graphics graphics = CreateGraphics();
			graphics.PageUnit = GraphicsUnit.Pixel;
			int width = 0;
			if (list != null)
				height = list.ImageSize.Height + 2;
			// Width is the widest item: a 2-pixel margin, the image width plus 2 when there is an
			// image, and the measured text width plus 2.
			for (int i = 0; i < items.Count; i++)
			{
				GridEXValueListItem item = items[i];
				int itemWidth = 2; // The margins 
				if (item.Image != null)
				{
					itemWidth += item.Image.Width + 2; // Icon width + margin
					if (height < item.Image.Height + 2) // Icon height + margin
						height = item.Image.Height + 2; // Icon height + margin
				}
				else
					if (List != null && item.ImageIndex >= 0)
					itemWidth += List.ImageSize.Width + 2;

				if (item.Text.Length > 0)
					itemWidth += (int) graphics.MeasureString(item.Text, Font, 0, TextFormat).Width + 2; // Text width + margin

				if (itemWidth > width)
					width = itemWidth;
			}

			// Row height is the font height plus 2, raised to the tallest image plus 2 when that
			// is larger.
			lineHeight = (int)Font.GetHeight(graphics) + 2;
			if (height > lineHeight)
				lineHeight = height;		// lineHeight is the height per item

			// Shows at most eight rows; for example 10 items of 18 pixels give 8 × 18 = 144 pixels
			// plus the borders, and the scroll bar width is added to the width.
			if (items.Count <= 8)
				height = items.Count * lineHeight;
			else
				height = 8 * lineHeight;

			width += ControlBorder * 2;	// Border width
			height += ControlBorder * 2; // Border height
			if (items.Count > 8)
				width += SystemInformation.VerticalScrollBarWidth;

			graphics.Dispose();
			if (width < minHeight)
				width = minHeight;

            Size = new Size(width, height);
			Width = width;

			// With more than eight items the scroll range is 0 to Count - 1 with a page of eight;
			// otherwise the view is reset to the top.
			if (items.Count > 8)
			{
				SetScrollInfo(0, items.Count - 1, 8, firstIndex);
				EnableScrollBar(true);
			}
			else
			{
				SetFirstIndex(0);
				EnableScrollBar(false);
			}
        }

		/// <summary>
		/// Maps a mouse point to an item index, or -1. While a button is held, points above or
		/// below the client area return the row just outside the visible range, so dragging scrolls
		/// one row at a time.
		/// </summary>
		private int GetItemIndex(MouseButtons button, int x, int y)
		{
			if (IsDisposed || Disposing)
				return -1;

			Rectangle rctItems = ClientRectangle;
			int itemIndex = 0;
			if (items == null || (!rctItems.Contains(x, y) && (button == MouseButtons.None)))
				return -1;

			if (y < rctItems.Top)
			{
				itemIndex = firstIndex - 1;
				if (itemIndex < 0)
					itemIndex = 0;
				
				return itemIndex;
			}

			if (y > rctItems.Bottom)
			{
				itemIndex = lastItem + 1;
				if (itemIndex > items.Count - 1)
					itemIndex = items.Count - 1;
				
				return itemIndex;
			}

			// For example y = 40 with 18-pixel rows gives offset 2, so firstIndex + 2; the caller
			// rejects results at or beyond Count.
			int offset = y / lineHeight;
			return firstIndex + offset;
		}

		/// <summary>
		/// A release inside the list closes it with false; a release outside closes it with true.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			Hide(! ClientRectangle.Contains(e.X, e.Y));
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (ClientRectangle.Contains(e.X, e.Y))
			{
                base.OnMouseDown(e);
				if (e.Button == System.Windows.Forms.MouseButtons.Left)
				{
					int itemIndex = GetItemIndex(e.Button, e.X, e.Y);
					if (itemIndex >= 0 && itemIndex < items.Count)
						SelectedItem = items[itemIndex];
				}
			}
			else
			{
				Point location = new Point(e.X, e.Y);
				Control child = null;
				UIPermission clipboardPermission = new UIPermission(UIPermissionWindow.AllWindows);
				clipboardPermission.Assert();
				try
				{
                    child = this.GetChildAtPoint(location);
				}
				finally
				{
					UIPermission.RevertAssert();
				}

				if (child == this.ThumbScrollBar)
				{
					location = PointToScreen(location);
					location = child.PointToClient(location);
					((JNSAT)child).ClickOnText(e, location.X, location.Y);
				}
				else
				{
					base.OnMouseDown (e);
					Hide(true);
				}
			}
		}

		internal bool OwnerVisible
		{
			get {return showBorder;}
			set	
			{
				if (showBorder != value)
				{
					showBorder = value;
					Invalidate();
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			DrawList(e.Graphics);
			DrawBorder(e.Graphics);
		}

		/// <summary>
		/// Background is not erased here; DrawList fills every row, or the whole client area when
		/// there are no items.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
        }

		/// <summary>
		/// Rows are drawn from firstIndex until one reaches the bottom of the client area, and
		/// lastItem is updated on each row.
		/// </summary>
		private void DrawList(Graphics graphics)
		{
			if (items != null && items.Count > 0)
			{
				Rectangle rctBounds = ClientRectangle;
				int y = rctBounds.Top;
				for (int i = firstIndex; i < items.Count; i++)
				{
					lastItem = i;
                Rectangle lineRect = new Rectangle(rctBounds.Left, y, rctBounds.Width, lineHeight);
	                DrawValue(graphics, i, lineRect);
					y += lineHeight;
					if (y >= rctBounds.Bottom)
						break;
				}
			}
			else
				graphics.FillRectangle(BackBrush, ClientRectangle);

            // Brushes are freed after every paint, so the next paint rebuilds them from the
            // current ForeColor and BackColor.
            DisposeBrushes();
        }

		private Brush ForeBrush
		{
			get	
			{
				if (foreBrush == null)
				{
					foreBrush = new SolidBrush(ForeColor);
				}
				return foreBrush;
			}
		}

		private Brush BackBrush
		{
			get	
			{
				if (backBrush == null)
				{
					backBrush = new SolidBrush(BackColor);
				}
				return backBrush;
			}
		}

		private void DisposeBrushes()
		{
			if (backBrush != null)
			{
				backBrush.Dispose();
				backBrush = null;
			}
			if (foreBrush != null)
			{
				foreBrush.Dispose();
				foreBrush = null;
			}
			FormatStyle.ReleaseLocal();
		}

		/// <summary>
		/// The selected row uses the FormatStyle back and fore brushes, or the system highlight
		/// colors when those are null; other rows use BackColor and ForeColor.
		/// </summary>
		private void DrawValue(Graphics graphics, int itemNumber, Rectangle rectangle)
		{
			Brush textBrush;
			GridEXValueListItem item = items[itemNumber];
			if (item == SelectedItem)
			{
				graphics.FillRectangle(BackBrush, rectangle);
				Brush backBrush = FormatStyle.GetBackBrush(rectangle);
				if (backBrush == null)
					graphics.FillRectangle(SystemBrushes.Highlight, rectangle);
				else
					graphics.FillRectangle(backBrush, rectangle);

				textBrush = FormatStyle.ForeBrush;
				if (textBrush == null)
					textBrush = SystemBrushes.HighlightText;
			}
			else
			{
				graphics.FillRectangle(BackBrush, rectangle);
				textBrush = ForeBrush;
			}
			JNSBA.DrawStringAndPicture(graphics, textBrush, item.Text, item.Image, rectangle,
			ImageHorizontalAlignment.BeforeText, ImageVerticalAlignment.Center,
			TextFormat, Font, RightToLeft == RightToLeft.Yes,
			item.ImageIndex, list, false);
        }

		protected int FirstIndex
		{
			get {return firstIndex;}
		}

		/// <summary>
		/// Clamps to the range 0 to Count - 8 so a full page stays visible: with 20 items a value
		/// of 15 becomes 12, and with 5 items any value becomes 0. The scroll bar is kept in step.
		/// </summary>
		protected void SetFirstIndex(int value)
		{
			if (items == null)
				value = 0;
			else if (value > items.Count - 8)
				value = items.Count - 8;

			if (value < 0)
				value = 0;

			if (value != firstIndex)
			{
				firstIndex = value;
				ThumbScrollBar.FirstIndex = firstIndex;
				Invalidate();
			}
		}

		protected internal override void OnScrollBarScroll(int scrollCode)
		{
            switch (scrollCode)
			{
				case SB_LINEUP:
					SetFirstIndex(ThumbScrollBar.FirstIndex);
					break;

				case SB_LINEDOWN:
					SetFirstIndex(ThumbScrollBar.FirstIndex);
					break;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			if (e.Button == MouseButtons.Left)
			{
				int itemIndex = GetItemIndex(e.Button, e.X, e.Y);
				if (itemIndex >= 0 && itemIndex < items.Count)
					SelectedItem = items[itemIndex];
			}
		}

		/// <summary>
		/// Setting an item scrolls it into view: below firstIndex it becomes the top row, and past
		/// lastItem it becomes the bottom of eight rows (i - 7). Setting null scrolls to the top.
		/// </summary>
		public GridEXValueListItem SelectedItem
		{
			get	{return selectedItem;}
			set	
			{
				if (! GridEXValueListItem.ReferenceEquals(value, selectedItem))
				{
					selectedItem = value;
					if (selectedItem != null)
					{
						int i = items.IndexOf(selectedItem);
						if (i < firstIndex)
							SetFirstIndex(i);
						else if (i > lastItem)
							SetFirstIndex(i - 7);
					}
					else
						SetFirstIndex(0);

					Invalidate();
				}
			}
        }

		/// <summary>
		/// Clamps the index to the items; with an empty collection it ends at -1 and nothing is
		/// selected.
		/// </summary>
		private void SetSelectedItem(int itemIndex)
		{
			if (items == null)
				return;

			if (itemIndex < 0)
				itemIndex = 0;

			if (itemIndex > items.Count - 1)
				itemIndex = items.Count - 1;

			if (itemIndex != -1)
				SelectedItem = items[itemIndex];
		}

		/// <summary>
		/// Created on first read from the predefined selected style; the setter stores a new
		/// GridEXFormatStyle built from the value.
		/// </summary>
		internal GridEXFormatStyle FormatStyle
		{
			get
			{
				if (formatStyle == null)
					formatStyle = new GridEXFormatStyle(null, PredefinedStyle.SelectedFormatStyle);
				
				return formatStyle;
			}
			set
			{
				formatStyle = new GridEXFormatStyle(value);
			}
		}

		/// <summary>
		/// The list stays hidden while it is sized and moved, and is shown only after it is marked
		/// dropped down and its z-order is set.
		/// </summary>
		internal void Show(Rectangle rectangle, JNSU owner)
		{
			Cursor = Cursors.Arrow;
			Visible = false;
			dropListOwner = owner;

			Width = rectangle.Width;
			UpdateList(rectangle.Width);

			hWndParent = JNSDJ.SetParent(Handle, IntPtr.Zero);
			Point location = new Point(rectangle.X, rectangle.Bottom + 1);

			// Keeps the list inside the virtual screen horizontally, then checks whether it fits
			// below the rectangle.
			if (location.X + Width > SystemInformation.VirtualScreen.Right)
				location.X = SystemInformation.VirtualScreen.Right - Width;
			if (location.X < SystemInformation.VirtualScreen.Left)
				location.X = SystemInformation.VirtualScreen.Left;

			// If it does not fit below, it opens above when there is more room above, shrinking to
			// fit at the top edge; otherwise it shrinks to the space below. For example, a
			// 200-pixel list under a rectangle at Y 900 to 920 on a 1080-pixel screen opens above
			// at Y 700.
			if (location.Y + Height > SystemInformation.VirtualScreen.Bottom)
			{
				if (rectangle.Y > SystemInformation.VirtualScreen.Bottom - rectangle.Bottom)
				{
					location.Y = rectangle.Y - Height;
					if (location.Y < SystemInformation.VirtualScreen.Top)
					{
						location.Y = SystemInformation.VirtualScreen.Top;
						Height = rectangle.Y - SystemInformation.VirtualScreen.Top;
					}
				}
				else
					Height = SystemInformation.VirtualScreen.Bottom - rectangle.Bottom;
			}

			Location = location;
			IsDroppedDown = true;
			// SWP_NOSIZE and SWP_NOMOVE leave the size and location just set unchanged.
			JNSDJ.SetWindowPos(Handle, new IntPtr(-1), 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE);
			Visible = true;
			ThumbScrollBar.StopTimer();
			Update();
			JNSBA.GenerateMoveSizeStart(this);
		}
		
		/// <summary>
		/// The reason is passed to the owner's OnDropListHide. Calls made when the list is not
		/// dropped down do nothing, so repeated close paths are harmless.
		/// </summary>
		internal void Hide(bool reason)
		{
			if (! IsDroppedDown)
				return;

			IsDroppedDown = false;
			Hide();
			JNSDJ.SetParent(Handle, hWndParent);
			JNSBA.GenerateMoveSizeEnd(this, false);
			hWndParent = IntPtr.Zero;
			if (dropListOwner != null)
			{
				dropListOwner.OnDropListHide(reason);
				dropListOwner = null;
			}
		}
		
		/// <summary>
		/// WS_EX_TOOLWINDOW keeps the pop-up out of the taskbar, and WS_EX_TOPMOST keeps it above
		/// other windows.
		/// </summary>
		protected override System.Windows.Forms.CreateParams CreateParams 
		{ 
            get 
            { 
                CreateParams cp = base.CreateParams; 
				cp.ExStyle |= WS_EX_TOPMOST | WS_EX_TOOLWINDOW;
                return cp; 
            } 
        }		

		/// <summary>
		/// WM_CANCELMODE closes the list as cancelled before the default handling runs.
		/// </summary>
		protected override void WndProc(ref Message msg)
		{
			if (msg.Msg == WM_CANCELMODE)
			{
				Hide(true);
				base.WndProc (ref msg);
				return;
			}
			base.WndProc (ref msg);
		}
	}
}
