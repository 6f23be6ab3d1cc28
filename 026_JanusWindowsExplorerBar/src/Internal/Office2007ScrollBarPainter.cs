// The Office 2007 scroll bar painter ExplorerBarScrollBar.DrawOffice2007 calls:
// arrow buttons, thumbs and page areas drawn with the framework's ControlPaint.
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.ExplorerBar.Internal
{
	internal class Office2007ScrollBarPainter
	{
		private static ButtonState State(bool hot, bool pressed, bool disabled)
		{
			if (disabled)
				return ButtonState.Inactive;
			if (pressed)
				return ButtonState.Pushed;
			return hot ? ButtonState.Normal : ButtonState.Flat;
		}

		private static void Arrow(Graphics g, Rectangle bounds, ScrollButton button, bool hot, bool pressed, bool disabled)
		{
			ControlPaint.DrawScrollButton(g, bounds, button, State(hot, pressed, disabled));
		}

		private static void Area(Graphics g, Rectangle bounds, bool pressed)
		{
			g.FillRectangle(pressed ? SystemBrushes.ControlDark : SystemBrushes.ControlLight, bounds);
		}

		// Up arrow.
		internal void a(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			Arrow(g, bounds, ScrollButton.Up, hot, pressed, disabled);
		}

		// Down arrow.
		internal void b(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			Arrow(g, bounds, ScrollButton.Down, hot, pressed, disabled);
		}

		// Vertical thumb.
		internal void a(Graphics g, Rectangle bounds, bool hot, bool pressed)
		{
			ControlPaint.DrawButton(g, bounds, State(hot, pressed, false));
		}

		// Horizontal thumb.
		internal void b(Graphics g, Rectangle bounds, bool hot, bool pressed)
		{
			ControlPaint.DrawButton(g, bounds, State(hot, pressed, false));
		}

		// Page-down area below the thumb.
		internal void c(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			Area(g, bounds, pressed);
		}

		// Page-up area above the thumb.
		internal void d(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			Area(g, bounds, pressed);
		}

		// Left arrow.
		internal void e(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			Arrow(g, bounds, ScrollButton.Left, hot, pressed, disabled);
		}

		// Right arrow.
		internal void f(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			Arrow(g, bounds, ScrollButton.Right, hot, pressed, disabled);
		}

		// Page-left area.
		internal void g(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			Area(g, bounds, pressed);
		}

		// Page-right area.
		internal void h(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			Area(g, bounds, pressed);
		}
	}
}
