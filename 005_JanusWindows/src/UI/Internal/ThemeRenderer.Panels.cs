// The window theme's drawing of a group box's backgrounds (kinds "ButtonMenu" and "Rebar"): the explorer-bar
// gradients, the rebar background, the panel and tab page colours and the text brush. The bar background and
// the text brush are the theme painter's (JNSCX) for the same kind.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Janus.Windows.UI.Internal
{
    internal partial class ThemeRenderer
    {
        // EXPLORERBAR: the pane's gradient colours and the normal group's background part; TAB: the page body.
        private const int TMT_FILLCOLOR = 3802;
        private const int TMT_GRADIENTCOLOR1 = 3810;
        private const int TMT_GRADIENTCOLOR2 = 3811;
        private const int EBP_NORMALGROUPBACKGROUND = 5;
        private const int TABP_BODY = 10;

        private readonly string kind;
        private JNSCX painter;

        private JNSCX Painter
        {
            get
            {
                if (painter == null)
                    painter = new JNSCX(kind, office2003);
                return painter;
            }
        }

        // Whether the bars of this theme are drawn with the 3D (not Office 2003) look.
        internal bool use3DEffects
        {
            get { return !office2003; }
        }

        // The colour of a panel's background: the theme's fill colour, else Control a little towards Window.
        internal Color PanelColor
        {
            get
            {
                int value = 0;
                if (theme != IntPtr.Zero && BRARORA.GetThemeColor(theme, 0, 0, TMT_FILLCOLOR, ref value) == IntPtr.Zero)
                    return ColorTranslator.FromWin32(value);
                return DrawingHelper.BlendColors(SystemColors.Control, SystemColors.Window, 0.21f);
            }
        }

        internal void CloseItem()
        {
            Dispose();
        }

        internal void DrawCommandBarBackground(Graphics g, Rectangle rect, Rectangle gradientRect, bool hasSideStrip, DockStyle dock)
        {
            Painter.DrawDockAreaBackground(g, rect, gradientRect, hasSideStrip, dock);
        }

        internal Brush GetBrush(bool enabled)
        {
            return Painter.GetMenuTextBrush(enabled);
        }

        // The frame's colour: the theme's border colour, the dark control colour for the Office 2003 look,
        // grey text when disabled.
        internal Brush GetBrush(bool enabled, bool office2003)
        {
            if (!enabled)
                return new SolidBrush(SystemColors.GrayText);
            return new SolidBrush(office2003 ? SystemColors.ControlDark : GetBorderPen().Color);
        }

        // The colour of a selected tab: the theme's selected top tab fill, else Control.
        internal static Color GetSelectedColor()
        {
            Color color = SystemColors.Control;
            IntPtr tabTheme = BRARORA.OpenThemeData(IntPtr.Zero, "TAB");
            if (tabTheme != IntPtr.Zero)
            {
                int value = 0;
                if (BRARORA.GetThemeColor(tabTheme, TABP_TOPTABITEM, TIS_SELECTED, TMT_FILLCOLOR, ref value) == IntPtr.Zero)
                    color = ColorTranslator.FromWin32(value);
                BRARORA.CloseThemeData(ref tabTheme);
            }
            return color;
        }

        // The explorer bar's pane: a vertical gradient between the theme's two pane colours; the Office 2003
        // look starts from Control a half towards Window.
        internal static void DrawOutlookGradientRectangle(Graphics g, Rectangle rect, bool office2003)
        {
            Color top = office2003 ? DrawingHelper.BlendColors(SystemColors.Control, SystemColors.Window, 0.5f) : SystemColors.Window;
            Color bottom = SystemColors.Control;
            IntPtr barTheme = BRARORA.OpenThemeData(IntPtr.Zero, "EXPLORERBAR");
            if (barTheme != IntPtr.Zero)
            {
                int first = 0, second = 0;
                if (BRARORA.GetThemeColor(barTheme, 0, 0, TMT_GRADIENTCOLOR1, ref first) == IntPtr.Zero
                    && BRARORA.GetThemeColor(barTheme, 0, 0, TMT_GRADIENTCOLOR2, ref second) == IntPtr.Zero)
                {
                    top = ColorTranslator.FromWin32(first);
                    bottom = ColorTranslator.FromWin32(second);
                }
                BRARORA.CloseThemeData(ref barTheme);
            }
            FillGradient(g, rect, top, bottom);
        }

        // The explorer bar's group: the theme's normal group background, else the Office 2003 or Window fill.
        internal static void DrawOutlookGradientRectangle2(Graphics g, Rectangle rect, bool office2003)
        {
            IntPtr barTheme = BRARORA.OpenThemeData(IntPtr.Zero, "EXPLORERBAR");
            if (barTheme != IntPtr.Zero)
            {
                DrawPart(g, barTheme, EBP_NORMALGROUPBACKGROUND, 1, rect);
                BRARORA.CloseThemeData(ref barTheme);
                return;
            }
            if (office2003)
                FillGradient(g, rect, DrawingHelper.BlendColors(SystemColors.Control, SystemColors.Window, 0.15f),
                    DrawingHelper.BlendColors(SystemColors.Control, SystemColors.Window, 0.2f));
            else
                g.FillRectangle(SystemBrushes.Window, rect);
        }

        // A tab page's body, its top corners rounded by curve pixels.
        internal static void DrawOutlookGradientRectangle4(Graphics g, Rectangle rect, int curve)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
                return;
            Region clip = g.Clip;
            using (GraphicsPath path = new GraphicsPath())
            {
                int diameter = Math.Min(curve * 2, Math.Min(rect.Width, rect.Height));
                if (diameter > 0)
                {
                    path.AddArc(rect.X, rect.Y, diameter, diameter, 180, 90);
                    path.AddArc(rect.Right - diameter, rect.Y, diameter, diameter, 270, 90);
                }
                else
                    path.AddLine(rect.X, rect.Y, rect.Right, rect.Y);
                path.AddLine(rect.Right, rect.Bottom, rect.X, rect.Bottom);
                path.CloseFigure();
                g.SetClip(path, CombineMode.Intersect);
                IntPtr tabTheme = BRARORA.OpenThemeData(IntPtr.Zero, "TAB");
                if (tabTheme != IntPtr.Zero)
                {
                    DrawPart(g, tabTheme, TABP_BODY, 1, rect);
                    BRARORA.CloseThemeData(ref tabTheme);
                }
                else
                    g.FillRectangle(SystemBrushes.Control, rect);
                g.Clip = clip;
            }
        }

        private static void FillGradient(Graphics g, Rectangle rect, Color top, Color bottom)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
                return;
            using (LinearGradientBrush brush = new LinearGradientBrush(rect, top, bottom, LinearGradientMode.Vertical))
                g.FillRectangle(brush, rect);
        }
    }
}
