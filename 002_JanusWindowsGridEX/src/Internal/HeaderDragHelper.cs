/*
 * Holds the state of a header drag: the cursor offset into the dragged image, the target drop
 * index, whether a drop is allowed, and the bitmaps used while dragging. UpdateLocation moves the
 * image so that the cursor keeps the same offset inside it as when the drag began. SetCanDrop
 * switches the cursor between an arrow and the no-drop sign. When dropping becomes disallowed, it
 * also hides the indicator and resets dropIndex to -1. Release disposes whichever bitmaps exist.
 */
using System;
using Janus.Windows.GridEX;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
namespace Janus.Windows.GridEX.Internal
{
	internal class HeaderDragHelper
	{
		internal Janusao layout;
		internal Janusac header;
		private Rectangle bounds;
		private Bitmap dragImage;
		private Bitmap backgroundImage;
		private Point location;
		private Bitmap screenImage;
		internal Point dragOffset;
		private bool canDrop;
		internal int dropIndex;
		internal virtual void UpdateLocation()
		{
			int x = Cursor.Position.X;
			int y = Cursor.Position.Y;
			// Example: a cursor at (200,150) with dragOffset (30,10) places the image at
			// (170,140).
			Point point = new Point(x - this.dragOffset.X, y - this.dragOffset.Y);
			this.location = point;
		}
		public virtual Graphics GetDragGraphics()
		{
			return Graphics.FromImage(this.dragImage);
		}
		public virtual void Refresh()
		{
		}
		public virtual void HideIndicator()
		{
		}
		/// <summary>
		/// Draws two red arrows 10 pixels wide at the left edge, sized to A_1. The top arrow points
		/// down with its tip at y=8. The bottom arrow mirrors it from A_1.Height, pointing up with
		/// its tip at Height-9.
		/// </summary>
		private void DrawDropArrows(Graphics A_0, Rectangle A_1)
		{
			Pen pen = new Pen(Color.Red);
			for (int i = 0; i < 4; i++)
			{
				A_0.DrawLine(pen, 3, i, 6, i);
			}
			A_0.DrawLine(pen, 0, 4, 9, 4);
			A_0.DrawLine(pen, 1, 5, 8, 5);
			A_0.DrawLine(pen, 2, 6, 7, 6);
			A_0.DrawLine(pen, 3, 7, 6, 7);
			A_0.DrawLine(pen, 4, 8, 5, 8);
			for (int i = 1; i < 5; i++)
			{
				A_0.DrawLine(pen, 3, A_1.Height - i, 6, A_1.Height - i);
			}
			A_0.DrawLine(pen, 0, A_1.Height - 5, 9, A_1.Height - 5);
			A_0.DrawLine(pen, 1, A_1.Height - 6, 8, A_1.Height - 6);
			A_0.DrawLine(pen, 2, A_1.Height - 7, 7, A_1.Height - 7);
			A_0.DrawLine(pen, 3, A_1.Height - 8, 6, A_1.Height - 8);
			A_0.DrawLine(pen, 4, A_1.Height - 9, 5, A_1.Height - 9);
			pen.Dispose();
			pen = null;
		}
		public virtual void ShowIndicator(Rectangle A_0)
		{
		}
		private Bitmap CaptureWindow(IntPtr hwnd, int x, int y, int W, int H)
		{
			return null;
		}
		public virtual void Release()
		{
			// Each bitmap is disposed and then set to null, so calling Release again does no harm.
			if (this.dragImage != null)
			{
				this.dragImage.Dispose();
				this.dragImage = null;
			}
			if (this.backgroundImage != null)
			{
				this.backgroundImage.Dispose();
				this.backgroundImage = null;
			}
			if (this.screenImage != null)
			{
				this.screenImage.Dispose();
				this.screenImage = null;
			}
		}
		public bool GetCanDrop()
		{
			return this.canDrop;
		}
		public void SetCanDrop(bool value)
		{
			// Only a real change of value acts, so repeated calls with the same value leave the
			// cursor and dropIndex as they are.
			if (value != this.canDrop)
			{
				this.canDrop = value;
				if (this.canDrop)
				{
					Cursor.Current = Cursors.Arrow;
					return;
				}
				this.HideIndicator();
				this.dropIndex = -1;
				Cursor.Current = Cursors.No;
			}
		}
	}
}
