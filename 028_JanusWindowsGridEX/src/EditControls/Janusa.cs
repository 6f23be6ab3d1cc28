/*
 * Fills the control with its back colour and paints a filter condition's text, or a centred prompt
 * when no condition is set. With no selected condition the text is centred. With one, the text
 * starts at the top-left, and unless the selection is the condition itself, the selected part is
 * filled with the system highlight colour and redrawn in highlight text. Both setters invalidate,
 * so every change repaints.
 */
namespace Janus.Windows.GridEX.EditControls
{using System;
using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.GridEX.Internal;

internal class Janusa : Control
{
	private GridEXFilterCondition condition;
	private GridEXFilterCondition selectedCondition;
	[System.Runtime.CompilerServices.SpecialName]
	public GridEXFilterCondition a()
	{
		return condition;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void a(GridEXFilterCondition value)
	{
		condition = value;
		Invalidate();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public GridEXFilterCondition b()
	{
		return selectedCondition;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void b(GridEXFilterCondition value)
	{
		selectedCondition = value;
		Invalidate();
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);
		Brush brush = new SolidBrush(BackColor);
		e.Graphics.FillRectangle(brush, ClientRectangle);
		brush.Dispose();
		Rectangle bounds = ClientRectangle;
		// The rectangle passed to Janusp.a is inset 4 pixels on the left and right only, and the
		// text area a further 4 on every side: a 100x30 client gives 92x30 and then 84x22.
		bounds.Inflate(-4, 0);
		Janus.Windows.GridEX.Internal.Janusp.a(e.Graphics, SystemPens.ControlDark, bounds);
		bounds.Inflate(-4, -4);
		brush = null;
		if (condition != null)
		{
			string text = condition.ToString();
			if (selectedCondition == null)
			{
				StringFormat format = new StringFormat();
				format.LineAlignment = StringAlignment.Center;
				format.Alignment = StringAlignment.Center;
				brush = new SolidBrush(ForeColor);
				e.Graphics.DrawString(text, Font, brush, bounds, format);
				brush.Dispose();
				format.Dispose();
				return;
			}
			else
			{
				RectangleF layout = new RectangleF(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
				StringFormat format = new StringFormat();
				brush = new SolidBrush(ForeColor);
				e.Graphics.DrawString(condition.ToString(), Font, brush, layout, format);
				brush.Dispose();
				// When the selection is the whole condition, only the plain text drawn above shows
				// and nothing is highlighted.
				if (selectedCondition != condition)
				{
					bool found = false;
					string prefix = condition.a(selectedCondition, ref found);
					string selectedText = selectedCondition.ToString();
					// The range starts right after the string returned by condition.a and is as
					// long as the selected condition's text. A 12-character prefix and a
					// 5-character selection mark characters 12 to 16, which assumes that text sits
					// there.
					format.SetMeasurableCharacterRanges(new CharacterRange[] { new CharacterRange(prefix.Length, selectedText.Length) });
					Region[] regions = e.Graphics.MeasureCharacterRanges(text, Font, layout, format);
					e.Graphics.FillRegion(SystemBrushes.Highlight, regions[0]);
					// Clipping to the measured region lets the whole string be redrawn while only
					// the selected characters change colour.
					e.Graphics.Clip = regions[0];
					e.Graphics.DrawString(text, Font, SystemBrushes.HighlightText, layout, format);
					e.Graphics.ResetClip();
					foreach (Region region in regions)
					{
						region.Dispose();
					}
				}
				format.Dispose();
			}
		}
		else
		{
			StringFormat emptyFormat = new StringFormat();
			emptyFormat.LineAlignment = StringAlignment.Center;
			emptyFormat.Alignment = StringAlignment.Center;
			string text = "Click in the Add Condition button to create a new filter condition";
			brush = new SolidBrush(ForeColor);
			e.Graphics.DrawString(text, Font, brush, bounds, emptyFormat);
			brush.Dispose();
			emptyFormat.Dispose();
		}
	}
}
}
