/*
 * Builds a table of colors for edit controls from a visual style and a JanusColorScheme.
 * LoadColors resets the fields and gets base colors from UI.JNSCB.a calls. It then fills the
 * fields according to the style, so the public fields are meaningful only after LoadColors has
 * run.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.Common;

#endregion

namespace Janus.Windows.EditControls
{
  internal class EditColorTable
  {
    public Color BackColor = Color.Empty;
    public Color ControlColor = Color.Empty;
    public Color HotColor = Color.Empty;
    public Color HighlightColor = Color.Empty;
    public Color PressedColor = Color.Empty;
    public Color GrayTextColor = Color.Empty;
    public Color DisabledColor = Color.Empty;
    public Color TextColor = Color.Empty;
  
    public EditColorTable()
    {
    }

    /// <summary>
    /// Fields a style doesn't set stay Color.Empty. OfficeXP and Standard leave ControlColor and
    /// DisabledColor empty, and Standard also leaves HotColor, PressedColor and HighlightColor
    /// empty. TextColor and GrayTextColor are assigned for every style.
    /// </summary>
    public void LoadColors(UI.VisualStyle visualStyle, JanusColorScheme colorScheme)
    {
			// Set a few commonly used colors
			BackColor = Color.Empty;
			ControlColor = Color.Empty;
			HotColor = Color.Empty;
			HighlightColor = Color.Empty;
			PressedColor = Color.Empty;
			DisabledColor = Color.Empty;		
			Color color;
			Color baseColor;
			JanusColorScheme scheme = colorScheme;
			Color btnFace = UI.JNSCB.a(UI.ColorName.Control, scheme);
			Color window = UI.JNSCB.a(UI.ColorName.Window, scheme);
			Color highlight = UI.JNSCB.a(UI.ColorName.Highlight, scheme);
			TextColor = UI.JNSCB.a(UI.ColorName.ControlText, scheme);
			switch (visualStyle)
			{
				case UI.VisualStyle.OfficeXP:
					BackColor = UI.JNSCB.a(btnFace, window, 0.85f);
					break;
				case UI.VisualStyle.VS2005:
				case UI.VisualStyle.VS2010:
				case UI.VisualStyle.Office2003:
				case UI.VisualStyle.Office2007:
				case UI.VisualStyle.Office2010:

					BackColor = UI.JNSCB.a(btnFace, window, 0.25f);
					ControlColor = btnFace;
					DisabledColor = UI.JNSCB.a(UI.ColorName.DisabledColor, scheme);

					break;
				case UI.VisualStyle.Standard:
					BackColor = btnFace;
					break;
				
			}
			GrayTextColor = UI.JNSCB.a(UI.ColorName.GrayText, scheme);
			if (visualStyle != UI.VisualStyle.Standard)
			{
				color = UI.JNSCB.a(btnFace, highlight, 0.1f);
				baseColor = UI.JNSCB.a(color, window, 0.33f);
				// num is the mean of baseColor's R, G and B bytes scaled to 0..1. For example,
				// (240, 240, 240) sums to 720, giving 240/255 ≈ 0.94.
				float num = (Convert.ToSingle((int)((baseColor.R + baseColor.G) + baseColor.B)) / 3f) / 255f;
				if (num >= 0.85f)
				{
					// With num at 0.94, num2 is 0.49 and the weight passed with Color.Black is 1 -
					// 0.49 = 0.51. Because num is at least 0.85 here, that weight always falls
					// between 0.45 and 0.60. Darker colors skip this and use baseColor as is.
					float num2 = Convert.ToSingle((float)(num - 0.45f));
					HotColor = UI.JNSCB.a(UI.JNSCB.a(color, Color.Black, 1f - num2), window, 0.33f);
				}
				else
				{
					HotColor = baseColor;
				}
				PressedColor = UI.JNSCB.a(UI.JNSCB.a(btnFace, highlight, 0.8f), window, 0.53f);
				HighlightColor = UI.JNSCB.a(highlight, window, 0.5f);
			}
		}
  }
}
