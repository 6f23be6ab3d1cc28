/*
 * Paints a box showing one or two filter conditions as text. A fixed placeholder is centered when
 * there is no first condition, and the first condition alone is centered. When a distinct second
 * condition is set, the first condition's text is drawn from the top left, and the part of it
 * matching the second condition is highlighted. Setting either condition repaints the control.
 */
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	internal class JNSAJ : Control
	{
		private GridEXFilterCondition firstCondition;
		private GridEXFilterCondition secondCondition;

		public JNSAJ()
		{
			SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		public GridEXFilterCondition FirstCondition
		{
			get {return firstCondition;}
			set
			{
				firstCondition = value;
				Invalidate();
			}
		}

		public GridEXFilterCondition SecondCondition
		{
			get {return secondCondition;}
			set
			{
				secondCondition = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			Brush brush = new SolidBrush(BackColor);
			e.Graphics.FillRectangle(brush, ClientRectangle);
			brush.Dispose();
			Rectangle rect = ClientRectangle;
			// The frame is inset 4 pixels from each side, and the text 4 more on every side.
			rect.Inflate(- 2*2, 0);
			JNSBA.DrawRectangle(e.Graphics, SystemPens.ControlDark, rect);
			rect.Inflate(- 2*2, - 2*2);
			brush = null;
			string s;
			if (firstCondition != null)
			{
				s = firstCondition.ToString();
				if (secondCondition == null)
				{
					StringFormat format = new StringFormat();
					format.LineAlignment = StringAlignment.Center;
					format.Alignment = StringAlignment.Center;
					brush = new SolidBrush(ForeColor);
					e.Graphics.DrawString(s, Font, brush, rect, format);
					brush.Dispose();
					format.Dispose();
				}
				else
				{
					RectangleF rectangle = new RectangleF(rect.Left, rect.Top, rect.Width, rect.Height);
                    StringFormat format1 = new StringFormat();
					brush = new SolidBrush(ForeColor);
					e.Graphics.DrawString(firstCondition.ToString() , Font, brush, rectangle, format1);
					brush.Dispose();
					if (secondCondition != firstCondition)
					{
						bool op = false;
						// z's length gives the start of the highlighted range within s, and it
						// spans the second condition's text length; for example, 10 and 5
						// highlight characters 10 to 14.
						string z = firstCondition.GetName(secondCondition, ref op);
						string secondS = secondCondition.ToString();
						StringFormat format = format1;
						format.SetMeasurableCharacterRanges(new CharacterRange[]{
							new CharacterRange(z.Length, secondS.Length)
                        });

						// The measured range region is filled with the highlight color, and the
						// text is redrawn clipped to it so only that part appears in highlight
						// text color.
						Region[] r = e.Graphics.MeasureCharacterRanges(s, Font, rectangle, format1);
						e.Graphics.FillRegion(SystemBrushes.Highlight, r[0]);
						e.Graphics.Clip = r[0];
						e.Graphics.DrawString(s, Font, SystemBrushes.HighlightText, rectangle, format1);
						format1.Dispose();
						// Resets clipping to an unbounded region.
						using (Region clip = new Region())
							e.Graphics.Clip = clip;
						foreach (Region region in r)
							region.Dispose();
                    }
					else
						format1.Dispose();
				}
			}
			else
			{
				StringFormat format = new StringFormat();
				format.LineAlignment = StringAlignment.Center;
				format.Alignment = StringAlignment.Center;
				// Fixed placeholder text shown when no condition is set.
				s = "( حالت فیلتر اضافی ) ";
				brush = new SolidBrush(ForeColor);
				e.Graphics.DrawString(s, Font, brush, rect, format);
				brush.Dispose();
				format.Dispose();
			}
		}
	}
}
