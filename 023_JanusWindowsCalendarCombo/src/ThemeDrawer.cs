using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Janus.Windows.CalendarCombo
{
	// Draws the parts of the combo with the system's visual styles. Each method returns false when visual styles are
	// not available, and the caller then draws the part itself.
	internal static class ThemeDrawer
	{
		internal static bool IsAvailable
		{
			get { return Application.RenderWithVisualStyles && VisualStyleRenderer.IsSupported; }
		}

		private static bool Draw(Graphics graphics, Rectangle bounds, VisualStyleElement element)
		{
			if (!IsAvailable || !VisualStyleRenderer.IsElementDefined(element))
				return false;
			new VisualStyleRenderer(element).DrawBackground(graphics, bounds);
			return true;
		}

		internal static bool DrawBorder(Graphics graphics, Rectangle bounds, bool enabled)
		{
			VisualStyleElement element = enabled ? VisualStyleElement.TextBox.TextEdit.Normal : VisualStyleElement.TextBox.TextEdit.Disabled;
			if (!IsAvailable || !VisualStyleRenderer.IsElementDefined(element))
				return false;
			VisualStyleRenderer renderer = new VisualStyleRenderer(element);
			Region clip = graphics.Clip;
			Rectangle inside = Rectangle.Inflate(bounds, -1, -1);
			graphics.ExcludeClip(inside);
			renderer.DrawBackground(graphics, bounds);
			graphics.Clip = clip;
			return true;
		}

		internal static bool DrawCheckBox(Graphics graphics, Rectangle bounds, bool hot, bool pressed, bool isChecked, bool enabled)
		{
			if (!IsAvailable)
				return false;
			CheckBoxState state;
			if (!enabled)
				state = isChecked ? CheckBoxState.CheckedDisabled : CheckBoxState.UncheckedDisabled;
			else if (pressed)
				state = isChecked ? CheckBoxState.CheckedPressed : CheckBoxState.UncheckedPressed;
			else if (hot)
				state = isChecked ? CheckBoxState.CheckedHot : CheckBoxState.UncheckedHot;
			else
				state = isChecked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
			Size glyph = CheckBoxRenderer.GetGlyphSize(graphics, state);
			CheckBoxRenderer.DrawCheckBox(graphics, new Point(bounds.Left + (bounds.Width - glyph.Width) / 2, bounds.Top + (bounds.Height - glyph.Height) / 2), state);
			return true;
		}

		internal static bool DrawDropDownButton(Graphics graphics, Rectangle bounds, bool hot, bool pressed, bool enabled)
		{
			VisualStyleElement element = !enabled ? VisualStyleElement.ComboBox.DropDownButton.Disabled
				: pressed ? VisualStyleElement.ComboBox.DropDownButton.Pressed
				: hot ? VisualStyleElement.ComboBox.DropDownButton.Hot : VisualStyleElement.ComboBox.DropDownButton.Normal;
			return Draw(graphics, bounds, element);
		}

		internal static bool DrawSpinUpButton(Graphics graphics, Rectangle bounds, bool hot, bool pressed, bool enabled)
		{
			VisualStyleElement element = !enabled ? VisualStyleElement.Spin.Up.Disabled
				: pressed ? VisualStyleElement.Spin.Up.Pressed
				: hot ? VisualStyleElement.Spin.Up.Hot : VisualStyleElement.Spin.Up.Normal;
			return Draw(graphics, bounds, element);
		}

		internal static bool DrawSpinDownButton(Graphics graphics, Rectangle bounds, bool hot, bool pressed, bool enabled)
		{
			VisualStyleElement element = !enabled ? VisualStyleElement.Spin.Down.Disabled
				: pressed ? VisualStyleElement.Spin.Down.Pressed
				: hot ? VisualStyleElement.Spin.Down.Hot : VisualStyleElement.Spin.Down.Normal;
			return Draw(graphics, bounds, element);
		}
	}
}
