/*
 * A user control for editing a tree of filter conditions. It stacks a text indicator, a splitter
 * and a panel; the panel holds a tree editor and four buttons. Filter changes arrive from the
 * Filter setter or the editor's own FilterChanged event. Both paths go through OnFilterChanged,
 * which syncs the indicator and button states and then raises the public FilterChanged event. The
 * Add, Add Inner, Delete and Clear buttons change the condition objects in place. Each then
 * assigns the root back to the editor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	internal class GridEXFilterConditionsEditor : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel1;
		private Janus.Windows.GridEX.EditControls.GridEXFilterEditor filterEditor;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnAddInner;
		private System.Windows.Forms.Button btnAdd;
		private GridEXFilterTextIndicator filterText;
		/// <summary>
		/// Backing delegate for the public FilterChanged event; null while no handler is attached.
		/// </summary>
		private System.EventHandler filterChanged;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		public GridEXFilterCondition Filter
		{
			get { return filterEditor.FilterCondition; }
			// Every assignment runs OnFilterChanged directly, so the indicator, buttons and
			// subscribers are refreshed even if the editor raises nothing.
			set
			{
				this.filterEditor.FilterCondition = value;
				this.OnFilterChanged(EventArgs.Empty);
			}
		}

		public GridEXTable Table
		{
			get { return this.filterEditor.Table; }
			set { this.filterEditor.Table = value; }
		}

		private void InitializeComponent()
		{
			this.filterText = new GridEXFilterTextIndicator();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel1 = new System.Windows.Forms.Panel();
			this.filterEditor = new Janus.Windows.GridEX.EditControls.GridEXFilterEditor();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnAddInner = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();

			// 
			// filterText
			// 
			this.filterText.Dock = System.Windows.Forms.DockStyle.Top;
			this.filterText.FilterCondition = null;
			this.filterText.ForeColor = System.Drawing.SystemColors.WindowText;
			this.filterText.Location = new System.Drawing.Point(1, 1);
			this.filterText.Name = "filterText";
			this.filterText.SelectedFilterCondition = null;
			this.filterText.Size = new System.Drawing.Size(573, 39);
			this.filterText.TabIndex = 0;
			this.filterText.Text = "filterTextIndicator1";

			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(1, 40);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(573, 4);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;

			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.filterEditor,
			this.btnClear,
			this.btnDelete,
			this.btnAddInner,
			this.btnAdd});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(1, 44);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(573, 360);
			this.panel1.TabIndex = 7;

			// 
			// filterEditor
			// 
			this.filterEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.filterEditor.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;
			this.filterEditor.FilterCondition = null;
			this.filterEditor.FlatBorderColor = System.Drawing.SystemColors.ControlDark;
			this.filterEditor.Location = new System.Drawing.Point(4, 27);
			this.filterEditor.Name = "filterEditor";
			this.filterEditor.SelectedFilterCondition = null;
			this.filterEditor.Size = new System.Drawing.Size(564, 328);
			this.filterEditor.TabIndex = 11;
			this.filterEditor.Table = null;
			this.filterEditor.Text = "gridEXCompositeFilter1";
			this.filterEditor.ThemedAreas = Janus.Windows.GridEX.ThemedArea.None;
			this.filterEditor.SelectionChanged += new System.EventHandler(this.filterEditor_SelectionChanged);
			this.filterEditor.FilterChanged += new System.EventHandler(this.filterEditor_FilterChanged);

			// 
			// btnClear
			// 
			this.btnClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnClear.Location = new System.Drawing.Point(376, 0);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(120, 24);
			this.btnClear.TabIndex = 10;
			this.btnClear.Text = "Clear";
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);

			// 
			// btnDelete
			// 
			this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDelete.Location = new System.Drawing.Point(252, 0);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(120, 24);
			this.btnDelete.TabIndex = 8;
			this.btnDelete.Text = "Delete Condition";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);

			// 
			// btnAddInner
			// 
			this.btnAddInner.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAddInner.Location = new System.Drawing.Point(128, 0);
			this.btnAddInner.Name = "btnAddInner";
			this.btnAddInner.Size = new System.Drawing.Size(120, 24);
			this.btnAddInner.TabIndex = 7;
			this.btnAddInner.Text = "Add Inner Condition";
			this.btnAddInner.Click += new System.EventHandler(this.btnAddInner_Click);

			// 
			// btnAdd
			// 
			this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAdd.Location = new System.Drawing.Point(4, 0);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(120, 24);
			this.btnAdd.TabIndex = 6;
			this.btnAdd.Text = "Add Condition";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);

			// 
			// GridEXFilterConditionsEditor
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.panel1,
			this.splitter1,
			this.filterText});
			this.DockPadding.All = 1;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "GridEXFilterConditionsEditor";
			this.Size = new System.Drawing.Size(575, 405);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#region Construction and Destruction

		public GridEXFilterConditionsEditor()
		{
			this.InitializeComponent();
		}

		#endregion Construction and Destruction

		private void filterEditor_FilterChanged(object sender, EventArgs e)
		{
			this.OnFilterChanged(e);
		}

		private void OnFilterChanged(EventArgs e)
		{
			// Clear is enabled only when the root has a non-empty base condition or child
			// conditions; a null filter disables it.
			this.filterText.FilterCondition = this.Filter;
			if (this.Filter != null)
				this.btnClear.Enabled = !this.Filter.IsBaseConditionEmpty || this.Filter.IsComposite;
			else
				this.btnClear.Enabled = false;
			// The selection handler is reused, with a null sender, to refresh the Delete, Add and
			// Add Inner buttons after the tree changes.
			this.filterEditor_SelectionChanged(null, e);
			this.InternalFilterChanged(e);
		}

		public event EventHandler FilterChanged
		{
			add { this.filterChanged += value; }
			remove { this.filterChanged -= value; }
		}

		protected virtual void InternalFilterChanged(EventArgs e)
		{
			if (this.filterChanged != null)
				this.filterChanged(this, e);
		}

		private void btnClear_Click(object sender, System.EventArgs e)
		{
			// The root is cleared in place rather than replaced, so the same object is assigned
			// back to the editor.
			GridEXFilterCondition condition = this.Filter;
			if (condition == null)
				return;
			condition.Clear();
			this.filterEditor.FilterCondition = condition;
		}

		private void filterEditor_SelectionChanged(object sender, System.EventArgs e)
		{
			// Add stays enabled with no selection, because btnAdd_Click can create a root. Delete
			// and Add Inner act on the selected condition, so they need one.
			GridEXFilterCondition condition = this.filterEditor.SelectedFilterCondition;
			this.filterText.SelectedFilterCondition = condition;
			if (condition != null)
			{
				this.btnDelete.Enabled = true;
				this.btnAdd.Enabled = true;
				this.btnAddInner.Enabled = true;
			}
			else
			{
				this.btnDelete.Enabled = false;
				this.btnAdd.Enabled = true;
				this.btnAddInner.Enabled = false;
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// With no root yet, the first click only creates an empty root. Later clicks append a
			// child to the root and select it.
			if (this.filterEditor.FilterCondition == null)
			{
				filterEditor.FilterCondition = new GridEXFilterCondition();
				return;
			}
			
			GridEXFilterCondition condition = this.filterEditor.FilterCondition;
			GridEXFilterCondition newCondition = new GridEXFilterCondition();
			
			condition.AddCondition(newCondition);
			this.filterEditor.FilterCondition = condition;
			this.filterEditor.SelectedFilterCondition = newCondition;			
		}

		private void btnAddInner_Click(object sender, System.EventArgs e)
		{
			if (this.filterEditor.FilterCondition != null)
			{
				// The new condition goes under the selected one. The button is enabled only when a
				// selection exists.
				GridEXFilterCondition parent = this.filterEditor.SelectedFilterCondition;
				
				GridEXFilterCondition newCondition = new GridEXFilterCondition();
				parent.AddCondition(newCondition);
				
				this.filterEditor.FilterCondition = this.filterEditor.FilterCondition;
				this.filterEditor.SelectedFilterCondition = newCondition;  
			}
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if (this.filterEditor.FilterCondition != null)
			{
				GridEXFilterCondition parent = this.filterEditor.SelectedFilterCondition;
				// Deleting the root discards the whole filter. Any other condition is removed from
				// the condition that owns its parent collection.
				if (parent == this.filterEditor.FilterCondition)
				{
					this.filterEditor.FilterCondition = null;
				}
				else
				{
					parent.ParentCollection.Owner.RemoveCondition(parent);

					this.filterEditor.FilterCondition = this.filterEditor.FilterCondition;
				}
			}
		}
	}
}
