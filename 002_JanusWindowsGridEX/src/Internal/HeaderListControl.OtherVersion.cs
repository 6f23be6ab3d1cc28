/*
 * A scrollable, owner-drawn list of header items for one grid table, with hot and pressed
 * feedback. Changing the grid, the table, designer mode or the visible count calls k(), as do
 * resizing and visibility changes. Painting asks the grid to draw each item in layout.afz with the
 * table's format style. On mouse down, the first item under the pointer becomes pressed and is
 * handed, with the click offset inside its bounds, to the designer in designer mode or to the grid
 * otherwise. Mouse move tracks the hot item, mouse up clears the pressed item, and mouse leave
 * clears the hot item.
 */
using System;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Design;
using System.Drawing;
using System.Windows.Forms;
namespace Janus.Windows.GridEX.Internal
{
	internal partial class HeaderListControl : ScrollableBase
	{
		private GridEX grid;
		private Janus.Windows.GridEX.Design.Janusc designer;
		private bool designMode;
		private GridEXTable table;
		private int itemCount;
		private Janusao layout;
		private Janusac pressedHeader;
		private Janusac hotHeader;
		public HeaderListControl()
		{
			// Defaults are 8 visible items, each 16 pixels high, starting at the top. The control
			// does all of its own painting, double-buffered.
			this.visibleCount = 8;
			this.itemHeight = 16;
			this.topIndex = 0;
			this.AllowDrop = true;
			base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			base.SetStyle(ControlStyles.DoubleBuffer, true);
			base.SetStyle(ControlStyles.UserPaint, true);
		}
		private int visibleCount;
		private int itemHeight;
		private int topIndex;
		protected override void Dispose(bool A_0)
		{
			base.Dispose(A_0);
		}
		internal GridEX GetGrid()
		{
			return this.grid;
		}
		internal void SetGrid(GridEX A_0)
		{
			if (A_0 != this.grid)
			{
				this.grid = A_0;
				this.a(this.grid.ControlStyle);
				this.k();
			}
		}
		internal Janus.Windows.GridEX.Design.Janusc GetDesigner()
		{
			return this.designer;
		}
		internal void SetDesigner(Janus.Windows.GridEX.Design.Janusc A_0)
		{
			this.designer = A_0;
		}
		public int GetVisibleCount()
		{
			return this.visibleCount;
		}
		public void SetVisibleCount(int A_0)
		{
			if (this.visibleCount != A_0)
			{
				this.visibleCount = A_0;
				this.k();
			}
		}
		internal bool IsDesignerMode()
		{
			return this.designMode;
		}
		internal void SetDesignerMode(bool A_0)
		{
			if (this.designMode != A_0)
			{
				this.designMode = A_0;
				this.k();
			}
		}
		public GridEXTable GetTable()
		{
			return this.table;
		}
		public void SetTable(GridEXTable A_0)
		{
			if (this.table != A_0)
			{
				this.table = A_0;
				// A new table always starts scrolled to the top.
				this.topIndex = 0;
				this.k();
			}
		}
		protected internal override void OnScrollBarScroll(int A_0)
		{
			switch (A_0)
			{
			// Scroll codes 0 and 1 take VerticalScroll.k() as the new top index; any other code is
			// ignored.
			case 0:
			case 1:
				this.SetTopIndex(base.VerticalScroll.k());
				return;
			default:
				return;
			}
		}
		protected override void OnPaint(PaintEventArgs A_0)
		{
			// The background is filled first, so with no grid or table set the control shows only
			// the window colour.
			A_0.Graphics.FillRectangle(s.WindowBrush, base.ClientRectangle);
			if (this.grid != null && this.table != null)
			{
				this.grid.b2();
				GridEXFormatStyle gridEXFormatStyle = this.grid.o(this.table);
				foreach (Janusac janusac in this.layout.afz)
				{
					this.grid.b(A_0.Graphics, janusac, gridEXFormatStyle, janusac.agq);
				}
				gridEXFormatStyle.ah();
				this.k(A_0.Graphics);
			}
		}
		protected override void OnVisibleChanged(EventArgs A_0)
		{
			base.OnVisibleChanged(A_0);
			this.k();
		}
		public int GetTopIndex()
		{
			return this.topIndex;
		}
		public void SetTopIndex(int A_0)
		{
			// Clamps to the range 0 to itemCount - visibleCount. With 20 items and 8 visible, 15
			// becomes 12. With fewer items than visible slots the upper bound is negative, so the
			// second check forces 0.
			int num = this.itemCount - this.visibleCount;
			if (A_0 > num)
			{
				A_0 = num;
			}
			if (A_0 < 0)
			{
				A_0 = 0;
			}
			// Only a change recomputes through k(), moves the scrollbar and repaints.
			if (A_0 != this.topIndex)
			{
				this.topIndex = A_0;
				this.k();
				base.VerticalScroll.e(this.topIndex);
				base.Invalidate();
			}
		}
		protected override void OnResize(EventArgs A_0)
		{
			this.k();
			base.OnResize(A_0);
		}
		private int GetHeaderHeight()
		{
			// Returns 0 once disposal has begun, before CreateGraphics or the grid is touched.
			if (base.IsDisposed || base.Disposing)
			{
				return 0;
			}
			GridEXFormatStyle gridEXFormatStyle = this.grid.o(this.table);
			Graphics graphics = base.CreateGraphics();
			// The height is the font height (through Janusu.a) times HeaderLines plus 2, raised to
			// at least the image height plus 2, plus 2 more. Example: 13-pixel font, 2 lines,
			// 16-pixel images gives 28, which beats 18, so the result is 30.
			int value = Janusu.a(gridEXFormatStyle.b(this.grid.Font).GetHeight(graphics)) * this.table.HeaderLines + 2;
			if (value < this.grid.ImageListSize.Height + 2)
			{
				value = this.grid.ImageListSize.Height + 2;
			}
			value += 2;
			graphics.Dispose();
			graphics = null;
			return value;
		}
		private Janusac GetPressedHeader()
		{
			return this.pressedHeader;
		}
		private void SetPressedHeader(Janusac A_0)
		{
			if (A_0 != this.pressedHeader)
			{
				// The agi flag is cleared on the previous item so that only one item is drawn
				// pressed.
				if (this.pressedHeader != null)
				{
					this.pressedHeader.agi = false;
				}
				this.pressedHeader = A_0;
				if (this.pressedHeader != null)
				{
					// The hot item is cleared when one is pressed, so the pressed item is not also
					// drawn hot at that moment.
					this.SetHotHeader(null);
					this.pressedHeader.agi = true;
				}
				base.Invalidate();
			}
		}
		private Janusac GetHotHeader()
		{
			return this.hotHeader;
		}
		private void SetHotHeader(Janusac A_0)
		{
			if (A_0 != this.hotHeader)
			{
				if (this.hotHeader != null)
				{
					this.hotHeader.agh = false;
				}
				this.hotHeader = A_0;
				if (this.hotHeader != null)
				{
					this.hotHeader.agh = true;
				}
				base.Invalidate();
			}
		}
		protected override void OnMouseDown(MouseEventArgs A_0)
		{
			base.OnMouseDown(A_0);
			if (this.layout != null && this.grid != null)
			{
				foreach (Janusac janusac in this.layout.afz)
				{
					Rectangle rectangle = janusac.k();
					if (rectangle.Contains(A_0.X, A_0.Y))
					{
						this.SetPressedHeader(janusac);
						// Update paints the pressed look at once, before control passes to the
						// designer or the grid.
						base.Update();
						if (this.designMode)
						{
							// The offsets are relative to the item's own rectangle, not to the
							// control.
							this.designer.a(janusac, A_0.X - rectangle.X, A_0.Y - rectangle.Y);
						}
						else
						{
							this.grid.a(janusac, A_0.X - rectangle.X, A_0.Y - rectangle.Y);
						}
						break;
					}
				}
			}
		}
		protected override void OnMouseMove(MouseEventArgs A_0)
		{
			base.OnMouseMove(A_0);
			Janusac janusac = null;
			if (this.layout != null && this.grid != null)
			{
				foreach (Janusac janusac2 in this.layout.afz)
				{
					Rectangle rectangle = janusac2.k();
					if (rectangle.Contains(A_0.X, A_0.Y))
					{
						janusac = janusac2;
						break;
					}
				}
			}
			// The hot item becomes null when the pointer is over no item, which clears the
			// highlight.
			this.SetHotHeader(janusac);
		}
		protected override void OnMouseUp(MouseEventArgs A_0)
		{
			base.OnMouseUp(A_0);
			this.SetPressedHeader(null);
		}
		protected override void OnMouseLeave(EventArgs A_0)
		{
			base.OnMouseLeave(A_0);
			this.SetHotHeader(null);
		}
		internal void ClearPressedHeader()
		{
			this.SetPressedHeader(null);
		}
	}
}
