using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// Moves a bar that the user drags by its grip or by the caption of its floating window. While the pointer is
	/// over one of the manager's rebars, or within 10 pixels of the rebar's inner edge (of the form's edge when
	/// that side holds no rebar yet), the bar docks on that side: in the row under the pointer and along it at the
	/// pointer less the point where the bar was taken. Elsewhere the bar floats, its window that far from the
	/// pointer. A drag on an edge of the floating window resizes the window instead. Complete ends the drag.
	/// </summary>
	internal class CommandBarDragController
	{
		private const int EdgeWidth = 10;

		private UICommandManager commandManager;
		private UICommandBar bar;
		// The point of the bar the pointer holds; a menu torn off into the bar sets it, with the area of the menu's
		// drag handle (dragHandleBounds), inside which the bar stays put, and the menu itself (tornOffMenu).
		internal Point grip;
		internal Rectangle dragHandleBounds = Rectangle.Empty;
		internal Janus.Windows.UI.Internal.PopupMenuControl tornOffMenu;
		private ResizeMode mode = ResizeMode.Floating;
		private Point start;
		private Rectangle startBounds;

		internal CommandBarDragController(UICommandManager commandManager, UICommandBar bar, Point grip)
		{
			this.commandManager = commandManager;
			this.bar = bar;
			this.grip = grip;
			bar.Capture = true;
		}

		/// <summary>
		/// A drag on the floating window: mode Floating moves it (grip is the pointer in the window), the other
		/// modes move the named edge; start is the pointer on the screen when the button went down.
		/// </summary>
		internal CommandBarDragController(UICommandBar bar, ResizeMode mode, Point start, Point grip)
		{
			this.commandManager = bar.CommandManager;
			this.bar = bar;
			this.mode = mode;
			this.start = start;
			this.grip = grip;
			if (bar.Floater != null)
				this.startBounds = bar.Floater.Bounds;
		}

		/// <summary>
		/// Follows the pointer, in screen coordinates.
		/// </summary>
		internal void b(Point screen)
		{
			if (this.mode != ResizeMode.Floating)
			{
				this.Resize(screen);
				return;
			}
			if (this.dragHandleBounds.Contains(screen))
				return;
			this.dragHandleBounds = Rectangle.Empty;
			BarsDockStyle side = this.SideAt(screen);
			if (side == BarsDockStyle.Floating)
			{
				Point location = new Point(screen.X - this.grip.X, screen.Y - this.grip.Y);
				this.bar.FloatingLocation = location;
				if (this.bar.DockStyle != BarsDockStyle.Floating)
					this.bar.DockStyle = BarsDockStyle.Floating;
				else if (this.bar.Floater != null)
					this.bar.Floater.a(location);
				return;
			}

			if (this.bar.DockStyle != side)
				this.bar.DockStyle = side;
			UIRebar rebar = this.bar.ParentRebar;
			if (rebar == null || rebar.Parent == null)
				return;

			Point point = rebar.PointToClient(screen);
			bool insertBefore = false;
			int row = rebar.GetRowIndexAt(point.X, point.Y, ref insertBefore);
			if (row != this.bar.RowIndex)
				this.bar.RowIndex = row;
			if (rebar.jk)
				this.bar.Location = new Point(point.X - this.grip.X, this.bar.Location.Y);
			else
				this.bar.Location = new Point(this.bar.Location.X, point.Y - this.grip.Y);
		}

		// The customize dialog follows and ends the drag under these names.
		internal void MouseMove(Point screen)
		{
			this.b(screen);
		}

		internal void End()
		{
			this.Complete();
		}

		/// <summary>
		/// Ends the drag: the bar lets the pointer go and forgets the drag.
		/// </summary>
		internal void Complete()
		{
			this.bar.Capture = false;
			this.bar.ResetMouseState();
		}

		// The floating window ends its drag under this name.
		internal void a()
		{
			this.Complete();
		}

		// The edge that the drag holds follows the pointer; the window keeps a minimum of its border and caption.
		private void Resize(Point screen)
		{
			FloatingForm floater = this.bar.Floater;
			if (floater == null)
				return;
			int dx = screen.X - this.start.X;
			int dy = screen.Y - this.start.Y;
			Rectangle bounds = this.startBounds;
			switch (this.mode)
			{
				case ResizeMode.Left:
					bounds.X += dx;
					bounds.Width -= dx;
					break;
				case ResizeMode.Right:
					bounds.Width += dx;
					break;
				case ResizeMode.Top:
					bounds.Y += dy;
					bounds.Height -= dy;
					break;
				case ResizeMode.Bottom:
					bounds.Height += dy;
					break;
			}
			if (bounds.Width < EdgeWidth || bounds.Height < EdgeWidth)
				return;
			floater.Bounds = bounds;
		}

		// The side whose rebar (or, for a side with no rebar on the form yet, whose edge of the form) lies
		// under the point; Floating when none does.
		private BarsDockStyle SideAt(Point screen)
		{
			if (this.commandManager == null)
				return BarsDockStyle.Floating;
			if (this.Contains(this.commandManager.TopRebar, BarsDockStyle.Top, screen))
				return BarsDockStyle.Top;
			if (this.Contains(this.commandManager.BottomRebar, BarsDockStyle.Bottom, screen))
				return BarsDockStyle.Bottom;
			if (this.Contains(this.commandManager.LeftRebar, BarsDockStyle.Left, screen))
				return BarsDockStyle.Left;
			if (this.Contains(this.commandManager.RightRebar, BarsDockStyle.Right, screen))
				return BarsDockStyle.Right;
			return BarsDockStyle.Floating;
		}

		private bool Contains(UIRebar rebar, BarsDockStyle side, Point screen)
		{
			Rectangle bounds;
			if (rebar != null && rebar.Parent != null)
			{
				bounds = rebar.RectangleToScreen(rebar.ClientRectangle);
			}
			else
			{
				Control container = this.commandManager.ContainerControl;
				if (container == null)
					return false;
				Rectangle client = container.RectangleToScreen(container.ClientRectangle);
				switch (side)
				{
					case BarsDockStyle.Top:
						bounds = new Rectangle(client.X, client.Y, client.Width, 0);
						break;
					case BarsDockStyle.Bottom:
						bounds = new Rectangle(client.X, client.Bottom, client.Width, 0);
						break;
					case BarsDockStyle.Left:
						bounds = new Rectangle(client.X, client.Y, 0, client.Height);
						break;
					default:
						bounds = new Rectangle(client.Right, client.Y, 0, client.Height);
						break;
				}
			}
			switch (side)
			{
				case BarsDockStyle.Top:
					bounds.Height += EdgeWidth;
					break;
				case BarsDockStyle.Bottom:
					bounds.Y -= EdgeWidth;
					bounds.Height += EdgeWidth;
					break;
				case BarsDockStyle.Left:
					bounds.Width += EdgeWidth;
					break;
				default:
					bounds.X -= EdgeWidth;
					bounds.Width += EdgeWidth;
					break;
			}
			return bounds.Contains(screen);
		}
	}
}
