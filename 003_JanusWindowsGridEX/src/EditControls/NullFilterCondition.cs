/*
 * Control that paints a framed, word-wrapped description of a filter condition, or a centred
 * prompt when no condition is set. Setting Condition or LeftCondition invalidates the control, so
 * the next paint uses the new value.
 */
namespace Janus.Windows.GridEX.EditControls
{
    using Janus.Windows.GridEX.Internal;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    internal class NullFilterCondition : Control
    {
        // Fields
        private GridEXFilterCondition condition;
        private GridEXFilterCondition leftCondition;

        // Methods
        public NullFilterCondition()
        {
            // Double-buffered user painting that redraws fully on resize, so OnPaint draws the
            // whole surface itself.
            base.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Brush shadow = new SolidBrush(this.BackColor))
            {
                // The whole client area is cleared to BackColor before the frame and text are
                // drawn.
                e.Graphics.FillRectangle(shadow, base.ClientRectangle);
            }
            Rectangle r = base.ClientRectangle;
            // The frame sits 4 pixels in from the left and right edges; the text area is a further
            // 4 pixels in on every side.
            r.Inflate(-4, 0);
            PaintHelper.DrawFrame(e.Graphics, SystemPens.ControlDark, r);
            r.Inflate(-4, -4);
            TextDrawHelper helper = new TextDrawHelper(true);
            helper.WordWrap = true;
            string text = null;
            if (this.condition != null)
            {
                // The condition's ToString output is the displayed text, wrapped to the inner
                // rectangle.
                text = this.condition.ToString();
                helper.Draw(e.Graphics, text, r, this.Font, this.ForeColor);
            }
            else
            {
                helper.SetAlignment(StringAlignment.Center);
                text = global::a.cli("ᒬᓕᓒᓌᓔᒉᓝᓑᓎᒉᒪᓍᓍᒉᒬᓘᓗᓍᓒᓝᓒᓘᓗᒉᓋᓞᓝᓝᓘᓗᒉᓝᓘᒉᓌᓛᓎᓊᓝᓎᒉᓊᒉᓗᓎᓠᒉᓏᓒᓕᓝᓎᓛᒉᓌᓘᓗᓍᓒᓝᓒᓘᓗ");
                helper.Draw(e.Graphics, text, r, this.Font, this.ForeColor);
            }
            // The helper's resources are released after either branch has drawn.
            helper.ReleaseResources();
        }

        public GridEXFilterCondition Condition
        {
            get
            {
                return this.condition;
            }
            set
            {
                this.condition = value;
                this.Invalidate();
            }
        }

        public GridEXFilterCondition LeftCondition
        {
            get
            {
                return this.leftCondition;
            }
            set
            {
                this.leftCondition = value;
                this.Invalidate();
            }
        }
    }
}
