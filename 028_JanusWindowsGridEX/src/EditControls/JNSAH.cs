/*
 * Paints a filter condition as text, after drawing a line with JNSBB.DrawLine inside the client
 * area inset four pixels at each side. When FilterConditionBin is set and differs from
 * FilterConditionCarret, the part of the text that belongs to it is repainted in highlight colors.
 * With no condition, "(None)" is centered. Both setters repaint immediately.
 */
using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.EditControls
{
    internal class JNSAH : Control
    {
        /// <summary>
        /// Condition whose part of the text is highlighted; null, or the same object as
        /// filterConditionCarret, means no highlight.
        /// </summary>
        private GridEXFilterCondition filterConditionBin;
        private GridEXFilterCondition filterConditionCarret;

        public JNSAH()
        {
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
        }

        public GridEXFilterCondition FilterConditionCarret
        {
            get { return this.filterConditionCarret; }
            set 
            {
                this.filterConditionCarret = value;
                Invalidate();
            }
        }

        public GridEXFilterCondition FilterConditionBin
        {
            get { return this.filterConditionBin; }
            set
            {
                this.filterConditionBin = value;
                Invalidate();
            }
        }
    
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Brush backBrush = new SolidBrush(BackColor);
            e.Graphics.FillRectangle(backBrush, ClientRectangle);
            backBrush.Dispose();

            Rectangle r = this.ClientRectangle;
            r.Inflate(-4, 0);
            JNSBB.DrawLine(e.Graphics, SystemPens.ControlDark, r);
            // The text area is inset four more pixels on every side.
            r.Inflate(-4, -4);

            backBrush = null;
            if (this.filterConditionCarret != null)
            {
                string cardet = this.filterConditionCarret.ToString();
                // Without a part to highlight the text is centered; otherwise it is drawn from the
                // top-left with a default format, the same format later used to measure the
                // highlighted range.
                if (this.filterConditionBin == null)
                {
                    StringFormat sf = new StringFormat();
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Alignment = StringAlignment.Center;
                    backBrush = new SolidBrush(ForeColor);
                    e.Graphics.DrawString(cardet, Font, backBrush, r, sf);
                    backBrush.Dispose();
                }
                else
                {
                    RectangleF rf = new RectangleF(r.Left, r.Top, r.Width, r.Height);
                    StringFormat sf = new StringFormat();

                    backBrush = new SolidBrush(ForeColor);
                    e.Graphics.DrawString(filterConditionCarret.ToString(), Font, backBrush, rf, sf);
                    backBrush.Dispose();

                    if (this.filterConditionBin != this.filterConditionCarret)
                    {
                        bool concatenation = false;
                        // The highlight starts right after the prefix that GetPrefix returns and
                        // spans the length of FilterConditionBin's text. Example: a 6-character
                        // prefix and a 10-character part mark characters 6 through 15.
                        string sBin = this.filterConditionCarret.GetPrefix(this.filterConditionBin, ref concatenation);
                        string highLighted = this.filterConditionBin.ToString();
                        
                        sf.SetMeasurableCharacterRanges(new CharacterRange[] { new CharacterRange(sBin.Length, highLighted.Length) });
                        Region[] r1 = e.Graphics.MeasureCharacterRanges(cardet, Font, rf, sf);

                        // The range is filled with the highlight color, then the same string is
                        // drawn again clipped to that region in highlight-text color, so only the
                        // marked characters change.
                        e.Graphics.FillRegion(SystemBrushes.Highlight, r1[0]);
                        e.Graphics.Clip = r1[0];
                        e.Graphics.DrawString(cardet, Font, SystemBrushes.HighlightText, rf, sf);
                        sf.Dispose();
                        // A new Region is unbounded, which removes the clip for any later drawing.
                        e.Graphics.Clip = new Region();
                    }
                }
            }
            else
            {

                StringFormat sf = new StringFormat();
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = StringAlignment.Center;
                string s = "(None)";
                backBrush = new SolidBrush(ForeColor);
                e.Graphics.DrawString(s, this.Font, backBrush, r, sf);
                backBrush.Dispose();
            }
        }    
    }
}
