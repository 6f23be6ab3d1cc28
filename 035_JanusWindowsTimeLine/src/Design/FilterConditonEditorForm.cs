/*
 * Provides the modal dialog in which a TimeLineFilterCondition is edited, plus a control that
 * paints a condition as text. The caller sets Filter and ConditionOwner, shows the dialog and
 * reads Filter back. Both properties forward to the embedded ConditionControl, and the owner's
 * table becomes that control's Source time line. The OK and Cancel buttons carry DialogResult
 * values, so closing through either one leaves the result the caller checks. ConditionTextControl
 * draws the whole condition and, when part of it is marked as entered, highlights that part's
 * characters in place.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System;
namespace Janus.Windows.TimeLine.Design
{
    internal class FilterConditionEditorForm : Form
    {
        private ConditionControl conditionControl1;
        private Button buttonOK;
        private Button buttonCancel;
        private Container components = null;
        /// <summary>
        /// Kept here because the condition control only receives the time line derived from the
        /// owner, not the owner itself.
        /// </summary>
        private Janus.Data.IConditionOwner conditionOwner;
        internal FilterConditionEditorForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads and writes straight through to the condition control and keeps no copy of its own,
        /// so it works only after InitializeComponent has created that control.
        /// </summary>
        public TimeLineFilterCondition Filter
        {
            get
            {
                return this.conditionControl1.Filter;
            }
            set
            {                
                this.conditionControl1.Filter = value;
            }
        }



        internal Janus.Data.IConditionOwner ConditionOwner
        {
            get
            {
                return this.conditionOwner ;
            }
            set
            {
                this.conditionOwner = value;
                if (this.conditionOwner != null)
                {
                    // The owner's Table is cast to TimeLineTable; an owner whose table is of
                    // another type throws InvalidCastException here.
                    this.conditionControl1.Source = ((Janus.Windows.TimeLine.Data.TimeLineTable)this.conditionOwner.Table).OwnerTimeLine;
                }
                else
                    this.conditionControl1.Source = null;
            }
        }

        /// <summary>
        /// Filter and ConditionOwner are reset below through their properties, which works only
        /// because conditionControl1 is created first.
        /// </summary>
        private void InitializeComponent()
        {
            this.conditionControl1 = new ConditionControl();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // conditionEditorControl1
            // 
            this.conditionControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.conditionControl1.DockPadding.All = 1;
            this.Filter = null;
            this.conditionControl1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.conditionControl1.Location = new System.Drawing.Point(0, 2);
            this.conditionControl1.Name = "conditionEditorControl1";
            this.conditionControl1.Size = new System.Drawing.Size(559, 293);
            this.conditionControl1.TabIndex = 0;
            this.ConditionOwner = null;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(388, 297);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 24);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "&OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(473, 297);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 24);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // FilterConditionEditorForm
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(560, 326);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.buttonCancel,
                                                                          this.buttonOK,
                                                                          this.conditionControl1});
            this.DockPadding.Top = 4;
            this.Name = "ConditionEditorForm";
            this.Text = "Filter Condition Editor";
            this.ResumeLayout(false);

        }
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // Field values are converted to their field types before closing. The button's
            // DialogResult of OK is what the caller tests once ShowDialog returns.
            if (this.conditionControl1.Filter != null)
                this.conditionControl1.Filter.ConvertValuesToFieldType();
            this.Close();
        }
    }

    /// <summary>
    /// Paints a filter condition as text. The Filter and EnteredCondition setters each invalidate,
    /// so any change is redrawn on the next paint.
    /// </summary>
    [ToolboxItem(false)]
    internal class ConditionTextControl : Control
    {
        private TimeLineFilterCondition filter, enteredCondition = null;

        public ConditionTextControl()
        {
            // ResizeRedraw repaints the whole text on a size change, and double buffering avoids
            // flicker while the highlight is painted in two passes.
            this.SetStyle(ControlStyles.UserPaint |
                        ControlStyles.AllPaintingInWmPaint |
                        ControlStyles.ResizeRedraw |
                        ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Gets or sets the value associated with this control.
        /// </summary>
        /// <value>The <see cref="T:System.Object"></see> that represents the value associated with this control.</value>
        /// <remarks>
        /// A <see cref="T:System.Object"></see> that represents the value associated with this
        /// control. The default is <c>null</c>.
        /// </remarks>
        public TimeLineFilterCondition Filter
        {
            get
            {
                return this.filter;
            }
            set
            {
                this.filter = value;
                this.Invalidate();
            }
        }

        public TimeLineFilterCondition EnteredCondition
        {
            get
            {
                return enteredCondition;
            }
            set
            {
                this.enteredCondition = value;
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            Brush backBrush = new SolidBrush(this.BackColor);
            pevent.Graphics.FillRectangle(backBrush, this.ClientRectangle);
            backBrush.Dispose();
            // Worked example: a 100 by 40 client area gives a border rectangle 92 by 40 at x 4,
            // and after the second inflate a text area 84 by 32 at (8, 4).
            Rectangle r = this.ClientRectangle;
            r.Inflate(-4, 0);
            TimeLineHelper.DrawBorder(pevent.Graphics, SystemPens.ControlDark, r);
            r.Inflate(-4, -4);
            backBrush = null;
            if (this.filter != null)
            {
                string text = filter.ToString();
                // With no entered part, the condition is drawn centred and painting ends here.
                if (this.enteredCondition == null)
                {
                    StringFormat format = new StringFormat();
                    format.LineAlignment = StringAlignment.Center;
                    format.Alignment = StringAlignment.Center;
                    backBrush = new SolidBrush(this.ForeColor);
                    pevent.Graphics.DrawString(text, this.Font, backBrush, r, format);
                    backBrush.Dispose();
                    format.Dispose();
                    return;
                }
                RectangleF area = new RectangleF(r.Left, r.Top, r.Width, r.Height);
                StringFormat format1 = new StringFormat();
                backBrush = new SolidBrush(this.ForeColor);
                pevent.Graphics.DrawString(this.filter.ToString(), this.Font, backBrush, area, format1);
                backBrush.Dispose();
                if (this.enteredCondition != this.filter)
                {
                    bool isLast = false;
                    // The length of the text GetQuery returns is used as the offset where the
                    // entered condition's text starts inside the full text. With a 12 character
                    // prefix and an 8 character entered condition, characters 12 to 19 are
                    // measured.
                    string text1 = this.filter.GetQuery(this.enteredCondition, ref isLast);
                    string text2 = this.enteredCondition.ToString();
                    format1.SetMeasurableCharacterRanges(new CharacterRange[]{
                                                                                 new System.Drawing.CharacterRange(text1.Length, text2.Length)});
                    Region[] regions = pevent.Graphics.MeasureCharacterRanges(text, this.Font, area, format1);
                    pevent.Graphics.FillRegion(System.Drawing.SystemBrushes.Highlight, regions[0]);
                    // Clipping to the measured region makes the second DrawString repaint only the
                    // highlighted characters in HighlightText, over the normal text drawn above.
                    pevent.Graphics.Clip = regions[0];
                    pevent.Graphics.DrawString(text, this.Font, System.Drawing.SystemBrushes.HighlightText, area, format1);
                    foreach (Region region in regions)
                        region.Dispose();
                    pevent.Graphics.ResetClip();
                }
                format1.Dispose();
            }
            else
            {
                StringFormat format = new StringFormat();
                format.LineAlignment = StringAlignment.Center;
                format.Alignment = StringAlignment.Center;
                // Without a filter, a centred message from Strings is shown instead.
                string text = Strings.FilterConditonEditorFormMessageText;
                backBrush = new SolidBrush(this.ForeColor);
                pevent.Graphics.DrawString(text, this.Font, backBrush, r, format);
                backBrush.Dispose();
                format.Dispose();
            }
        }
    }
}
