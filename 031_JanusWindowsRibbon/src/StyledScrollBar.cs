/*
 * The scroll bar of the ribbon's scrollable panels and drop-down lists: the painted RibbonScrollBar
 * under the short names its callers use. The visual style and the scroll bar style choose the
 * renderer that paints it: Office 2007's by the colour scheme, Office 2010's dark or light.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.Ribbon
{
    internal class StyledScrollBar : RibbonScrollBar
    {
        private VisualStyle visualStyle;
        private OfficeScrollBarStyle scrollBarStyle;

        internal StyledScrollBar(ScrollBarType type) : base(type)
        {
        }

        internal void a(ScrollEventHandler handler)
        {
            this.Scroll += handler;
        }

        internal void b(ScrollEventHandler handler)
        {
            this.Scroll -= handler;
        }

        internal void a(EventHandler handler)
        {
            this.ValueChanged += handler;
        }

        internal void a(Janus.Windows.Ribbon.OfficeColorScheme scheme)
        {
            this.ColorScheme = RibbonUtilities.ConvertToOffice2007OfficeColorScheme(scheme);
        }

        internal void a(Color customColor)
        {
            this.BaseColor = customColor;
        }

        internal void a(VisualStyle style)
        {
            if (this.visualStyle != style)
            {
                this.visualStyle = style;
                this.Invalidate();
            }
        }

        internal void a(OfficeScrollBarStyle style)
        {
            if (this.scrollBarStyle != style)
            {
                this.scrollBarStyle = style;
                this.Invalidate();
            }
        }

        internal void a(int largeChange)
        {
            this.LargeChange = largeChange;
        }

        internal void b(int minimum)
        {
            this.Minimum = minimum;
        }

        internal void c(int maximum)
        {
            this.Maximum = maximum;
        }

        internal void d(int value)
        {
            this.Value = value;
        }

        internal void e(int smallChange)
        {
            this.SmallChange = smallChange;
        }

        // The mouse presses, moves and releases that the backstage view passes on to its scroll bars.
        internal void c(MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }

        internal void b(MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }

        internal void a(MouseEventArgs e)
        {
            this.OnMouseUp(e);
        }

        internal int k()
        {
            return this.Value;
        }

        internal int l()
        {
            return this.SmallChange;
        }

        // Draws a bar's background and buttons with the renderer of its visual style.
        internal class Renderer
        {
            private Office2007ScrollBarRenderer office2007;
            private Office2010ScrollBarRenderer office2010;

            internal Renderer(RibbonScrollBar bar)
            {
                Common.OfficeColorScheme scheme = RibbonUtilities.ConvertOfficeColorScheme(RibbonUtilities.ConvertOfficeColorScheme(bar.ColorScheme));
                StyledScrollBar styled = bar as StyledScrollBar;
                if (styled != null && styled.visualStyle == VisualStyle.Office2010)
                {
                    this.office2010 = Office2010ScrollBarRenderer.CreateRenderer(scheme, bar.BaseColor, styled.scrollBarStyle == OfficeScrollBarStyle.Dark);
                }
                else
                {
                    this.office2007 = Office2007SchemeInformation.GetScrollbarRenderer(scheme, bar.BaseColor);
                }
            }

            internal void DrawScrollBackground(Graphics g, Rectangle bounds, bool vertical)
            {
                if (this.office2010 != null)
                {
                    this.office2010.DrawScrollBackground(g, bounds, vertical);
                }
                else
                {
                    this.office2007.DrawScrollBackground(g, bounds, vertical);
                }
            }

            internal void DrawScrollButton(Graphics g, Rectangle bounds, bool normal, bool hot, bool pressed, bool enabled, int scrollPart)
            {
                if (this.office2010 != null)
                {
                    this.office2010.DrawScrollButton(g, bounds, normal, hot, pressed, enabled, scrollPart);
                }
                else
                {
                    this.office2007.DrawScrollButton(g, bounds, normal, hot, pressed, enabled, scrollPart);
                }
            }
        }
    }
}
