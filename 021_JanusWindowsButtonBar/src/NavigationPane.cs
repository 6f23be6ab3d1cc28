// The scroll button panes of the ButtonBar (fields scrollUpPane and scrollDownPane): a child control that paints a button
// face with an arrow (the scroll image list it is handed is not drawn) and raises Click. IsVisible
// tells whether the items can be scrolled its way; the pane shows only then.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.ButtonBar
{
	internal class NavigationPane : Control
	{
		private ButtonBar owner;
		private int direction;
		private ButtonBarOrientation orientation;
		private GroupAppearance groupAppearance;
		private BorderStyle borderStyle;
		private BorderFlags flatBorders = BorderFlags.All;
		private ScrollLocation scrollLocation;
		private bool scrollable;
		private bool pressed;
		internal SkinShadows tp = new SkinShadows();

		/// <summary>
		/// direction is -1 for the pane that scrolls back (up or left) and 1 for the one that
		/// scrolls forward.
		/// </summary>
		internal NavigationPane(ButtonBar owner, int direction, ButtonBarOrientation orientation, GroupAppearance groupAppearance, BorderStyle borderStyle, Color flatBorderColor, ImageList images)
		{
			this.owner = owner;
			this.direction = direction;
			this.orientation = orientation;
			this.groupAppearance = groupAppearance;
			this.borderStyle = borderStyle;
			this.tp.SetForeColor(flatBorderColor);
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.Selectable, false);
		}

		internal bool IsVisible
		{
			get { return this.scrollable; }
			set
			{
				if (this.scrollable != value)
				{
					this.scrollable = value;
					this.Invalidate();
				}
				this.Visible = value;
			}
		}

		internal BorderFlags FlatBorders
		{
			get { return this.flatBorders; }
			set
			{
				this.flatBorders = value;
				this.Invalidate();
			}
		}

		internal ScrollLocation ScrollLocation
		{
			get { return this.scrollLocation; }
			set { this.scrollLocation = value; }
		}

		internal void SetBorderStyle(BorderStyle value)
		{
			this.borderStyle = value;
			this.Invalidate();
		}

		internal void SetGroupAppearance(GroupAppearance value)
		{
			this.groupAppearance = value;
			this.Invalidate();
		}

		internal void SetOrientation(ButtonBarOrientation value)
		{
			this.orientation = value;
			this.Invalidate();
		}

		internal void SetScrollButtonVisibility(bool value)
		{
			this.IsVisible = value;
		}

		internal bool IsScrollable()
		{
			return this.scrollable;
		}

		internal bool IsActive()
		{
			return this.scrollable;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			this.pressed = true;
			this.Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			this.pressed = false;
			this.Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle bounds = this.ClientRectangle;
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;
			Color backColor = this.owner != null ? this.owner.EffectiveBackColor : SystemColors.Control;
			using (Brush brush = new SolidBrush(backColor))
				e.Graphics.FillRectangle(brush, bounds);
			GroupAppearance appearance = this.borderStyle == BorderStyle.Flat ? GroupAppearance.Flat : this.groupAppearance;
			this.tp.DrawButton(e.Graphics, bounds, false, this.pressed, appearance, this.flatBorders, null);

			this.DrawArrow(e.Graphics, bounds, this.owner != null ? this.owner.EffectiveForeColor : SystemColors.ControlText);
		}

		private void DrawArrow(Graphics g, Rectangle bounds, Color color)
		{
			int size = Math.Max(2, Math.Min(bounds.Width, bounds.Height) / 4);
			Point center = new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
			Point[] points;
			if (this.orientation == ButtonBarOrientation.Vertical)
			{
				int tip = this.direction < 0 ? -size : size;
				points = new Point[] { new Point(center.X - size, center.Y - tip / 2), new Point(center.X + size, center.Y - tip / 2), new Point(center.X, center.Y + tip / 2) };
			}
			else
			{
				int tip = this.direction < 0 ? -size : size;
				points = new Point[] { new Point(center.X - tip / 2, center.Y - size), new Point(center.X - tip / 2, center.Y + size), new Point(center.X + tip / 2, center.Y) };
			}
			using (Brush brush = new SolidBrush(color))
				g.FillPolygon(brush, points);
		}
	}
}
