// The themed ("shadowed") look of ScrollBarControl's parts. Built on the Windows Forms scroll bar renderer; each Draw
// method answers false when no theme can draw the part, and the control then draws its plain look.
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Janus.Windows.UI.Internal
{
	internal class ShadowOptions
	{
		// A shadowed scroll bar is drawn by the theme, so it is asked for only where the theme can draw it.
		internal static bool IsShadowRequested()
		{
			return ScrollBarRenderer.IsSupported;
		}
	}
}

namespace Janus.Windows.EditControls
{
	internal class ShadowPainter
	{
		private static ScrollBarArrowButtonState ArrowState(int first, bool hot, bool pressed, bool enabled)
		{
			// The renderer's states come in fours per direction: normal, hot, pressed, disabled.
			int offset = !enabled ? 3 : (pressed ? 2 : (hot ? 1 : 0));
			return (ScrollBarArrowButtonState)(first + offset);
		}

		private static bool DrawArrow(Graphics g, Rectangle bounds, ScrollBarArrowButtonState state)
		{
			if (!ScrollBarRenderer.IsSupported)
				return false;
			ScrollBarRenderer.DrawArrowButton(g, bounds, state);
			return true;
		}

		internal static bool DrawUpArrow(Graphics g, Rectangle bounds, bool hot, bool pressed, bool enabled)
		{
			return DrawArrow(g, bounds, ArrowState((int)ScrollBarArrowButtonState.UpNormal, hot, pressed, enabled));
		}

		internal static bool DrawDownArrow(Graphics g, Rectangle bounds, bool hot, bool pressed, bool enabled)
		{
			return DrawArrow(g, bounds, ArrowState((int)ScrollBarArrowButtonState.DownNormal, hot, pressed, enabled));
		}

		internal static bool DrawLeftArrow(Graphics g, Rectangle bounds, bool hot, bool pressed, bool enabled)
		{
			return DrawArrow(g, bounds, ArrowState((int)ScrollBarArrowButtonState.LeftNormal, hot, pressed, enabled));
		}

		internal static bool DrawRightArrow(Graphics g, Rectangle bounds, bool hot, bool pressed, bool enabled)
		{
			return DrawArrow(g, bounds, ArrowState((int)ScrollBarArrowButtonState.RightNormal, hot, pressed, enabled));
		}

		private static ScrollBarState PartState(bool hot, bool pressed, bool disabled)
		{
			return disabled ? ScrollBarState.Disabled : (pressed ? ScrollBarState.Pressed : (hot ? ScrollBarState.Hot : ScrollBarState.Normal));
		}

		internal static bool DrawVerticalThumb(Graphics g, Rectangle bounds, bool hot, bool pressed)
		{
			if (!ScrollBarRenderer.IsSupported)
				return false;
			ScrollBarRenderer.DrawVerticalThumb(g, bounds, PartState(hot, pressed, false));
			ScrollBarRenderer.DrawVerticalThumbGrip(g, bounds, PartState(hot, pressed, false));
			return true;
		}

		internal static bool DrawHorizontalThumb(Graphics g, Rectangle bounds, bool hot, bool pressed)
		{
			if (!ScrollBarRenderer.IsSupported)
				return false;
			ScrollBarRenderer.DrawHorizontalThumb(g, bounds, PartState(hot, pressed, false));
			ScrollBarRenderer.DrawHorizontalThumbGrip(g, bounds, PartState(hot, pressed, false));
			return true;
		}

		internal static bool DrawVerticalTrackTop(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			if (!ScrollBarRenderer.IsSupported)
				return false;
			ScrollBarRenderer.DrawUpperVerticalTrack(g, bounds, PartState(hot, pressed, disabled));
			return true;
		}

		internal static bool DrawVerticalTrackBottom(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			if (!ScrollBarRenderer.IsSupported)
				return false;
			ScrollBarRenderer.DrawLowerVerticalTrack(g, bounds, PartState(hot, pressed, disabled));
			return true;
		}

		internal static bool DrawHorizontalTrackLeft(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			if (!ScrollBarRenderer.IsSupported)
				return false;
			ScrollBarRenderer.DrawLeftHorizontalTrack(g, bounds, PartState(hot, pressed, disabled));
			return true;
		}

		internal static bool DrawHorizontalTrackRight(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			if (!ScrollBarRenderer.IsSupported)
				return false;
			ScrollBarRenderer.DrawRightHorizontalTrack(g, bounds, PartState(hot, pressed, disabled));
			return true;
		}
	}
}
