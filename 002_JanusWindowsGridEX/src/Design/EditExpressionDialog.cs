/*
 * Modal dialog that hosts a FilterEditor for editing a GridEXFilterCondition at design time.
 * Callers pass the condition to SetFilter and the designer to SetColumnsSource, show the dialog,
 * then read GetFilter after an OK result. OK raises the condition's OnChanged before closing;
 * Cancel just closes, and its button's DialogResult marks the result as Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX.Design
{
    internal class EditExpressionDialog : Form
    {
        #region EditExpressionDialog Private Members

        private FilterEditor filterEditor1;
        private Button ok;
        private Button cancel;
        /// <summary>
        /// Held only to be returned by GetColumnsSource; the filter editor itself receives just the
        /// designer's Table.
        /// </summary>
        private GridEXDesigner gridEXDesigner;
        private System.ComponentModel.Container components = null;
        #endregion

        #region Constructor

        internal  EditExpressionDialog()
        {
            InitializeComponent();
			StartPosition = FormStartPosition.CenterScreen;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        internal void SetFilter(GridEXFilterCondition filter)
        {
            filterEditor1.Filter = filter;
        }
        internal GridEXFilterCondition GetFilter()
        {
            return filterEditor1.Filter;
        }

        internal GridEXDesigner GetColumnsSource()
        {
            return gridEXDesigner;
        }
        /// <summary>
        /// Passing null clears the editor's Table instead of leaving the previous designer's table
        /// in place.
        /// </summary>
        internal void SetColumnsSource(GridEXDesigner value)
        {
            gridEXDesigner = value;
            if (gridEXDesigner != null)
            {
                filterEditor1.Table = gridEXDesigner.Table;
            }
            else
                filterEditor1.Table = null;
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditExpressionDialog));
			this.filterEditor1 = new FilterEditor();
            this.ok = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // filterEditor1
            // 
            this.filterEditor1.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.filterEditor1.DockPadding.All = 1;
            this.filterEditor1.Filter = null;
            this.filterEditor1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.filterEditor1.Location = new System.Drawing.Point(0, 2);
            this.filterEditor1.Name = "filter_editor";
            this.filterEditor1.Size = new System.Drawing.Size(559, 293);
            this.filterEditor1.TabIndex = 0;
            this.filterEditor1.Table = null;
            // 
            // ok
            // 
            this.ok.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok.Location = new System.Drawing.Point(388, 297);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(80, 24);
            this.ok.TabIndex = 1;
            this.ok.Text = "OK";
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // cancel
            // 
            this.cancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Location = new System.Drawing.Point(473, 297);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(80, 24);
            this.cancel.TabIndex = 2;
            this.cancel.Text = "Cancel";
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            // 
            // FilterConditionEditorDialog
            // 
            this.AcceptButton = this.ok;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancel;
            this.ClientSize = new System.Drawing.Size(560, 326);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.cancel,
                                                                          this.ok,
                                                                          this.filterEditor1});
			this.DockPadding.Top = 4;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FilterConditionEditorDialog";
			this.Text = "FilterConditionEditorDialog";
			this.ResumeLayout(false);

        }

        private void cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ok_Click(object sender, EventArgs e)
        {
            // The filter may be null when no condition was set, so OnChanged is raised only on an
            // existing condition.
            if (GetFilter() != null)
                GetFilter().OnChanged();
			this.Close();
        }
        #endregion
    }
}
