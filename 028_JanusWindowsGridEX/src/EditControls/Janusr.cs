/*
 * A list of GridEXValueListItem rows with optional images that drops down in a top-most Janusp
 * host below a given rectangle. ShowDropDown sizes it to at most eight visible rows, places it on
 * screen and records the owner. Mouse movement and keys then change the selected item. Releasing
 * the mouse, or pressing Enter, F4, Alt+Up or Escape, closes it through a(bool), which tears down
 * the host and passes the cancel flag to the owner. Painting records lastVisibleIndex, which hit
 * testing and scrolling into view read later, so both follow the most recent paint.
 */
namespace Janus.Windows.GridEX.EditControls
{using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Internal;
using System.Security.Permissions;

internal class Janusr : ScrollableBase
{
	private ImageList imageList;
	private bool showImages;
	private GridEXValueListItemCollection items;
	private StringFormat stringFormat;
	private GridEXValueListItem selectedItem;
	internal Janusr()
	{
		lastVisibleIndex = -1;
		apl = true;
		paintOption = true;
		base.SetStyle(ControlStyles.DoubleBuffer, true);
		base.SetStyle(ControlStyles.UserPaint, true);
		base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		BorderStyle = BorderStyle.Flat;
		VerticalScroll.MouseUp += new MouseEventHandler(VerticalScroll_MouseUp);
		RightToLeft = RightToLeft.Inherit;
		BackColor = SystemColors.Window;
		ForeColor = SystemColors.WindowText;
	}

	/// <summary>
	/// Asserts the UnmanagedCode permission and returns a Janusk; if a SecurityException is thrown,
	/// a plain Janusr is returned instead.
	/// </summary>
	public static Janusr d()
	{
		SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
		try
		{
			permission.Assert();
			return new Janusk();
		}
		catch (System.Security.SecurityException)
		{
			return new Janusr();
		}
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
	}

