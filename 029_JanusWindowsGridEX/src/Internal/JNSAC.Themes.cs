using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Janus.Windows.GridEX.Internal
{
	/// <summary>
	/// Draws scroll bar parts, buttons and check boxes with the system's visual styles. Each drawing method
	/// returns false when visual styles are not available, and the caller then draws the part itself.
	/// </summary>
	internal partial class JNSAC
	{
		/// <summary>
		/// The renderer of the element last found defined by a(VisualStyleElement).
		/// </summary>
		internal static VisualStyleRenderer sh;

		/// <summary>
		/// Gets whether visual styles are on for the application.
		/// </summary>
		internal static bool IsThemeActive()
		{
			return VisualStyleRenderer.IsSupported && Application.RenderWithVisualStyles;
		}

		/// <summary>
		/// Gets whether the current user's desktop draws with visual styles.
		/// </summary>
		internal static bool HasCurrentUser()
		{
			return IsThemeActive();
		}

		/// <summary>
		/// Gets whether the theme defines an element; when it does, sh draws it.
		/// </summary>
		internal static bool a(VisualStyleElement element)
		{
			if (!IsThemeActive() || !VisualStyleRenderer.IsElementDefined(element))
				return false;
			if (sh == null)
				sh = new VisualStyleRenderer(element);
			else
				sh.SetParameters(element);
			return true;
		}

		/// <summary>
		/// Draws a push button in its hot, pressed or disabled state.
		/// </summary>
		internal static bool a(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			if (!IsThemeActive())
				return false;
			PushButtonState state = disabled ? PushButtonState.Disabled : pressed ? PushButtonState.Pressed : hot ? PushButtonState.Hot : PushButtonState.Normal;
			ButtonRenderer.DrawButton(g, bounds, state);
			return true;
		}

		/// <summary>
		/// Draws a check box: checked, unchecked or indeterminate, hot or pressed.
		/// </summary>
		internal static bool DrawThemedCheckBox(Graphics g, Rectangle bounds, bool hot, bool pressed, bool isIndeterminate, bool isChecked)
		{
			if (!IsThemeActive())
				return false;
			CheckBoxState state;
			if (isIndeterminate)
				state = pressed ? CheckBoxState.MixedPressed : hot ? CheckBoxState.MixedHot : CheckBoxState.MixedNormal;
			else if (isChecked)
				state = pressed ? CheckBoxState.CheckedPressed : hot ? CheckBoxState.CheckedHot : CheckBoxState.CheckedNormal;
			else
				state = pressed ? CheckBoxState.UncheckedPressed : hot ? CheckBoxState.UncheckedHot : CheckBoxState.UncheckedNormal;
			CheckBoxRenderer.DrawCheckBox(g, bounds.Location, state);
			return true;
		}

		/// <summary>
		/// Draws a check box, greyed when it is not enabled.
		/// </summary>
		internal static bool DrawThemedCheckBox(Graphics g, Rectangle bounds, bool hot, bool pressed, bool isIndeterminate, bool isChecked, bool enabled)
		{
			if (enabled)
				return DrawThemedCheckBox(g, bounds, hot, pressed, isIndeterminate, isChecked);
			if (!IsThemeActive())
				return false;
			CheckBoxState state = isIndeterminate ? CheckBoxState.MixedDisabled : isChecked ? CheckBoxState.CheckedDisabled : CheckBoxState.UncheckedDisabled;
			CheckBoxRenderer.DrawCheckBox(g, bounds.Location, state);
			return true;
		}

		private static bool DrawArrow(Graphics g, Rectangle bounds, bool hot, bool pushed, bool disabled, ScrollBarArrowButtonState normal)
		{
			if (!IsThemeActive() || !ScrollBarRenderer.IsSupported)
				return false;
			// The four states of each direction follow one another: normal, hot, pressed, disabled.
			int offset = disabled ? 3 : pushed ? 2 : hot ? 1 : 0;
			ScrollBarRenderer.DrawArrowButton(g, bounds, (ScrollBarArrowButtonState)((int)normal + offset));
			return true;
		}

		private static ScrollBarState GetState(bool hot, bool pushed, bool disabled)
		{
			return disabled ? ScrollBarState.Disabled : pushed ? ScrollBarState.Pressed : hot ? ScrollBarState.Hot : ScrollBarState.Normal;
		}

		/// <summary>Draws the up arrow of a vertical scroll bar.</summary>
		internal static bool DrawThemesScrollBorder(Graphics g, Rectangle bounds, bool hot, bool pushed, bool disabled)
		{
			return DrawArrow(g, bounds, hot, pushed, disabled, ScrollBarArrowButtonState.UpNormal);
		}

		/// <summary>Draws the down arrow of a vertical scroll bar.</summary>
		internal static bool DrawThemesScrollGlyph(Graphics g, Rectangle bounds, bool hot, bool pushed, bool disabled)
		{
			return DrawArrow(g, bounds, hot, pushed, disabled, ScrollBarArrowButtonState.DownNormal);
		}

		/// <summary>Draws the left arrow of a horizontal scroll bar.</summary>
		internal static bool DrawThemesScrollBorderHoriz(Graphics g, Rectangle bounds, bool hot, bool pushed, bool disabled)
		{
			return DrawArrow(g, bounds, hot, pushed, disabled, ScrollBarArrowButtonState.LeftNormal);
		}

		/// <summary>Draws the right arrow of a horizontal scroll bar.</summary>
		internal static bool DrawThemesScrollGlyphRTL(Graphics g, Rectangle bounds, bool hot, bool pushed, bool disabled)
		{
			return DrawArrow(g, bounds, hot, pushed, disabled, ScrollBarArrowButtonState.RightNormal);
		}

		/// <summary>Draws the thumb of a vertical scroll bar with its grip.</summary>
		internal static bool DrawThemesThumbBorder(Graphics g, Rectangle bounds, bool hot, bool pushed)
		{
			if (!IsThemeActive() || !ScrollBarRenderer.IsSupported)
				return false;
			ScrollBarState state = GetState(hot, pushed, false);
			ScrollBarRenderer.DrawVerticalThumb(g, bounds, state);
			ScrollBarRenderer.DrawVerticalThumbGrip(g, bounds, state);
			return true;
		}

		/// <summary>Draws the thumb of a horizontal scroll bar with its grip.</summary>
		internal static bool DrawThemesThumbBorderHoriz(Graphics g, Rectangle bounds, bool hot, bool pushed)
		{
			if (!IsThemeActive() || !ScrollBarRenderer.IsSupported)
				return false;
			ScrollBarState state = GetState(hot, pushed, false);
			ScrollBarRenderer.DrawHorizontalThumb(g, bounds, state);
			ScrollBarRenderer.DrawHorizontalThumbGrip(g, bounds, state);
			return true;
		}

		/// <summary>Draws the track above the thumb of a vertical scroll bar.</summary>
		internal static bool DrawThemesThumbGlyph(Graphics g, Rectangle bounds, bool hot, bool pushed, bool disabled)
		{
			if (!IsThemeActive() || !ScrollBarRenderer.IsSupported)
				return false;
			ScrollBarRenderer.DrawUpperVerticalTrack(g, bounds, GetState(hot, pushed, disabled));
			return true;
		}

		/// <summary>Draws the track below the thumb of a vertical scroll bar.</summary>
		internal static bool DrawThemesThumbTextureGlyph(Graphics g, Rectangle bounds, bool hot, bool pushed, bool disabled)
		{
			if (!IsThemeActive() || !ScrollBarRenderer.IsSupported)
				return false;
			ScrollBarRenderer.DrawLowerVerticalTrack(g, bounds, GetState(hot, pushed, disabled));
			return true;
		}

		/// <summary>Draws the track left of the thumb of a horizontal scroll bar.</summary>
		internal static bool DrawThemesThumbGlyphHoriz(Graphics g, Rectangle bounds, bool hot, bool pushed, bool disabled)
		{
			if (!IsThemeActive() || !ScrollBarRenderer.IsSupported)
				return false;
			ScrollBarRenderer.DrawLeftHorizontalTrack(g, bounds, GetState(hot, pushed, disabled));
			return true;
		}

		/// <summary>Draws the track right of the thumb of a horizontal scroll bar.</summary>
		internal static bool DrawThemesThumbTextureGlyphHoriz(Graphics g, Rectangle bounds, bool hot, bool pushed, bool disabled)
		{
			if (!IsThemeActive() || !ScrollBarRenderer.IsSupported)
				return false;
			ScrollBarRenderer.DrawRightHorizontalTrack(g, bounds, GetState(hot, pushed, disabled));
			return true;
		}
	}
}
