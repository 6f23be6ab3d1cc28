/*
 * Paints a read-only preview of a filter condition's text and can pick out one sub-condition in
 * highlight colors. Setting Condition or HightlightCondition invalidates the control, so the next
 * OnPaint redraws from both fields. When there is no condition, a centered prompt is shown
 * instead.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.Schedule;
using System.Drawing;

namespace Janus.Windows.Schedule.EditControls
{
	[ToolboxItem(false)]
	class FilterConditionPreview : Control
	{
		private ScheduleFilterCondition condition;
		private ScheduleFilterCondition highlightCondition;		
		public ScheduleFilterCondition Condition
		{
			get { return condition; }
			set
			{
                condition = value;
                Invalidate();
			}
		}
		public ScheduleFilterCondition HightlightCondition
		{
            get { return highlightCondition; }
            set
            {
                highlightCondition = value;                
                Invalidate();
            }
		}
		public FilterConditionPreview()
			: base()
		{
            // User painting with double buffering and redraw on resize lets OnPaint repaint the
            // whole surface each time without flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Brush brush = new SolidBrush(BackColor);
            e.Graphics.FillRectangle(brush, ClientRectangle);
            brush.Dispose();
            Rectangle rect = this.ClientRectangle;
            // The border sits 4 pixels in from the left and right edges, and the second Inflate
            // leaves a further 4-pixel margin on every side for the text.
            rect.Inflate(-4, 0);
            ScheduleUtility.DrawBorder(e.Graphics, SystemPens.ControlDark, rect);
            rect.Inflate(-4, -4);
            brush = null;
            if (condition != null)
            {
                string text = condition.ToString();
                // Without a highlight the text is centered. The highlight path below draws and
                // measures with the same default StringFormat s, so the measured regions line up
                // with the drawn glyphs.
                if (highlightCondition == null)
                {
                    StringFormat sf = new StringFormat();
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Center;                    
                    brush = new SolidBrush(ForeColor);
                    e.Graphics.DrawString(text, this.Font, brush, rect, sf);
                    brush.Dispose();
                    sf.Dispose();
                    return;
                }
                RectangleF r = new RectangleF((float)rect.Left, (float)rect.Top, (float)rect.Width, (float)rect.Height);
                StringFormat s = new StringFormat();
                brush = new SolidBrush(ForeColor);
                e.Graphics.DrawString(condition.ToString(), Font, brush, r, s);
                brush.Dispose();
                // When the highlight is the condition itself, only the plain text drawn above
                // remains.
                if (highlightCondition != condition)
                {
                    bool sucess = false;
                    string h1 = condition.BuildFilterTextUntil(highlightCondition, ref sucess);
                    string h2 = highlightCondition.ToString();
                    // The range starts after the text BuildFilterTextUntil returns and spans the
                    // highlight's own text. For example, a 10-character prefix and a 6-character
                    // highlight mark characters 10 through 15.
                    s.SetMeasurableCharacterRanges(new CharacterRange[] { new CharacterRange(h1.Length, h2.Length) });
                    Region[] regions = e.Graphics.MeasureCharacterRanges(text, Font, r, s);
                    e.Graphics.FillRegion(SystemBrushes.Highlight, regions[0]);
                    // Clipping to the measured region makes the second DrawString repaint only the
                    // highlighted characters, in HighlightText over the highlight fill.
                    e.Graphics.Clip = regions[0];                    
                    e.Graphics.DrawString(text, this.Font, SystemBrushes.HighlightText, r, s);
                    s.Dispose();
                    regions[0].Dispose();
                    // A new Region is infinite, so assigning it removes the clip.
                    using (Region whole = new Region())
                        e.Graphics.Clip = whole;
                    brush.Dispose();
                    return;
                }
                s.Dispose();
            }
            else
            {
                StringFormat s = new StringFormat();
                s.LineAlignment = StringAlignment.Center;
                s.Alignment = StringAlignment.Center;
                string text = "[Click to edit filter condition]";
                brush = new SolidBrush(ForeColor);
                e.Graphics.DrawString(text, this.Font, brush, rect, s);
                s.Dispose();
                brush.Dispose();
            }            
        }
	}
}
