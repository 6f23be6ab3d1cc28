// The window theme's drawing of UITab's strip: its tabs (TAB class) in each strip alignment, the border
// of the page area, and the strip's close, scroll (SPIN) and hot button (TOOLBAR) backgrounds.
using System;
using System.Drawing;
using Janus.Windows.UI.Tab;

namespace Janus.Windows.UI.Internal
{
    internal partial class ThemeRenderer : IDisposable
    {
        // TAB parts: the tab items (plain, at the left edge, at the right edge, at both), the same four for the
        // selected tab (TOPTABITEM…), and the pane.
        private const int TABP_TABITEM = 1;
        private const int TABP_TOPTABITEM = 5;
        private const int TABP_PANE = 9;
        private const int TMT_BORDERCOLOR = 3801;
        private const int TIS_SELECTED = 3;
        // WINDOW part of the small close button; SPIN parts of the arrows; TOOLBAR button part.
        private const int WP_SMALLCLOSEBUTTON = 19;
        private const int SPNP_UP = 1;
        private const int SPNP_DOWN = 2;
        private const int SPNP_UPHORZ = 3;
        private const int SPNP_DOWNHORZ = 4;
        private const int TP_BUTTON = 1;

        private IntPtr theme;
        private readonly bool office2003;
        private Pen borderPen;

        // kind "TabStrip" opens the TAB class; any other kind is the theme class itself. office2003 keeps the
        // Office 2003 look of the strip's background.
        internal ThemeRenderer(string kind, bool office2003)
        {
            this.office2003 = office2003;
            this.kind = kind;
            this.theme = BRARORA.OpenThemeData(IntPtr.Zero, kind == "TabStrip" ? "TAB" : kind);
        }

        // The colour the strip behind the tabs is filled with.
        internal Color TabStripBackColor
        {
            get { return office2003 ? Janusf.a(SystemColors.Control, SystemColors.Window, 0.5f) : SystemColors.Control; }
        }

        // The pen of the page area's border: the theme's pane border colour, else the dark control colour.
        internal Pen GetBorderPen()
        {
            if (borderPen == null)
            {
                Color color = SystemColors.ControlDark;
                if (theme != IntPtr.Zero)
                {
                    int value = 0;
                    if (BRARORA.GetThemeColor(theme, TABP_PANE, 1, TMT_BORDERCOLOR, ref value) == IntPtr.Zero)
                        color = ColorTranslator.FromWin32(value);
                }
                borderPen = new Pen(color);
            }
            return borderPen;
        }

        // One tab: part 1 for a tab inside the strip, 2 at its start, 3 at its end (touchesBoth: at both ends);
        // state 1 normal, 2 hot, 3 selected, 4 disabled. Tabs of a strip not at the top are drawn as top tabs and
        // turned into place.
        internal void DrawTab(Graphics g, Rectangle bounds, TabStripAlignment alignment, int part, int state, bool touchesBoth)
        {
            if (theme == IntPtr.Zero || bounds.Width <= 0 || bounds.Height <= 0)
                return;
            int themePart = touchesBoth ? 4 : part;
            themePart += (state == TIS_SELECTED ? TABP_TOPTABITEM : TABP_TABITEM) - 1;
            if (alignment == TabStripAlignment.Top)
            {
                DrawPart(g, theme, themePart, state, bounds);
                return;
            }
            bool vertical = alignment == TabStripAlignment.Left || alignment == TabStripAlignment.Right;
            Size size = vertical ? new Size(bounds.Height, bounds.Width) : bounds.Size;
            using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
            {
                using (Graphics bitmapGraphics = Graphics.FromImage(bitmap))
                    DrawPart(bitmapGraphics, theme, themePart, state, new Rectangle(Point.Empty, size));
                if (alignment == TabStripAlignment.Bottom)
                    bitmap.RotateFlip(RotateFlipType.RotateNoneFlipY);
                else if (alignment == TabStripAlignment.Right)
                    bitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                else
                    bitmap.RotateFlip(RotateFlipType.Rotate270FlipY);
                g.DrawImageUnscaled(bitmap, bounds.Location);
            }
        }

        // The background of a hot or pressed strip button.
        internal void DrawButtonBackground(Graphics g, Rectangle bounds, bool hot, bool pressed, bool enabled, bool isChecked, bool flat, bool isHorizontal)
        {
            DrawClassPart(g, "TOOLBAR", TP_BUTTON, ButtonState(hot, pressed, enabled), bounds);
        }

        internal static void DrawCloseButton(Graphics g, Rectangle bounds, bool hot, bool pressed, bool enabled)
        {
            DrawClassPart(g, "WINDOW", WP_SMALLCLOSEBUTTON, ButtonState(hot, pressed, enabled), bounds);
        }

        internal static void DrawScrollLeftButton(Graphics g, Rectangle bounds, bool hot, bool pressed, bool enabled)
        {
            DrawClassPart(g, "SPIN", SPNP_DOWNHORZ, ButtonState(hot, pressed, enabled), bounds);
        }

        internal static void DrawScrollRightButton(Graphics g, Rectangle bounds, bool hot, bool pressed, bool enabled)
        {
            DrawClassPart(g, "SPIN", SPNP_UPHORZ, ButtonState(hot, pressed, enabled), bounds);
        }

        internal static void DrawScrollUpButton(Graphics g, Rectangle bounds, bool hot, bool pressed, bool enabled)
        {
            DrawClassPart(g, "SPIN", SPNP_UP, ButtonState(hot, pressed, enabled), bounds);
        }

        internal static void DrawScrollDownButton(Graphics g, Rectangle bounds, bool hot, bool pressed, bool enabled)
        {
            DrawClassPart(g, "SPIN", SPNP_DOWN, ButtonState(hot, pressed, enabled), bounds);
        }

        // The states these classes share: 1 normal, 2 hot, 3 pressed, 4 disabled.
        private static int ButtonState(bool hot, bool pressed, bool enabled)
        {
            if (!enabled)
                return 4;
            if (pressed)
                return 3;
            return hot ? 2 : 1;
        }

        private static void DrawClassPart(Graphics g, string className, int part, int state, Rectangle bounds)
        {
            IntPtr classTheme = BRARORA.OpenThemeData(IntPtr.Zero, className);
            if (classTheme == IntPtr.Zero)
                return;
            DrawPart(g, classTheme, part, state, bounds);
            BRARORA.CloseThemeData(ref classTheme);
        }

        private static void DrawPart(Graphics g, IntPtr partTheme, int part, int state, Rectangle bounds)
        {
            bounds.Offset((int)g.Transform.OffsetX, (int)g.Transform.OffsetY);
            IntPtr hdc = g.GetHdc();
            try
            {
                BRARORA.Rect rect = BRARORA.Rect.FromRectangle(bounds);
                BRARORA.DrawThemeBackground(partTheme, hdc, part, state, rect, rect);
            }
            finally
            {
                g.ReleaseHdc(hdc);
            }
        }

        public void Dispose()
        {
            if (painter != null)
            {
                painter.ReleaseTheme();
                painter = null;
            }
            if (theme != IntPtr.Zero)
                BRARORA.CloseThemeData(ref theme);
            theme = IntPtr.Zero;
            if (borderPen != null)
            {
                borderPen.Dispose();
                borderPen = null;
            }
        }
    }
}
