#if FRAMEWORK3 && THEME
// The theme painter's members under the names the slider, the command's combo box and its popup settings call; each hands on to
// the member of the same signature and job.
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
    }
}
#endif
