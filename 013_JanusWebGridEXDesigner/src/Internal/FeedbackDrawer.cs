/*
 * Drag feedback for a layout item being dragged in the designer's grid preview. Callers paint the
 * item's image through GetGraphics, and Move shows it at the cursor position minus cursorOffset,
 * in a small borderless window that follows the cursor. TranslucentFeedbackDrawer derives from it to draw straight onto
 * the desktop when unmanaged code may run.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Web.GridEX.Designer.Internal
{
	internal class FeedbackDrawer
	{
		/// <summary>
		/// Offset of the cursor inside the image.
		/// </summary>
		internal Point cursorOffset;
		/// <summary>
		/// The dragged layout item.
		/// </summary>
		internal LayoutItem draggedItem;
		/// <summary>
		/// The layout row under the cursor.
		/// </summary>
		internal LayoutRow rowUnderCursor;
		/// <summary>
		/// Position the item would take in its column set if dropped; -1 when none.
		/// </summary>
		internal int dropPosition = -1;
		private bool canDrop;
		private Bitmap image;
		private Form window;

		protected FeedbackDrawer()
		{
		}

		internal FeedbackDrawer(Graphics g, LayoutItem item, int width, int height)
		{
			this.draggedItem = item;
			this.image = new Bitmap(width, height, g);
		}

		/// <summary>
		/// Whether the item may be dropped where the cursor is.
		/// </summary>
		internal bool CanDrop()
		{
			return this.canDrop;
		}

		internal void SetCanDrop(bool value)
		{
			this.canDrop = value;
		}

		public virtual Graphics GetGraphics()
		{
			return Graphics.FromImage(this.image);
		}

		internal virtual void Move()
		{
			if (this.window == null)
			{
				this.window = new Form();
				this.window.FormBorderStyle = FormBorderStyle.None;
				this.window.ShowInTaskbar = false;
				this.window.StartPosition = FormStartPosition.Manual;
				this.window.TopMost = true;
				this.window.Opacity = 0.75;
				this.window.BackgroundImage = this.image;
				this.window.Size = this.image.Size;
			}
			Point cursor = Cursor.Position;
			this.window.Location = new Point(cursor.X - this.cursorOffset.X, cursor.Y - this.cursorOffset.Y);
			if (!this.window.Visible)
			{
				this.window.Show();
			}
			this.window.Invalidate();
		}

		public virtual void EraseHeader()
		{
			if (this.window != null)
			{
				this.window.Hide();
			}
		}

		/// <summary>
		/// The plain feedback shows no insertion arrows.
		/// </summary>
		public virtual void DrawArrows(Rectangle rect)
		{
		}

		public virtual void EraseArrows()
		{
		}

		public virtual void Dispose()
		{
			if (this.window != null)
			{
				this.window.Dispose();
				this.window = null;
			}
			if (this.image != null)
			{
				this.image.Dispose();
				this.image = null;
			}
		}
	}
}