	/// <summary>
	/// While dropped, capture is retaken after the scroll bar releases the mouse, so a later
	/// release anywhere still reaches OnMouseUp.
	/// </summary>
	private void VerticalScroll_MouseUp(object sender, MouseEventArgs e)
	{
		if (Dropped)
		{
			Capture = true;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public ImageList k()
	{
		return imageList;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void a(ImageList value)
	{
		if (value != imageList)
		{
			imageList = value;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool j()
	{
		return showImages;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void d(bool value)
	{
		showImages = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public GridEXValueListItemCollection f()
	{
		return items;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void a(GridEXValueListItemCollection value)
	{
		// A new collection clears the selection; assigning the same collection keeps it.
		if (value != items)
		{
			items = value;
			selectedItem = null;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public StringFormat g()
	{
		// Built once and cached: left-aligned, vertically centred, no wrapping or clipping.
		// RightToLeft is read only on this first call.
		if (stringFormat == null)
		{
			stringFormat = (StringFormat)StringFormat.GenericDefault.Clone();
			stringFormat.Alignment = StringAlignment.Near;
			stringFormat.FormatFlags = StringFormatFlags.NoClip | StringFormatFlags.NoWrap | StringFormatFlags.FitBlackBox;
			stringFormat.LineAlignment = StringAlignment.Center;
			if (RightToLeft == RightToLeft.Yes)
			{
				stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			}
		}
		return stringFormat;
	}

	/// <summary>
	/// Width becomes the widest row or minimumWidth, and height the sum of the first eight rows,
	/// each plus twice base.m.
	/// </summary>
	protected void b(int minimumWidth)
	{
		if (items == null || items.Count == 0)
		{
			// With no items the list is one row high: the font height, or the image list's height
			// if larger and images are shown, plus 2.
			int height = FontHeight;
			if (showImages && k() != null)
			{
				if (k().ImageSize.Height > height)
				{
					height = k().ImageSize.Height;
				}
			}
			Height = height + 2;
			VScrollVisible = false;
			return;
		}
		else
		{
			Graphics graphics = CreateGraphics();
			graphics.PageUnit = GraphicsUnit.Pixel;
			int totalHeight = 0;
			int width = minimumWidth;
			int count = 0;
			int textHeight = (int)Font.GetHeight(graphics) + 2;
			foreach (GridEXValueListItem item in items)
			{
				count++;
				// Row width is 2 plus image width plus 2 plus text width plus 2. Row height is 2
				// plus image height, raised to the text height.
				int itemWidth = 2;
				int itemHeight = 2;
				if (showImages)
				{
					if (item.Image != null)
					{
						itemWidth += item.Image.Width + 2;
						itemHeight += item.Image.Height;
					}
					else if (imageList != null)
					{
						itemWidth += imageList.ImageSize.Width + 2;
						itemHeight += imageList.ImageSize.Height;
					}
				}
				if (item.Text.Length != 0)
				{
					itemWidth += (int)graphics.MeasureString(item.Text, Font, 0, g()).Width + 2;
				}
				if (itemWidth > width)
				{
					width = itemWidth;
				}
				if (textHeight > itemHeight)
				{
					itemHeight = textHeight;
				}
				// With 15-pixel rows and no images, three items give 45 and twelve give 120, since
				// only eight rows count. Past eight items, the scroll-bar width is added.
				if (count <= 8)
				{
					totalHeight += itemHeight;
				}
			}
			width += base.m * 2;
			totalHeight += base.m * 2;
			if (items.Count > 8)
			{
				width += SystemInformation.VerticalScrollBarWidth;
			}
			graphics.Dispose();
			Size = new Size(width, totalHeight);
			Width = width;
			if (items.Count > 8)
			{
				b(0, items.Count - 1, 8, topIndex);
				VScrollVisible = true;
				return;
			}
			else
			{
				c(0);
				VScrollVisible = false;
				return;
			}
		}
	}

	/// <summary>
	/// Returns -1 when disposed, without items, or outside with no button held. With a button held
	/// above or below the client area, it returns the row just beyond the visible ones, clamped to
	/// the list.
	/// </summary>
	private int HitTest(MouseButtons button, int pointX, int pointY)
	{
		if (IsDisposed)
		{
			return -1;
		}
		Rectangle bounds = ClientRectangle;
		int index = 0;
		if (items == null || (!bounds.Contains(pointX, pointY) && button == MouseButtons.None))
		{
			return -1;
		}
		if (pointY < bounds.Top)
		{
			index = topIndex - 1;
			if (index < 0)
			{
				index = 0;
			}
			return index;
		}
		else if (pointY > bounds.Bottom)
		{
			index = lastVisibleIndex + 1;
			if (index > items.Count - 1)
			{
				index = items.Count - 1;
			}
			return index;
		}
		else
		{
			Graphics graphics = CreateGraphics();
			graphics.PageUnit = GraphicsUnit.Pixel;
			int textHeight = (int)Font.GetHeight(graphics) + 2;
			graphics.Dispose();
			graphics = null;
			int top = bounds.Top;
			// Row heights repeat the sizing rule. With 15-pixel rows, topIndex 4 and pointY 37,
			// pixels 0-14, 15-29 and 30-44 map to items 4, 5 and 6, so it returns 6.
			for (int i = topIndex; i < items.Count; i++)
			{
				GridEXValueListItem item = items[i];
				int itemHeight = 2;
				if (showImages)
				{
					if (item.Image != null)
					{
						itemHeight += item.Image.Height;
					}
					else if (imageList != null)
					{
						itemHeight += imageList.ImageSize.Height;
					}
				}
				if (textHeight > itemHeight)
				{
					itemHeight = textHeight;
				}
				if (pointY >= top && pointY < top + itemHeight)
				{
					return i;
				}
				top += itemHeight;
				if (top > bounds.Bottom)
				{
					break;
				}
			}
		}
		// A point below the painted rows falls back to lastVisibleIndex.
		return lastVisibleIndex;
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);
		// Releasing inside accepts the selection and releasing outside cancels; a(bool) ignores
		// both when not dropped.
		a(!ClientRectangle.Contains(e.X, e.Y));
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal bool h()
	{
		return paintOption;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal void b(bool value)
	{
		if (paintOption != value)
		{
			paintOption = value;
			Invalidate();
		}
	}

	private int lastVisibleIndex;
	private bool paintOption;
	private Brush foreBrush;
	private Brush backBrush;
	protected Janus.Windows.GridEX.Janusb apj;
	private Janusp dropDownForm;
	internal bool apl;
	private bool closing;
	protected override void OnPaint(PaintEventArgs e)
	{
		PaintItems(e.Graphics);
		Janus.Windows.GridEX.Internal.Janusv theme = null;
		if (a(ThemedArea.All))
		{
			theme = new Janus.Windows.GridEX.Internal.Janusv(null, null, null, null);
		}
		base.a(e.Graphics, theme);
	}

	/// <summary>
	/// Left empty so the background is not erased separately; PaintItems fills each painted row, or
	/// the whole client area when there are no items.
	/// </summary>
	protected override void OnPaintBackground(PaintEventArgs e)
	{
	}

	private void PaintItems(Graphics graphics)
	{
		if (items != null && items.Count > 0)
		{
			Rectangle bounds = ClientRectangle;
			int top = bounds.Top;
			int textHeight = (int)Font.GetHeight(graphics) + 2;
			for (int i = topIndex; i < items.Count; i++)
			{
				// Set for every row painted, so afterwards it holds the last row that at least
				// partly fits.
				lastVisibleIndex = i;
				GridEXValueListItem item = items[i];
				int itemHeight = 2;
				Image image = item.a(imageList);
				if (showImages)
				{
					if (image != null || imageList != null)
					{
						if (image != null)
						{
							itemHeight += image.Height;
						}
						else
						{
							itemHeight += imageList.ImageSize.Height;
						}
					}
				}
				if (itemHeight < textHeight)
				{
					itemHeight = textHeight;
				}
				Rectangle itemBounds = new Rectangle(bounds.Left, top, bounds.Width, itemHeight);
				PaintItem(graphics, i, itemBounds);
				top += itemHeight;
				if (top >= bounds.Bottom)
				{
					break;
				}
			}
		}
		else
		{
			graphics.FillRectangle(GetBackBrush(), ClientRectangle);
		}
		ReleaseBrushes();
	}

	[System.Runtime.CompilerServices.SpecialName]
	private Brush GetForeBrush()
	{
		if (foreBrush == null)
		{
			foreBrush = new SolidBrush(ForeColor);
		}
		return foreBrush;
	}

	[System.Runtime.CompilerServices.SpecialName]
	private Brush GetBackBrush()
	{
		if (backBrush == null)
		{
			backBrush = new SolidBrush(BackColor);
		}
		return backBrush;
	}

	private void ReleaseBrushes()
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
		m().ag();
	}

	private void PaintItem(Graphics graphics, int index, Rectangle bounds)
	{
		Brush textBrush;
		GridEXValueListItem item = items[index];
		// The selected row uses the selected format style's brushes, falling back to system
		// highlight colours when they are null.
		if (item == i())
		{
			Brush selectionBrush = m().a(bounds);
			if (selectionBrush == null)
			{
				graphics.FillRectangle(SystemBrushes.Highlight, bounds);
			}
			else
			{
				graphics.FillRectangle(selectionBrush, bounds);
			}
			textBrush = m().ForeBrush;
			if (textBrush == null)
			{
				textBrush = SystemBrushes.HighlightText;
			}
		}
		else
		{
			graphics.FillRectangle(GetBackBrush(), bounds);
			textBrush = GetForeBrush();
		}
		Image image = item.a(imageList);
		Janus.Windows.GridEX.Internal.Janusp.a(graphics, textBrush, item.Text, image, bounds, ImageHorizontalAlignment.BeforeText, ImageVerticalAlignment.Center, g(), Font, RightToLeft == RightToLeft.Yes);
	}

	internal virtual void a(Rectangle bounds, Janus.Windows.GridEX.Janusb owner)
	{
		ShowDropDown(bounds, owner);
	}

	/// <summary>
	/// bounds is compared with SystemInformation.VirtualScreen, so it must be in screen
	/// coordinates; sizing with its width makes the list at least that wide.
	/// </summary>
	private void ShowDropDown(Rectangle bounds, Janus.Windows.GridEX.Janusb owner)
	{
		Cursor = Cursors.Arrow;
		Hide();
		dropDownForm = new Janusp();
		dropDownForm.arg = new Janus.Windows.GridEX.Janusg(a);
		Dropped = true;
		apj = owner;
		b(bounds.Width);
		dropDownForm.Controls.Add(this);
		Dock = DockStyle.Fill;
		Location = new Point(0, 0);
		Point location = new Point(bounds.X, bounds.Bottom + 1);
		if (location.X + Width > SystemInformation.VirtualScreen.Right)
		{
			location.X = SystemInformation.VirtualScreen.Right - Width;
		}
		if (location.X < SystemInformation.VirtualScreen.Left)
		{
			location.X = SystemInformation.VirtualScreen.Left;
		}
		// If the list would run off the bottom, it opens above when there is more room above,
		// shrinking if still too tall; otherwise it stays below and shrinks. Bottom 1000, bounds
		// 900-920 and a 200-pixel list: 921+200 overflows, and 900 above beats 80 below, so it
		// opens at Y=700.
		if (location.Y + Height > SystemInformation.VirtualScreen.Bottom)
		{
			if (bounds.Y > SystemInformation.VirtualScreen.Bottom - bounds.Bottom)
			{
				location.Y = bounds.Y - Height;
				if (location.Y < SystemInformation.VirtualScreen.Top)
				{
					location.Y = SystemInformation.VirtualScreen.Top;
					Height = bounds.Y - SystemInformation.VirtualScreen.Top;
				}
			}
			else
			{
				Height = SystemInformation.VirtualScreen.Bottom - bounds.Bottom;
			}
		}
		dropDownForm.Location = location;
		dropDownForm.Size = new Size(Width, Height);
		Show();
		dropDownForm.TopMost = true;
		dropDownForm.Show();
		VerticalScroll.j();
	}

	/// <summary>
	/// Sets apl from whether the UnmanagedCode demand succeeds; any exception counts as failure.
	/// </summary>
	internal void e()
	{
		SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
		try
		{
			permission.Demand();
			apl = true;
		}
		catch
		{
			apl = false;
		}
	}

	internal virtual void a(bool cancel)
	{
		// Does nothing unless dropped and not already closing. The owner is told once with the
		// cancel flag and then forgotten.
		if (!Dropped || closing)
		{
			return;
		}
		Capture = false;
		e(cancel);
		Dropped = false;
		if (apj != null)
		{
			apj.a(cancel);
			apj = null;
		}
	}

	internal void e(bool cancel)
	{
		// The closing flag makes reentrant calls here or to a(bool) during hide and dispose return
		// early. The list is removed before the host is disposed, so it is not disposed with it.
		if (!closing && dropDownForm != null)
		{
			closing = true;
			dropDownForm.Hide();
			Hide();
			dropDownForm.Controls.Remove(this);
			dropDownForm.Dispose();
			dropDownForm = null;
			closing = false;
		}
	}

	private int topIndex;
	[System.Runtime.CompilerServices.SpecialName]
	protected int l()
	{
		return topIndex;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected void c(int value)
	{
		// Clamps to between 0 and Count - 8: 12 items stop at 4, and 5 items stay at 0. The bar
		// update and repaint happen only on a real change.
		if (items == null)
		{
			value = 0;
		}
		else if (value > items.Count - 8)
		{
			value = items.Count - 8;
		}
		if (value < 0)
		{
			value = 0;
		}
		if (value != topIndex)
		{
			topIndex = value;
			VerticalScroll.e(topIndex);
			Invalidate();
		}
	}

	protected internal override void OnScrollBarScroll(int scrollType)
	{
		switch (scrollType)
		{
			case 0:
				c(VerticalScroll.k());
				break;
			case 1:
				c(VerticalScroll.k());
				break;
		}
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);
		// Selection follows the mouse: any in-range row returned by HitTest becomes the selected
		// item.
		int index = HitTest(e.Button, e.X, e.Y);
		if (index >= 0 && index < items.Count)
		{
			a(items[index]);
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public GridEXValueListItem i()
	{
		return selectedItem;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void a(GridEXValueListItem value)
	{
		if (value != selectedItem)
		{
			selectedItem = value;
			if (selectedItem != null)
			{
				// Scrolls into view using the last paint's lastVisibleIndex. An item above the top
				// becomes the top row, and one below becomes the eighth, so index 10 gives top
				// index 3.
				int index = items.IndexOf(selectedItem);
				if (index < topIndex)
				{
					c(index);
				}
				else if (index > lastVisibleIndex)
				{
					c(index - 7);
				}
			}
			Invalidate();
		}
	}

	private void SelectIndex(int index)
	{
		if (items == null)
		{
			return;
		}
		if (index < 0)
		{
			index = 0;
		}
		// Clamps into the list; an empty collection gives -1, which selects nothing.
		if (index > items.Count - 1)
		{
			index = items.Count - 1;
		}
		if (index != -1)
		{
			a(items[index]);
		}
	}

	internal virtual bool a(Keys keyData)
	{
		int index;
		// PageUp and PageDown move seven rows and pick the first row when nothing is selected. End
		// passes Count and relies on SelectIndex clamping it to the last row.
		switch (keyData)
		{
			case Keys.PageUp:
				if (selectedItem == null)
				{
					index = 0;
				}
				else
				{
					index = items.IndexOf(selectedItem) - 7;
				}
				SelectIndex(index);
				break;
			case Keys.PageDown:
				if (selectedItem == null)
				{
					index = 0;
				}
				else
				{
					index = items.IndexOf(selectedItem) + 7;
				}
				SelectIndex(index);
				break;
			case Keys.Down:
				index = (items == null) ? 0 : items.IndexOf(selectedItem) + 1;
				SelectIndex(index);
				break;
			case Keys.Up:
				index = (items == null) ? 0 : items.IndexOf(selectedItem) - 1;
				SelectIndex(index);
				break;
			case Keys.Home:
				SelectIndex(0);
				break;
			case Keys.End:
				if (items != null)
				{
					SelectIndex(items.Count);
				}
				break;
			// Enter, F4 and Alt+Up accept, and Escape cancels. These keys count as handled even
			// when not dropped, while unlisted keys return false.
			case Keys.Enter:
			case Keys.F4:
			case Keys.Alt | Keys.Up:
				if (Dropped)
				{
					a(false);
				}
				break;
			case Keys.Escape:
				if (Dropped)
				{
					a(true);
				}
				break;
			default:
				return false;
		}
		return true;
	}

	private GridEXFormatStyle selectedFormatStyle;
	[System.Runtime.CompilerServices.SpecialName]
	internal GridEXFormatStyle m()
	{
		// Created on demand with the predefined selected style, so setting null through
		// a(GridEXFormatStyle) restores the default on the next read.
		if (selectedFormatStyle == null)
		{
			selectedFormatStyle = new GridEXFormatStyle(PredefinedStyle.SelectedFormatStyle);
		}
		return selectedFormatStyle;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal void a(GridEXFormatStyle value)
	{
		selectedFormatStyle = value;
	}
}
}
