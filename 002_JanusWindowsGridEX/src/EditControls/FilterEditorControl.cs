/*
 * Edits a filter condition tree through a FilterDesignerPanel, with a control docked above it and
 * a row of buttons to add groups, add conditions, remove, or clear. Assignments to SourceCondition
 * and changes reported by the panel both go through UpdateFilterState. That method refreshes the
 * top control and the button states, then raises FilterChanged. The button handlers change the
 * tree in place and then assign the root back to the panel, so the panel rebuilds from the changed
 * tree.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// Control used to edit the filter conditions of a table.
	/// </summary>
	internal class FilterEditorControl : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.Splitter splitter;
		private System.Windows.Forms.Panel designerPanel;
        private FilterDesignerPanel conditionsPanel;
	    private Button btnOK;
	    private Button btnRemove;
	    private Button btnAddCondition;
		private Button btnAddGroup;
	    private JNSAJ constantControl;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		internal FilterEditorControl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        public GridEXFilterCondition SourceCondition
        {
            get { return this.conditionsPanel.SourceCondition; }
            set
            {
                this.conditionsPanel.SourceCondition = value;
                // Setting the condition through this property, unlike the button handlers,
                // refreshes the states and raises FilterChanged directly.
                this.UpdateFilterState(EventArgs.Empty);
            }
        }

        public GridEXTable SourceTable
        {
            get { return this.conditionsPanel.SourceTable; }
            set { this.conditionsPanel.SourceTable = value; }
        }

		private void InitializeComponent()
		{
            this.constantControl = new JNSAJ();
            this.splitter = new System.Windows.Forms.Splitter();
            this.designerPanel = new System.Windows.Forms.Panel();
            this.conditionsPanel = new FilterDesignerPanel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAddCondition = new System.Windows.Forms.Button();
            this.btnAddGroup = new System.Windows.Forms.Button();
            this.designerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // filterConstantControl1
            // 
            this.constantControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.constantControl.a((GridEXFilterCondition)null);
            this.constantControl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.constantControl.Location = new System.Drawing.Point(1, 1);
            this.constantControl.Name = "filterConstantControl1";
            this.constantControl.b((GridEXFilterCondition)null);
            this.constantControl.Size = new System.Drawing.Size(573, 39);
            this.constantControl.TabIndex = 0;
            this.constantControl.Text = "filterConstantControl1";
            // 
            // splitter1
            // 
            this.splitter.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter.Location = new System.Drawing.Point(1, 40);
            this.splitter.Name = "splitter1";
            this.splitter.Size = new System.Drawing.Size(573, 4);
            this.splitter.TabIndex = 1;
            this.splitter.TabStop = false;
            // 
            // panel1
            // 
            this.designerPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                this.conditionsPanel,
                                                                                this.btnOK,
                                                                                this.btnRemove,
                                                                                this.btnAddCondition,
                                                                                this.btnAddGroup});
            this.designerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.designerPanel.Location = new System.Drawing.Point(1, 44);
            this.designerPanel.Name = "panel1";
            this.designerPanel.Size = new System.Drawing.Size(573, 360);
            this.designerPanel.TabIndex = 7;
            // 
            // editBoxDesignerControl
            // 
            this.conditionsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.conditionsPanel.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;
            this.conditionsPanel.SourceCondition = null;
            this.conditionsPanel.FlatBorderColor = System.Drawing.SystemColors.ControlDark;
            this.conditionsPanel.Location = new System.Drawing.Point(4, 27);
            this.conditionsPanel.Name = "editBoxDesignerControl";
            this.conditionsPanel.SelectedCondition = null;
            this.conditionsPanel.Size = new System.Drawing.Size(564, 328);
            this.conditionsPanel.TabIndex = 11;
            this.conditionsPanel.SourceTable = null;
            this.conditionsPanel.Text = "editBoxDesignerControl";
            this.conditionsPanel.ThemedAreas = ThemedArea.None;
            this.conditionsPanel.ConditionsChanged += new System.EventHandler(this.OnTableChanged);
            this.conditionsPanel.TableChanged += new System.EventHandler(this.OnTableChanged);
            // 
            // button1
            // 
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnOK.Location = new System.Drawing.Point(376, 0);
            this.btnOK.Name = "button1";
            this.btnOK.Size = new System.Drawing.Size(120, 24);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.OnButtonOK_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnRemove.Location = new System.Drawing.Point(252, 0);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(120, 24);
            this.btnRemove.TabIndex = 8;
            this.btnRemove.Text = "Remove &Group";
            this.btnRemove.Click += new System.EventHandler(this.OnRemoveButtonClicked);
            // 
            // btnAddCondition
            // 
            this.btnAddCondition.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnAddCondition.Location = new System.Drawing.Point(128, 0);
            this.btnAddCondition.Name = "btnAddCondition";
            this.btnAddCondition.Size = new System.Drawing.Size(120, 24);
            this.btnAddCondition.TabIndex = 7;
            this.btnAddCondition.Text = "Add &Condition";
            this.btnAddCondition.Click += new System.EventHandler(this.OnAddConditionButtonClicked);
            // 
            // btnAddGroup
            // 
            this.btnAddGroup.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnAddGroup.Location = new System.Drawing.Point(4, 0);
            this.btnAddGroup.Name = "btnAddGroup";
            this.btnAddGroup.Size = new System.Drawing.Size(120, 24);
            this.btnAddGroup.TabIndex = 6;
            this.btnAddGroup.Text = "Add &Group";
            this.btnAddGroup.Click += new System.EventHandler(this.OnAddGroupButtonClicked);
            // 
            // FilterEditorControl
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                           this.designerPanel,
                                                                           this.splitter,
                                                                           this.constantControl});
            this.DockPadding.All = 1;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "JNSAL";
            this.Size = new System.Drawing.Size(575, 405);
            this.designerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
		}

        private void OnTableChanged(object sender, EventArgs e)
        {
            this.UpdateFilterState(e);
        }

        private void UpdateFilterState(EventArgs e)
        {
            this.constantControl.a(this.SourceCondition);
            if (this.SourceCondition != null)
                this.btnOK.Enabled = !this.SourceCondition.b() || this.SourceCondition.IsComposite;
            else
                this.btnOK.Enabled = false;
            // A null sender is acceptable because OnSelectedConditionChanged does not use it.
            this.OnSelectedConditionChanged(null, e);
			this.OnFilterChanged(e);
        }
	
        /// <summary>
        /// Occurs when the filter has changed.
        /// </summary>
        public event EventHandler FilterChanged;

        protected virtual void OnFilterChanged(EventArgs e)
        {
            if (FilterChanged != null) FilterChanged(this, e);
        }

        private void OnButtonOK_Click(object sender, EventArgs e)
        {
            GridEXFilterCondition condition = this.SourceCondition;
            // Clears the root in place and assigns the same object back, so the panel rebuilds
            // from the emptied tree.
            condition.Clear();
            this.conditionsPanel.SourceCondition = condition;
        }

        private void OnSelectedConditionChanged(object sender, EventArgs e)
        {
            GridEXFilterCondition filter = this.conditionsPanel.SelectedCondition;
            constantControl.b(filter);
            // Without a selection only Add Group stays enabled, because Add Condition and Remove
            // both act on the selected condition.
            if (filter == null)
            {
                this.btnRemove.Enabled = false;
                this.btnAddGroup.Enabled = true;
                this.btnAddCondition.Enabled = false;
                return;
            }
            else
            {
                this.btnRemove.Enabled = true;
                this.btnAddCondition.Enabled = true;
                this.btnAddGroup.Enabled = true;
            }
        }

        private void OnAddGroupButtonClicked(object sender, EventArgs e)
        {
            // With no root, the new empty condition becomes the root. Otherwise it is appended as
            // a child of the root and then selected.
            if (this.conditionsPanel.SourceCondition == null)
            {
                this.conditionsPanel.SourceCondition = new GridEXFilterCondition();
            }
            else
            {
                GridEXFilterCondition cond = this.conditionsPanel.SourceCondition;
                GridEXFilterCondition newCond = new GridEXFilterCondition();
                cond.AddCondition(newCond);
                this.conditionsPanel.SourceCondition = cond;
                this.conditionsPanel.SelectedCondition = newCond;
            }
        }

        private void OnAddConditionButtonClicked(object sender, EventArgs e)
        {
            if (this.SourceCondition != null)
            {
                // The child is added to the selected condition, not to the root. Reassigning the
                // root to itself makes the panel rebuild before the new child is selected.
                GridEXFilterCondition cond = this.conditionsPanel.SelectedCondition;
                GridEXFilterCondition newCond = new GridEXFilterCondition();
                cond.AddCondition(newCond);
                this.conditionsPanel.SourceCondition = this.conditionsPanel.SourceCondition;
                this.conditionsPanel.SelectedCondition = newCond;
            }
        }

        private void OnRemoveButtonClicked(object sender, EventArgs e)
        {
            if (this.SourceCondition != null) 
            {
                GridEXFilterCondition cond = this.conditionsPanel.SelectedCondition;
                // Removing the root clears the whole filter. Any other condition is removed from
                // the object reached through bnu.a(), and the root is then reassigned to refresh
                // the panel.
                if (cond == this.conditionsPanel.SourceCondition)
                {
                    this.conditionsPanel.SourceCondition = null;
                }
                else
                {
                    cond.bnu.a().RemoveCondition(cond);
                    this.conditionsPanel.SourceCondition = this.conditionsPanel.SourceCondition;
                }
            }
        }
	}
}
