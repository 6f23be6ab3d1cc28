// The themed look of UICheckBox's box and UIRadioButton's circle for one paint (the Office 2003 gradients and the
// system glyphs); the colours follow the Office palettes used by the panel colour table, and the glyphs are drawn by
// the Windows Forms check box and radio button renderers.
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Janus.Windows.EditControls
{
	internal class ThemedRenderer : IDisposable
	{
		internal Color PressedBorder = Color.FromArgb(254, 128, 62);
		internal Color PressedInnerBorder = Color.FromArgb(255, 177, 109);
		internal Color GradientDarkColor = Color.FromArgb(255, 208, 145);
		internal Color GradientLightColor = Color.FromArgb(255, 244, 204);
		internal Color Empty;
		internal Color OtherEmpty;

		internal ThemedRenderer(string themeClass, bool office2003)
		{
			Empty = office2003 ? Color.FromArgb(220, 220, 215) : SystemColors.ControlLight;
			OtherEmpty = office2003 ? Color.FromArgb(28, 81, 128) : SystemColors.ControlDark;
		}

		internal void Draw(Graphics g, Rectangle bounds, bool hot, bool pressed, CheckState checkState, bool enabled)
		{
			CheckBoxState state;
			switch (checkState)
			{
				case CheckState.Checked:
					state = !enabled ? CheckBoxState.CheckedDisabled : (pressed ? CheckBoxState.CheckedPressed : (hot ? CheckBoxState.CheckedHot : CheckBoxState.CheckedNormal));
					break;
				case CheckState.Indeterminate:
					state = !enabled ? CheckBoxState.MixedDisabled : (pressed ? CheckBoxState.MixedPressed : (hot ? CheckBoxState.MixedHot : CheckBoxState.MixedNormal));
					break;
				default:
					state = !enabled ? CheckBoxState.UncheckedDisabled : (pressed ? CheckBoxState.UncheckedPressed : (hot ? CheckBoxState.UncheckedHot : CheckBoxState.UncheckedNormal));
					break;
			}
			CheckBoxRenderer.DrawCheckBox(g, bounds.Location, state);
		}

		// The radio button glyph (UIRadioButton).
		internal void DrawBackground(Graphics g, Rectangle bounds, bool hot, bool pressed, bool isChecked, bool enabled)
		{
			RadioButtonState state;
			if (isChecked)
				state = !enabled ? RadioButtonState.CheckedDisabled : (pressed ? RadioButtonState.CheckedPressed : (hot ? RadioButtonState.CheckedHot : RadioButtonState.CheckedNormal));
			else
				state = !enabled ? RadioButtonState.UncheckedDisabled : (pressed ? RadioButtonState.UncheckedPressed : (hot ? RadioButtonState.UncheckedHot : RadioButtonState.UncheckedNormal));
			RadioButtonRenderer.DrawRadioButton(g, bounds.Location, state);
		}

		public void Dispose()
		{
		}
	}

	// The Office 2003 back colours of a hot and of a pressed button, as the Office palettes give them.
	internal class Office2003Colors
	{
		internal static readonly Color MouseOverButton = Color.FromArgb(255, 238, 194);
		internal static readonly Color SelectedButton = Color.FromArgb(254, 128, 62);
	}
}
