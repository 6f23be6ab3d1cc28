/*
 * Computes the colours edit controls paint with from a visual style and a colour scheme. Update
 * takes the scheme's Control, Window and Highlight colours and passes them through JNSCB.a with
 * fixed weights into seven public fields. The method a calls Update, and the one-letter properties
 * return the same fields. The fields stay Color.Empty until the first update, and each update
 * replaces all seven.
 */
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.UI;
using VisualStyle = Janus.Windows.UI.VisualStyle;


namespace Janus.Windows.EditControls
{
	internal class EditControlColors
	{
		public Color BackColor = Color.Empty;
		public Color ControlColor = Color.Empty;
		public Color HotColor = Color.Empty;
		public Color HighlightColor = Color.Empty;
		public Color PressedColor = Color.Empty;
		public Color DisabledTextColor = Color.Empty;
		public Color DisabledColor = Color.Empty;


		public EditControlColors()
		{
		}

		// UIButton reads its state colours under these names: bml the back colour, b the gradient's
		// second colour, c hot, d pressed, e selected, f disabled text, g disabled back.
		internal void a(VisualStyle visualStyle, JanusColorScheme colorScheme) { this.Update(visualStyle, colorScheme); }
		internal Color bml { get { return this.BackColor; } }
		internal Color b { get { return this.ControlColor; } }
		internal Color c { get { return this.HotColor; } }
		internal Color d { get { return this.PressedColor; } }
		internal Color e { get { return this.HighlightColor; } }
		internal Color f { get { return this.DisabledTextColor; } }
		internal Color g { get { return this.DisabledColor; } }


		/// <summary>
		/// Styles outside the switch keep an empty BackColor. Only Office2003 and VS2005 set
		/// ControlColor and DisabledColor, and Standard leaves the hot, pressed and highlight
		/// colours empty.
		/// </summary>
		public void Update(VisualStyle visualStyle, JanusColorScheme colorScheme)
		{
			// Clearing first stops colours of an earlier style from surviving a change to a style
			// that leaves them unset.
			this.BackColor = Color.Empty;
			this.ControlColor = Color.Empty;
			this.HotColor = Color.Empty;
			this.HighlightColor = Color.Empty;
			this.PressedColor = Color.Empty;
			this.DisabledColor = Color.Empty;
			Color control = JNSCB.a(ColorName.Control, colorScheme);
			Color window = JNSCB.a(ColorName.Window, colorScheme);
			Color highlight = JNSCB.a(ColorName.Highlight, colorScheme);
			switch (visualStyle)
			{
				case VisualStyle.OfficeXP:
					this.BackColor = JNSCB.a(control, window, 0.85f);
					break;
				case VisualStyle.Office2003:
				case VisualStyle.VS2005:
					this.BackColor = JNSCB.a(control, window, 0.25f);
					this.ControlColor = control;
					this.DisabledColor = JNSCB.a(ColorName.DisabledColor, colorScheme);
					break;
				case VisualStyle.Standard:
					this.BackColor = control;
					break;
			}
			this.DisabledTextColor = JNSCB.a(ColorName.GrayText, colorScheme);
			if (visualStyle != VisualStyle.Standard)
			{
				Color tint = JNSCB.a(control, highlight, 0.1f);
				Color hotColor = JNSCB.a(tint, window, 0.33f);
				// This is the channel mean scaled to 0..1: (240, 240, 240) gives 720 / 3 / 255 ≈
				// 0.94.
				float brightness = (float)((int)hotColor.R + (int)hotColor.G + (int)hotColor.B) / 3f / 255f;
				// Above the threshold the tint is first combined with black before the window
				// step. At 0.94, darkening is 0.49 and the weight passed is 0.51.
				if (brightness >= 0.85f)
				{
					float darkening = brightness - 0.45f;
					this.HotColor = JNSCB.a(JNSCB.a(tint, Color.Black, 1f - darkening), window, 0.33f);
				}
				else
				{
					this.HotColor = hotColor;
				}
				this.PressedColor = JNSCB.a(JNSCB.a(control, highlight, 0.8f), window, 0.53f);
				this.HighlightColor = JNSCB.a(highlight, window, 0.5f);
			}
		}
	}
}
