using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// Moves a bar that the user drags by its grip. While the pointer is over one of the manager's rebars, or
	/// within 10 pixels of the rebar's inner edge (of the form's edge when that side holds no rebar yet), the bar
	/// docks on that side: in the row under the pointer and along it at the pointer less the point where the
	/// grip was taken. Elsewhere the bar floats, its window that far from the pointer. Complete ends the drag.
	/// </summary>
	internal class JNSCA
	{
		private const int EdgeWidth = 10;

		private UICommandManager commandManager;
		private UICommandBar bar;
		private Point grip;

		internal JNSCA(UICommandManager commandManager, UICommandBar bar, Point grip)
		{
			this.commandManager = commandManager;
			this.bar = bar;
			this.grip = grip;
			bar.Capture = true;
		}

		/// <summary>
		/// Follows the pointer, in screen coordinates.
		/// </summary>
		internal void b(Point screen)
		{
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

		/// <summary>
		/// Ends the drag: the bar lets the pointer go and forgets the drag.
		/// </summary>
		internal void Complete()
		{
			this.bar.Capture = false;
			this.bar.ResetMouseState();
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
