/*
 * Builds the filter editor: a header above a splitter, then the scrolling editor with four command
 * buttons. The editor's Changed event runs UpdateFilterState, which pushes the filter into the
 * header, sets the Clear button and the selection-dependent buttons, and raises FilterChanged. The
 * add and remove handlers edit the condition tree in place. They then assign the root back to the
 * editor's FilterCondition so the editor shows the new tree.
 */
namespace Janus.Windows.TimeLine.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Resources;

    internal class AdvancedFilterUIEditorForm : System.Windows.Forms.UserControl
    {
        private Splitter splitter1;
        private Panel panel1;
        private AdvancedFilterUIEditor editor;
        private Button button1;
        private Button button2;
        private Button button3;
        private Button button4;
        private GroupBoxHeader groupBoxHeader1;
        private System.ComponentModel.Container components;

        internal AdvancedFilterUIEditorForm()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public TimeLineFilterCondition FilterCondition
        {
            get
            {
                return this.editor.FilterCondition;
            }
            set
            {
                this.editor.FilterCondition = value;
                this.UpdateFilterState(EventArgs.Empty);
            }
        }

        public TimeLine TimeLineControl
        {
            get
            {
                return this.editor.TimeLineControl;
            }
            set
            {
                this.editor.TimeLineControl = value;
            }
        }

        private void InitializeComponent()
        {
            this.groupBoxHeader1 = new GroupBoxHeader();
            this.splitter1 = new Splitter();
            this.panel1 = new Panel();
            this.editor = new AdvancedFilterUIEditor();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.groupBoxHeader1.Dock = DockStyle.Top;
            this.groupBoxHeader1.FilterCondition = null;
            this.groupBoxHeader1.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
            this.groupBoxHeader1.Location = new Point(1, 1);
            this.groupBoxHeader1.Name = "GroupBoxHeader1";
            this.groupBoxHeader1.SelectedCondition = null;
            this.groupBoxHeader1.Size = new Size(0x23d, 0x27);
            this.groupBoxHeader1.TabIndex = 0;
            this.groupBoxHeader1.Text = "groupBoxHeader11";
            this.splitter1.Dock = DockStyle.Top;
            this.splitter1.Location = new Point(1, 40);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new Size(0x23d, 4);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            this.panel1.Controls.AddRange(new Control[] { this.editor, this.button1, this.button2, this.button3, this.button4 });
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(1, 0x2c);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(0x23d, 360);
            this.panel1.TabIndex = 7;
            this.editor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.editor.BorderStyle = Janus.Windows.TimeLine.BorderStyle.Flat;
            this.editor.FilterCondition = null;
            this.editor.FlatBorderColor = Color.FromKnownColor(KnownColor.ControlDark);
            this.editor.Location = new Point(4, 0x1b);
            this.editor.Name = "JNSW1";
            this.editor.SelectedCondition = null;
            this.editor.Size = new Size(0x234, 0x148);
            this.editor.TabIndex = 11;
            this.editor.TimeLineControl = null;
            this.editor.Text = "jnsw11";
            this.editor.ThemedAreas = ThemedArea.None;
            this.editor.SelectedFilterChanged += new System.EventHandler(this.OnEditorSelectedFilterChanged);
            this.editor.Changed += new System.EventHandler(this.OnEditorChanged);
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button1.Location = new Point(0x178, 0);
            this.button1.Name = "btnClear";
            this.button1.Size = new Size(120, 0x18);
            this.button1.TabIndex = 10;
            this.button1.Text = "Clear";
            this.button1.Click += new System.EventHandler(this.OnClearClick);
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button2.Location = new Point(0xfc, 0);
            this.button2.Name = "btnRemoveCondition";
            this.button2.Size = new Size(120, 0x18);
            this.button2.TabIndex = 8;
            this.button2.Text = "Remove Condition";
            this.button2.Click += new System.EventHandler(this.OnRemoveClick);
            this.button3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button3.Location = new Point(0x80, 0);
            this.button3.Name = "btnRemoveExpression";
            this.button3.Size = new Size(120, 0x18);
            this.button3.TabIndex = 7;
            this.button3.Text = "Remove Expression";
            this.button3.Click += new System.EventHandler(this.OnRemoveClick);
            this.button4.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button4.Location = new Point(4, 0);
            this.button4.Name = "btnAddExpression";
            this.button4.Size = new Size(120, 0x18);
            this.button4.TabIndex = 6;
            this.button4.Text = "Add Expression";
            this.button4.Click += new System.EventHandler(this.OnAddClick);
            this.Controls.AddRange(new Control[] { this.panel1, this.splitter1, this.groupBoxHeader1 });
            this.DockPadding.All = 1;
            this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Name = "AdvancedFilterUIEditorForm";
            this.Size = new Size(0x23f, 0x195);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void OnEditorChanged(object sender, EventArgs e)
        {
            this.UpdateFilterState(e);
        }

        /// <summary>
        /// Clear is enabled only for a filter that is non-empty or composite, so a lone empty
        /// condition leaves it off. The selection handler is then called directly so button state
        /// is refreshed even when the selection itself did not change.
        /// </summary>
        private void UpdateFilterState(EventArgs e)
        {
            this.groupBoxHeader1.FilterCondition = this.FilterCondition;
            if (this.FilterCondition != null)
            {
                this.button1.Enabled = !this.FilterCondition.IsEmptyCondition || this.FilterCondition.IsComposite;
            }
            else
            {
                this.button1.Enabled = false;
            }
            this.OnEditorSelectedFilterChanged(null, e);
            this.OnFilterChanged(e);
        }

        public event System.EventHandler FilterChanged;

        protected virtual void OnFilterChanged(EventArgs e)
        {
            if (this.FilterChanged != null)
            {
                this.FilterChanged(this, e);
            }
        }

        /// <summary>
        /// Empties the existing condition in place and reassigns it so the editor shows the empty
        /// tree. This relies on a non-null filter, which is the only case where UpdateFilterState
        /// enables the button.
        /// </summary>
        private void OnClearClick(object sender, EventArgs e)
        {
            TimeLineFilterCondition condition1 = this.FilterCondition;
            condition1.Clear();
            this.editor.FilterCondition = condition1;
        }

        /// <summary>
        /// With no selection only Add Expression stays enabled; with a selection, Add Expression,
        /// Remove Condition and Remove Expression are all enabled.
        /// </summary>
        private void OnEditorSelectedFilterChanged(object sender, EventArgs e)
        {
            TimeLineFilterCondition condition1 = this.editor.SelectedCondition;
            this.groupBoxHeader1.SelectedCondition = condition1;
            if (condition1 == null)
            {
                this.button2.Enabled = false;
                this.button4.Enabled = true;
                this.button3.Enabled = false;
            }
            else
            {
                this.button2.Enabled = true;
                this.button3.Enabled = true;
                this.button4.Enabled = true;
            }
        }

        /// <summary>
        /// With no filter, the new condition becomes the root. Otherwise it is appended under the
        /// root, the root is reassigned, and the new child is selected so the editor scrolls it
        /// into view.
        /// </summary>
        private void OnAddClick(object sender, EventArgs e)
        {
            if (this.FilterCondition == null)
            {
                this.editor.FilterCondition = new TimeLineFilterCondition();
            }
            else
            {
                TimeLineFilterCondition condition1 = this.editor.FilterCondition;
                TimeLineFilterCondition condition2 = new TimeLineFilterCondition();
                condition1.AddCondition(condition2);
                this.editor.FilterCondition = condition1;
                this.editor.SelectedCondition = condition2;
            }
        }

        /// <summary>
        /// Works like OnAddClick but nests the new condition under the selected one instead of
        /// under the root.
        /// </summary>
        private void OnAddInnerClick(object sender, EventArgs e)
        {
            if (this.FilterCondition != null)
            {
                TimeLineFilterCondition condition1 = this.editor.SelectedCondition;
                TimeLineFilterCondition condition2 = new TimeLineFilterCondition();
                condition1.AddCondition(condition2);
                this.editor.FilterCondition = this.editor.FilterCondition;
                this.editor.SelectedCondition = condition2;
            }
        }

        /// <summary>
        /// Shared by both remove buttons. Removing the root clears the whole filter to null. Any
        /// other selected condition is detached from its parent and the root is reassigned.
        /// </summary>
        private void OnRemoveClick(object sender, EventArgs e)
        {
            if (this.FilterCondition != null)
            {
                TimeLineFilterCondition condition1 = this.editor.SelectedCondition;
                if (condition1 == this.editor.FilterCondition)
                {
                    this.editor.FilterCondition = null;
                }
                else
                {
                    condition1.ParentCondition.RemoveCondition(condition1);
                    this.editor.FilterCondition = this.editor.FilterCondition;
                }
            }
        }
    }
}
