// The system colours, pens and brushes an edit control and its scroll bars draw with;
// pens and brushes are made on first use and dropped by cow() when the owner's
// style changes.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
	internal class UIControlAppearance
	{
		internal IControlAppearanceOwner nm;
		private ButtonAppearance buttonAppearance = ButtonAppearance.Regular;
		private Pen controlLightLightPen;
		private Pen controlDarkPen;
		private Pen controlLightPen;
		private Pen controlDarkDarkPen;
		private Pen controlTextPen;
		private Brush controlBrush;
		private Brush scrollBarBrush;

		internal UIControlAppearance(IControlAppearanceOwner owner)
		{
			nm = owner;
		}

		internal Color ControlColor { get { return SystemColors.Control; } }
		internal Color WindowColor { get { return SystemColors.Window; } }
		internal Color WindowTextColor { get { return SystemColors.WindowText; } }

		internal ButtonAppearance ButtonAppearance
		{
			get { return buttonAppearance; }
			set
			{
				if (buttonAppearance != value)
				{
					buttonAppearance = value;
					cow();
				}
			}
		}

		internal Pen ControlLightLightPen
		{
			get { return controlLightLightPen ?? (controlLightLightPen = new Pen(SystemColors.ControlLightLight)); }
		}

		internal Pen ControlDarkPen
		{
			get { return controlDarkPen ?? (controlDarkPen = new Pen(SystemColors.ControlDark)); }
		}

		internal Pen ControlLightPen
		{
			get { return controlLightPen ?? (controlLightPen = new Pen(SystemColors.ControlLight)); }
		}

		internal Pen ControlDarkDarkPen
		{
			get { return controlDarkDarkPen ?? (controlDarkDarkPen = new Pen(SystemColors.ControlDarkDark)); }
		}

		internal Pen ControlTextPen
		{
			get { return controlTextPen ?? (controlTextPen = new Pen(SystemColors.ControlText)); }
		}

		internal Brush ControlBrush
		{
			get { return controlBrush ?? (controlBrush = new SolidBrush(SystemColors.Control)); }
		}

		// The track of a scroll bar: a blend of the control and window colours, as the system draws it.
		internal Brush ScrollBarBrush
		{
			get
			{
				if (scrollBarBrush == null)
				{
					Color track = Color.FromArgb((SystemColors.Control.R + SystemColors.Window.R) / 2,
						(SystemColors.Control.G + SystemColors.Window.G) / 2, (SystemColors.Control.B + SystemColors.Window.B) / 2);
					scrollBarBrush = new SolidBrush(track);
				}
				return scrollBarBrush;
			}
		}

		// The raised (light) and sunken (dark) border pens under the names the drawing helper calls.
		internal Pen c() { return ControlLightLightPen; }
		internal Pen d() { return ControlDarkPen; }
		// The inner pair of a Raised or Sunken border.
		internal Pen b() { return ControlLightPen; }
		internal Pen e() { return ControlDarkDarkPen; }

		// Hot tracking changes the look only with a shadow or a flat/pop-up button appearance.
		internal bool RequireScrollBarComputation(bool shadowed)
		{
			return shadowed || buttonAppearance == ButtonAppearance.Flat || buttonAppearance == ButtonAppearance.PopUp
				|| buttonAppearance == ButtonAppearance.FlatBorderless;
		}

		internal void DrawScrollArrowButton(Graphics g, Rectangle bounds, bool hot, bool down)
		{
			g.FillRectangle(ControlBrush, bounds);
			switch (buttonAppearance)
			{
				case ButtonAppearance.Flat:
				case ButtonAppearance.FlatBorderless:
					if (buttonAppearance == ButtonAppearance.Flat || hot)
						ControlPaint.DrawBorder(g, bounds, SystemColors.ControlDark, ButtonBorderStyle.Solid);
					break;
				case ButtonAppearance.PopUp:
					if (hot || down)
						ControlPaint.DrawBorder3D(g, bounds, down ? Border3DStyle.SunkenOuter : Border3DStyle.RaisedInner);
					break;
				case ButtonAppearance.Light3D:
					ControlPaint.DrawBorder3D(g, bounds, down ? Border3DStyle.SunkenOuter : Border3DStyle.RaisedInner);
					break;
				default:
					ControlPaint.DrawBorder3D(g, bounds, down ? Border3DStyle.Sunken : Border3DStyle.Raised);
					break;
			}
		}

		// direction: -1 draws the arrow up (or left), 1 down (or right).
		internal void DrawVerticalScrollArrow(Graphics g, Rectangle bounds, int direction, bool pressed, bool hot, bool enabled)
		{
			DrawArrow(g, bounds, direction < 0 ? ArrowDirection.Up : ArrowDirection.Down, pressed, enabled);
		}

		internal void DrawHorizontalScrollArrow(Graphics g, Rectangle bounds, int direction, bool pressed, bool hot, bool enabled)
		{
			DrawArrow(g, bounds, direction < 0 ? ArrowDirection.Left : ArrowDirection.Right, pressed, enabled);
		}

		private void DrawArrow(Graphics g, Rectangle bounds, ArrowDirection direction, bool pressed, bool enabled)
		{
			if (pressed && buttonAppearance != ButtonAppearance.Flat && buttonAppearance != ButtonAppearance.FlatBorderless)
				bounds.Offset(1, 1);
			int size = Math.Max(2, Math.Min(bounds.Width, bounds.Height) / 4);
			int cx = bounds.Left + bounds.Width / 2;
			int cy = bounds.Top + bounds.Height / 2;
			Point[] points;
			switch (direction)
			{
				case ArrowDirection.Up:
					points = new Point[] { new Point(cx - size, cy + size / 2), new Point(cx + size, cy + size / 2), new Point(cx, cy - size / 2 - 1) };
					break;
				case ArrowDirection.Down:
					points = new Point[] { new Point(cx - size, cy - size / 2), new Point(cx + size, cy - size / 2), new Point(cx, cy + size / 2 + 1) };
					break;
				case ArrowDirection.Left:
					points = new Point[] { new Point(cx + size / 2, cy - size), new Point(cx + size / 2, cy + size), new Point(cx - size / 2 - 1, cy) };
					break;
				default:
					points = new Point[] { new Point(cx - size / 2, cy - size), new Point(cx - size / 2, cy + size), new Point(cx + size / 2 + 1, cy) };
					break;
			}
			using (SolidBrush brush = new SolidBrush(enabled ? SystemColors.ControlText : SystemColors.GrayText))
				g.FillPolygon(brush, points);
		}

		// Drops the cached pens and brushes, so they are made again in the current colours.
		internal void cow()
		{
			if (controlLightLightPen != null) { controlLightLightPen.Dispose(); controlLightLightPen = null; }
			if (controlDarkPen != null) { controlDarkPen.Dispose(); controlDarkPen = null; }
			if (controlLightPen != null) { controlLightPen.Dispose(); controlLightPen = null; }
			if (controlDarkDarkPen != null) { controlDarkDarkPen.Dispose(); controlDarkDarkPen = null; }
			if (controlTextPen != null) { controlTextPen.Dispose(); controlTextPen = null; }
			if (controlBrush != null) { controlBrush.Dispose(); controlBrush = null; }
			if (scrollBarBrush != null) { scrollBarBrush.Dispose(); scrollBarBrush = null; }
			if (nm != null)
				nm.OnControlStyleChanged();
		}
	}
}
