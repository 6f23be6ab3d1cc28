#if FRAMEWORK3 && THEME
// The theme painter's members under the names the slider, the command's combo box and its popup settings call; each hands on to
// the member of the same signature and job.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Internal
{
    internal partial class JNSCX
    {
        // The slider's Office 2003 background: the selection gradient with its outline.
        public void Paint(Graphics g, Rectangle rect, bool isChecked, bool isMousePressed, bool themed, bool draw, bool vertical)
        {
            DrawGradientGlyphBackground(g, rect, isChecked, isMousePressed, themed, draw, vertical);
        }

        // The slider's track and thumb.
        public void DrawTrackBar(Graphics g, Rectangle rect, Rectangle barRect, Rectangle gripperContentRect,
            Orientation orientation, TickStyle tickStyle, bool enabled, bool down, bool select, bool focused)
        {
            DrawBarGripper(g, rect, barRect, gripperContentRect, orientation, tickStyle, enabled, down, select, focused);
        }

        // The rebar's themed background: the dock area's gradient over the client rectangle, taken across the
        // top-level control's width (clipRect), with the side strip along a horizontal rebar's rows.
        public void Paint(Graphics g, Rectangle rect, Rectangle clipRect, bool horizontal, DockStyle dock)
        {
            DrawDockAreaBackground(g, rect, clipRect, horizontal, dock);
        }

        public void End()
        {
            ReleaseTheme();
        }

        // The themed popup menu's background, drawn as the main menu's; its tear-off handle, drawn as the
        // pivot gripper; the colour that erases the border where a drop-down joins its pressed bar button.
        public void a(Graphics g, Rectangle rect)
        {
            DrawMainMenu(g, rect);
        }

        public static void a(Graphics g, Rectangle rect, bool themed)
        {
            DrawPivotGripper(g, rect, themed);
        }

        internal Color u
        {
            get { return PressedColor; }
        }

        // The toolbar theme's colours as the customize list's painter (JNSCG) takes them: the image margin's
        // gradient, a hot row's background and frame, the control colour, and the separator line.
        internal Color ImageAreaBackColor { get { return SelectedUncheckedGradientLight; } }
        internal Color ImageAreaGradientColor { get { return SelectedUncheckedGradientDark; } }
        internal Color HotBackColor { get { return SelectedColor; } }
        internal Color HotBorderColor { get { return SelectOutlineColor; } }
        internal Color ControlColor { get { return MainMenuBarColor; } }

        internal static Color GetSeparatorColor()
        {
            JNSCX theme = new JNSCX("Toolbar", true);
            Color color = theme.ButtonSeparatorColor;
            theme.ReleaseTheme();
            return color;
        }

        public void CleanUp()
        {
            ReleaseTheme();
        }

        public void ReleaseResources()
        {
            ReleaseTheme();
        }

        // The drop-down button of a command's combo box.
        public static bool ThemedComboThumb(Graphics g, Rectangle rect, bool isHot, bool isPressed, bool enabled)
        {
            return DrawComboButton(g, rect, isHot, isPressed, enabled);
        }

        // A toolbar button frame in the given theme state (5 checked, 6 hot and checked).
        public static void a(Graphics g, Rectangle rect, int state)
        {
            DrawClassPart(g, rect, BRARORA.VSOFFICE, 1, state);
        }

        // A part of the tab control's theme, drawn straight onto the target.
        public static void b(Graphics g, Rectangle rect, int partId)
        {
            DrawClassPart(g, rect, BRARORA.TAB, partId, 1);
        }

        private static void DrawClassPart(Graphics g, Rectangle rect, string className, int partId, int state)
        {
            IntPtr hTheme = BRARORA.OpenThemeData(IntPtr.Zero, className);
            if (hTheme == IntPtr.Zero) return;
            IntPtr hdc = g.GetHdc();
            BRARORA.RECT rr = BRARORA.RECT.FromXywh(rect);
            BRARORA.DrawThemeBackground(hTheme, hdc, partId, state, rr, rr);
            DrawingHelper.Graphics_ReleaseHdc(g, hdc);
            BRARORA.CloseThemeData(ref hTheme);
        }
    }
}
#endif
