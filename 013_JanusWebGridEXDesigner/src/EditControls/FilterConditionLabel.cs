/*
 * Draws a filter condition as text in a custom-painted control. When a default condition is also
 * set and differs from it, the span of the text that matches the default is highlighted. Setting
 * either condition through a(c) or b(c) repaints the control, and OnPaint reads both conditions on
 * every paint.
 */
#region Using directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

#endregion

namespace Janus.Web.GridEX.Designer.EditControls
{
	internal class FilterConditionLabel : Control
	{
		#region Fields

		private GridEXFilterCondition condition;
		private GridEXFilterCondition defaultCondition = null;

		#endregion

		#region Methods

		public FilterConditionLabel()
		{
			this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		public GridEXFilterCondition a()
		{
			return this.condition;
		}

		public void a(GridEXFilterCondition c)
		{
			this.condition = c;
			this.Invalidate();
		}

		public GridEXFilterCondition b()
		{
			return this.defaultCondition;
		}

		public void b(GridEXFilterCondition c)
		{
			this.defaultCondition = c;
			this.Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			Brush b = new SolidBrush(this.BackColor);
			e.Graphics.FillRectangle(b, this.ClientRectangle);
			b.Dispose();

			// Paint line.
			Rectangle r = this.ClientRectangle;
			// The line uses the client area inset 4 pixels left and right, and the text gets a
			// further 4-pixel inset on every side. A 100x24 control therefore gives a 92x24 line
			// area and an 84x16 text area.
			r.Inflate(-4, 0);
			Janus.Web.GridEX.Designer.Internal.PaintHelper.DrawFlatBorder(e.Graphics, SystemPens.ControlDark, r);
			r.Inflate(-4, -4);
			
			b = null;
			
			// Draw text.
			if (this.condition != null)
			{
				string s = this.condition.ToString();
				if (this.defaultCondition == null)
				{
					StringFormat f = new StringFormat();
					f.LineAlignment = StringAlignment.Center;
					f.Alignment = StringAlignment.Center;
					b = new SolidBrush(this.ForeColor);
					e.Graphics.DrawString(s, this.Font, b, r, f);
					b.Dispose();
					f.Dispose();
				}
				else
				{
					// With a default set, the text is drawn from the top-left using the same
					// rectangle and format that are later measured, so the highlighted region
					// lines up with the drawn characters.
					RectangleF rf = new RectangleF(r.Left, r.Top, r.Width, r.Height);
					StringFormat f = new StringFormat();
					b = new SolidBrush(this.ForeColor);
					e.Graphics.DrawString(this.condition.ToString(), this.Font, b, rf, f);
					b.Dispose();
					if (this.defaultCondition != this.condition)
					{
						bool flag = false;
						string left = ((Janus.Web.GridEX.Design.IGridEXFilterConditionDesigner) this.condition).GetLeftFilterText(defaultCondition, ref flag);
						string def = this.defaultCondition.ToString();
						// The highlighted range starts right after the text returned by
						// GetLeftFilterText and is as long as the default's text. That region is
						// filled with the highlight colour, and the string is redrawn clipped to
						// it.
						f.SetMeasurableCharacterRanges(new CharacterRange[] {new CharacterRange(left.Length, def.Length)});
						Region[] regions = e.Graphics.MeasureCharacterRanges(s, this.Font, rf, f);
						e.Graphics.FillRegion(SystemBrushes.Highlight, regions[0]);
						e.Graphics.Clip = regions[0];
						e.Graphics.DrawString(s, this.Font, SystemBrushes.HighlightText, rf, f);
						e.Graphics.ResetClip();
						foreach (Region region in regions)
							region.Dispose();
					}
					f.Dispose();
				}
			}
			else
			{
				StringFormat f = new StringFormat();
				f.LineAlignment = StringAlignment.Center;
				f.Alignment = StringAlignment.Center;
				string s = ResourceCultureManager.get("ControlEditDesigner_FilterDropDown_PromptCondition");

				b = new SolidBrush(this.ForeColor);
				e.Graphics.DrawString(s, this.Font, b, r, f);
				b.Dispose();
				f.Dispose();
			}
		}

		#endregion
	}
}
