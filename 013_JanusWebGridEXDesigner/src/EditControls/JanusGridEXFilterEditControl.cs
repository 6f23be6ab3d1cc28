/*
 * Hosts a filter-condition editor with a breadcrumb above it and four action buttons, and keeps
 * the buttons' enabled states and the breadcrumb in step with the condition tree and its selected
 * node. Condition and Table pass straight through to the inner editor; setting Condition refreshes
 * the breadcrumb and buttons and raises FilterChanged. Each button changes the editor's condition
 * tree, assigns the tree back to the editor, and selects any node it creates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Web.GridEX.Designer.EditControls
{
    internal class JanusGridEXFilterEditControl : UserControl
    {
        internal JanusGridEXFilterEditControl() : base() { InitializeComponent(); }
        private Splitter splitter1;
        private Panel panel1;
        private FilterEditControl filterEdit;
        private Button ungroupButton;
        private Button removeButton;
        private Button goDownButton;
        private Button addButton;
        private FilterEditBreadCrumb filterConditionBreadCrumb;
        private System.ComponentModel.Container components;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The setter runs OnSelectionChanged, which also raises FilterChanged.
        /// </summary>
        public GridEXFilterCondition Condition { get { return filterEdit.Condition; } set { filterEdit.Condition = value; OnSelectionChanged(EventArgs.Empty); } }
        public GridEXTable Table { get { return filterEdit.Table; } set { filterEdit.Table = value; } }
        private void InitializeComponent()
        {
            filterConditionBreadCrumb = new FilterEditBreadCrumb();
            splitter1 = new System.Windows.Forms.Splitter();
            panel1 = new System.Windows.Forms.Panel();
            filterEdit = new FilterEditControl();
            ungroupButton = new System.Windows.Forms.Button();
            removeButton = new System.Windows.Forms.Button();
            goDownButton = new System.Windows.Forms.Button();
            addButton = new System.Windows.Forms.Button();
            panel1.SuspendLayout(); SuspendLayout();
            filterConditionBreadCrumb.Dock = DockStyle.Top; filterConditionBreadCrumb.FilterCondition = null;
            filterConditionBreadCrumb.ForeColor = SystemColors.WindowText; filterConditionBreadCrumb.Location = new Point(1, 1);
            filterConditionBreadCrumb.Name = "filterConditionBreadCrumb"; filterConditionBreadCrumb.SelectedTreeNode = null;
            filterConditionBreadCrumb.Size = new System.Drawing.Size(573, 39); filterConditionBreadCrumb.TabIndex = 0;
            filterConditionBreadCrumb.Text = "filterConditionBreadCrumb";
            splitter1.Dock = DockStyle.Top; splitter1.Location = new Point(1, 40); splitter1.Name = "splitter1";
            splitter1.Size = new System.Drawing.Size(573, 4); splitter1.TabIndex = 1; splitter1.TabStop = false;
            Control.ControlCollection filterEditcontrols = panel1.Controls;
            Control[] controlsToAdd = new Control[]
	        {
		        filterEdit,
		        ungroupButton,
		        removeButton,
		        goDownButton,
		        addButton
	        };
            filterEditcontrols.AddRange(controlsToAdd);
            panel1.Dock = DockStyle.Fill; panel1.Location = new Point(1, 44); panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(573, 360); panel1.TabIndex = 7;
            filterEdit.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right;
            filterEdit.BorderStyle = Janus.Web.GridEX.Designer.BorderStyle.Flat; filterEdit.Condition = null;
            filterEdit.ControlBorderColor = SystemColors.ControlDark; filterEdit.Location = new Point(4, 27);
            filterEdit.Name = "filterEdit"; filterEdit.FilterConditionSelection = null; filterEdit.Size = new System.Drawing.Size(564, 328);
            filterEdit.TabIndex = 11; filterEdit.Table = null; filterEdit.Text = "filterEditControl1"; filterEdit.ThemedArea = ThemedArea.None;
            filterEdit.FilterChanged += new EventHandler(filterConditionBreadCrumb_SelectionChanged);
            filterEdit.SelectionChanged += new EventHandler(filterEdit_SelectionChanged);
            ungroupButton.FlatStyle = FlatStyle.Popup; ungroupButton.Location = new Point(376, 0);
            ungroupButton.Name = "ungroupButton"; ungroupButton.Size = new System.Drawing.Size(120, 24);
            ungroupButton.TabIndex = 10; ungroupButton.Text = "Ungroup";
            ungroupButton.Click += new EventHandler(ungroupButton_Click);
            removeButton.FlatStyle = FlatStyle.Popup; removeButton.Location = new Point(252, 0);
            removeButton.Name = "removeButton"; removeButton.Size = new System.Drawing.Size(120, 24);
            removeButton.TabIndex = 8; removeButton.Text = "Remove From group";
            removeButton.Click += new EventHandler(removeButton_Click);
            goDownButton.FlatStyle = FlatStyle.Popup; goDownButton.Location = new Point(128, 0);
            goDownButton.Name = "goDownButton"; goDownButton.Size = new System.Drawing.Size(120, 24);
            goDownButton.TabIndex = 7; goDownButton.Text = "Group With next";
            goDownButton.Click += new EventHandler(goDownButton_Click);
            addButton.FlatStyle = FlatStyle.Popup; addButton.Location = new Point(4, 0); addButton.Name = "addButton";
            addButton.Size = new System.Drawing.Size(120, 24); addButton.TabIndex = 6;
            addButton.Text = "Add condition";
            addButton.Click += new EventHandler(addButton_Click);
            Control.ControlCollection controls = this.Controls;
            Control[] controlArray = new Control[]
	        {
		        panel1,
		        splitter1,
		        filterConditionBreadCrumb
	        };
            controls.AddRange(controlArray);
            DockPadding.All = 1; Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            Name = "JanusGridEXFilterEditControl"; Size = new System.Drawing.Size(575, 405);
            panel1.ResumeLayout(false); ResumeLayout(false);
        }
        private void filterEdit_SelectionChanged(object sender, EventArgs e) { this.OnSelectionChanged(e); }
        private void OnSelectionChanged(EventArgs e)
        {
            filterConditionBreadCrumb.FilterCondition = Condition;
            // Ungroup is enabled when the base condition is not empty or when the condition is
            // composite.
            if (Condition != null) { ungroupButton.Enabled = !(((Janus.Web.GridEX.Design.IGridEXFilterConditionDesigner)(Condition)).IsBaseConditionEmpty) || Condition.IsComposite; }
            else { ungroupButton.Enabled = false; }
            // Refreshes the button states from the current selection, then notifies listeners.
            filterConditionBreadCrumb_SelectionChanged(null, e); OnFilterChanged(e);
        }
        public event EventHandler FilterChanged;
        protected virtual void OnFilterChanged(EventArgs e) { if (FilterChanged != null) FilterChanged(this, e); }
        /// <summary>
        /// Clears the root condition in place, then assigns it back to the editor.
        /// </summary>
        private void ungroupButton_Click(object sender, EventArgs e) { GridEXFilterCondition condition = this.Condition; condition.Clear(); filterEdit.Condition = condition; }
        private void filterConditionBreadCrumb_SelectionChanged(object sender, EventArgs e)
        {
            GridEXFilterCondition newSelectedCondition = filterEdit.FilterConditionSelection;
            filterConditionBreadCrumb.SelectedTreeNode = newSelectedCondition;
            // With no selected node, only Add stays enabled.
            if (newSelectedCondition == null)
            {
                removeButton.Enabled = false; addButton.Enabled = true; goDownButton.Enabled = false; return;
            }
            removeButton.Enabled = true; goDownButton.Enabled = true; addButton.Enabled = true;
        }
        private void addButton_Click(object sender, EventArgs e)
        {
            // With no tree yet, Add creates an empty root; otherwise it appends an empty child to
            // the root and selects that child.
            if (Condition == null) { filterEdit.Condition = new GridEXFilterCondition(); return; }
            GridEXFilterCondition cond = Condition; GridEXFilterCondition childRef = new GridEXFilterCondition(); cond.AddCondition(childRef);
            filterEdit.Condition = cond; filterEdit.FilterConditionSelection = childRef;
        }
        private void goDownButton_Click(object sender, EventArgs e)
        {
            if (Condition != null)
            {
                GridEXFilterCondition selected = filterEdit.FilterConditionSelection;
                // Appends an empty child under the selected node rather than under the root.
                GridEXFilterCondition childRef = new GridEXFilterCondition(); selected.AddCondition(childRef);
                filterEdit.Condition = Condition; filterEdit.FilterConditionSelection = childRef;
            }
        }
        private void removeButton_Click(object sender, EventArgs e)
        {
            if (Condition != null)
            {
                GridEXFilterCondition selected = filterEdit.FilterConditionSelection;
                // Removing the root clears the editor; any other node is removed through its
                // parent's owner, and the tree is then assigned back to the editor.
                if (selected == Condition) { filterEdit.Condition = null; return; }
                ((Janus.Web.GridEX.Design.IGridEXFilterConditionDesigner)(selected)).ParentConditions.Owner.RemoveCondition(selected);
                filterEdit.Condition = Condition;
            }
        }
    }
}
