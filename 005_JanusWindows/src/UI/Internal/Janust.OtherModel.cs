using System;
using System.Drawing;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Internal
{
    internal partial class Janust
    {
        public void DrawMenuButton(Graphics g, Rectangle rectangle, Janusl item)
        {
			rectangle.Inflate(2, 2);
			Pen pen = null;
			
			if (item.n())
			{
				Brush brush = GetMenuBrush(item.n(), true, item.m());

				if (brush != null)
				{
					g.FillRectangle(brush, rectangle);

					brush.Dispose();
					brush = null;
				}

				pen = new Pen(menuHighlightBorderColor);
			}
			else
			{
				pen = new Pen(Janusf.a(SystemColors.ControlDark, SystemColors.Window, 0.9f));
			}

			Janusf.a(g, pen, rectangle);

			pen.Dispose();
			pen = null;
        }

        public void DrawOverflowButton(Graphics g, Januso mi)
        {
            Rectangle rectangle = mi.agp;
            rectangle.Inflate(-1, -1);

            Brush brush = GetMenuBrush(true, mi.l(), mi.m());
			
            if (brush == null)
				brush = new SolidBrush(overflowButtonColor);

			if (brush != null)
			{

				g.FillRectangle(brush, rectangle);

				brush.Dispose();
				brush = null;
			}
			
			if (mi.l() || mi.m())
			{
				rectangle = Janusf.a(g, BorderPen, rectangle); 
			}

			int left = rectangle.Left + ((rectangle.Width - rectangle.Width / 2)/2);
			Brush brushForeColor = new SolidBrush(overflowGlyphColor);
			Brush brushBackColor = SystemBrushes.Window;

			for (int i = rectangle.Width/2; i >= 4; i -= 4)
			{
				Rectangle dotRectangle = new Rectangle(left, rectangle.Top + 2, 2, 2);
				g.FillRectangle(brushForeColor, dotRectangle);
				dotRectangle.Offset(1, 1);
				g.FillRectangle(brushBackColor, dotRectangle);
				
				left = left + 4;
			}

			brushForeColor.Dispose();
			brushForeColor = null;
        }

        public void DrawTaskPaneCaptionsBackground(Graphics g, Rectangle rectangle, bool selected, bool highlighted, bool drawBackground, System.Collections.ArrayList ControlCaptions)
        {
            if (drawBackground)
            {
				Rectangle r = rectangle;
				foreach (Janusj jni in ControlCaptions)
				{
					r.Height = jni.d;
					DrawTaskPaneCaptionBackground(g, r, selected, highlighted);
					r.Y += jni.d;
				}
            }
            else
            {
				DrawTaskPaneCaptionBackground(g, rectangle, selected, highlighted);
            }
        }

        public static void DrawCaption(Graphics g, Rectangle borderRectangle, Rectangle outerRect, Januso Item)
        {
            IntPtr hTabTheme = BRARORA.OpenThemeData(IntPtr.Zero, "Window");
			
            if (hTabTheme == IntPtr.Zero)
                return;

            IntPtr hdc = g.GetHdc();

            BRARORA.Rect boundRect = BRARORA.Rect.FromRectangle(outerRect);
			
            BRARORA.DrawThemeBackground(hTabTheme, hdc, 2, 1, boundRect, boundRect);

			Rectangle r = borderRectangle;		// Left
			r.Y += outerRect.Height;
			r.Height -= outerRect.Height;
			r.Width = 3;
            
           boundRect = BRARORA.Rect.FromRectangle(r);
			
            BRARORA.DrawThemeBackground(hTabTheme, hdc, 10, 1, boundRect, boundRect);
			
			r = borderRectangle;			// Right
			r.Y += outerRect.Height;
			r.Height -= outerRect.Height;
			r.X = borderRectangle.Right - 3;
			r.Width = 3;

            boundRect = BRARORA.Rect.FromRectangle(r);
			
            BRARORA.DrawThemeBackground(hTabTheme, hdc, 11, 1, boundRect, boundRect);

			r = borderRectangle;			// Bottom
			r.Y = borderRectangle.Bottom - 3;
			r.Height = 3;

            boundRect = BRARORA.Rect.FromRectangle(r);
			
            BRARORA.DrawThemeBackground(hTabTheme, hdc, 12, 1, boundRect, boundRect);

			if (Item != null)
			{
				Rectangle imgRect = Item.agp;

				int state = Janusf.b(true, Item.m(), Item.l());

				imgRect.Inflate(-2, -2);

                boundRect = BRARORA.Rect.FromRectangle(imgRect);

				BRARORA.DrawThemeBackground(hTabTheme, hdc, 19, state, boundRect, boundRect);
			}
			
            g.ReleaseHdc(hdc);
			
			hTabTheme = BRARORA.CloseThemeData(ref hTabTheme);
		}
    }
}
