/*
 * Builds a tree of a GridEX's tables, column and style collections and drop-downs, and tags each
 * node with the object it stands for. It then shows an editor control in panel2 for the selected
 * node's object. Setting GridEX through the Janusc interface fills the layout picker (hidden for a
 * GridEXDropDown), rebuilds the tree and selects the root. Tree selection flows into
 * SelectedObject, which picks a Janusd editor for single objects or a Januse editor for
 * collections and hands it over through the Editor property. Every change of selection, editor or
 * layout first checks the current editor's IsDocumentValid, so an invalid edit keeps the user
 * where they are. Editor events come back to refresh the panel, rebuild the tree or raise
 * DataChanged.
 */
using System;
using System.Collections;
using System.Drawing; 
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Design.Designer;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.Design.Designer
{
    /// <summary>
    /// Designer for GridEX control
    /// </summary>
    [ToolboxItem(false)]
    internal partial class Janush : System.Windows.Forms.UserControl, Janusc
    {
        #region Images Constants

        /// <summary>
        /// Indexes into imageList1 for each node kind. Several kinds share one image, for example a
        /// collection and its items.
        /// </summary>
        private const int RootImage = 3;
        private const int DropDownsImage = 14;
        private const int TableImage = 4;
        private const int ColumnsImage = 5;
        private const int ColumnImage = 5;
        private const int ColumnSetsImage = 6;
        private const int ColumnSetImage = 6;
        private const int FormatConditionsImage = 13;
        private const int FormatConditionImage = 13;
        private const int SortKeysImage = 8;
        private const int SortKeyImage = 8;
        private const int GroupsImage = 9;
        private const int GroupImage = 9;
        private const int ChildTablesImage = 10;
        private const int PredefinedStylesImage = 11;
        private const int FormatStylesImage = 7;
        private const int FormatStyleImage = 7;
        private const int GroupHeaderTotalsImage = 9;
        private const int GroupHeaderTotalImage = 9;
        private const int StoredFiltersImage = 13;
        private const int StoredFilterImage = 13;
        private const int DropDownImage = 14;

        #endregion

        public Janush()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (this.components != null)
                    this.components.Dispose();

            base.Dispose(disposing);
        }

        #endregion

        #region Private fields

        private System.ComponentModel.IContainer components;
        private MultiColumnCombo cboLayouts;
        private System.Windows.Forms.Label lblLayout;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.TreeView treeView1;
        private Janus.Windows.GridEX.EditControls.MultiColumnCombo dropDownList;
        private GridEX gridEX;

        /// <summary>
        /// Tag of the selected tree node, or null. It is changed through the SelectedObject
        /// property so the editor follows it.
        /// </summary>
        private object selectedObject;
        /// <summary>
        /// Editor currently hosted in panel2. It is replaced and disposed only through the Editor
        /// property.
        /// </summary>
        private Janusi editor;

        /// <summary>
        /// Key under which SelectedObjectChanged handlers are kept in the component's Events list.
        /// </summary>
        private static readonly object selectedObjectChangedKey = new object();
        #endregion

        #region Events

        [Category("Action")]
        [Description("Occurs when the DataChanged property changed.")]
        public event EventHandler DataChanged;

        #region On Events
        protected virtual void OnDataChanged(EventArgs e)
        {
            if (this.DataChanged != null)
                this.DataChanged(this, e);
        }
        #endregion

        #region IGridEXDesigner Members

        /// <summary>
        /// Forwards to the public DataChanged, so subscribers through the interface and through the
        /// class share one delegate list.
        /// </summary>
        event EventHandler Janusc.DataChanged
        {
            add { this.DataChanged += value; }
            remove { this.DataChanged -= value; }
        }

        /// <summary>
        /// Handlers are stored by key rather than in a field; the SelectedObject setter looks them
        /// up to raise the event.
        /// </summary>
        event EventHandler Janusc.SelectedObjectChanged
        {
            add { this.Events.AddHandler(selectedObjectChangedKey, value); }
            remove { this.Events.RemoveHandler(selectedObjectChangedKey, value); }
        }
        #endregion

        #endregion

        #region Properties

        internal MultiColumnCombo DropDownList
        {
            get { return this.dropDownList; }
            set { this.dropDownList = value; }
        }

        GridEX Janusc.GridEX
        {
            get { return this.gridEX; }
            set
            {
                // Assigning the same grid again does nothing; any other value rebuilds the whole
                // designer.
                if (this.gridEX != value)
                {
                    this.gridEX = value;
                    this.SetupDesigner();
                }
            }
        }

        bool Janusc.IsDocumentValid()
        {
            // With no editor there is nothing pending, so the document counts as valid.
            return (this.editor == null) || this.editor.IsDocumentValid();
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Fills the layout picker with a "(none)" entry followed by every layout, nested child
        /// layouts included, bound as Value/Text pairs. The picker then selects the grid's current
        /// layout.
        /// </summary>
        private void FillLayouts()
        {
            System.Collections.ArrayList items = new ArrayList();
            // The null value lets a grid with no current layout show "(none)".
            items.Add(new GridEXValueListItem((object)null, "(none)", -1));
            this.AddLayouts(items, this.gridEX.Layouts, 0);
            this.cboLayouts.ValueMember = "Value";
            this.cboLayouts.DisplayMember = "Text";
            this.cboLayouts.DropDownList.SetDataBinding(items, "");
            this.cboLayouts.Value = this.gridEX.CurrentLayout;
            // Column 0 is made as wide as the combo minus a vertical scroll bar, so the list fits
            // without a horizontal scroll.
            this.cboLayouts.DropDownList.Columns[0].Width = this.cboLayouts.Width - SystemInformation.VerticalScrollBarWidth;

        }

        /// <summary>
        /// Depth-first walk: each layout is added and then its ChildLayouts, one level deeper. Each
        /// level indents by three spaces. For example, a top-level layout at position 1 with Key
        /// "Main" shows as "[1] - 'Main'", and its first child "Sub" shows as three spaces then
        /// "[0] - 'Sub'".
        /// </summary>
        private void AddLayouts(System.Collections.ArrayList items, GridEXLayoutCollection layouts, int padCount)
        {
            foreach (GridEXLayout layout in layouts)
            {
                items.Add(new GridEXValueListItem(layout, new string(' ', padCount * 3) + this.GetLayoutText(layouts.IndexOf(layout), layout), -1));
                this.AddLayouts(items, layout.ChildLayouts, padCount + 1);
            }
        }

        /// <summary>
        /// The index is the layout's position within its own collection, not within the flat list.
        /// </summary>
        private string GetLayoutText(int index, GridEXLayout layout)
        {
            return "[" + index + "] - '" + layout.Key + "'";
        }

        private void SetupDesigner()
        {
            // Drop-down grids have no layout picker, so the label and combo are hidden and
            // FillLayouts is skipped.
            if (this.gridEX is GridEXDropDown)
            {
                this.lblLayout.Visible = false;
                this.cboLayouts.Visible = false;
                this.lblTitle.Text = "Drop Down Designer";
            }
            else
            {
                this.lblLayout.Visible = true;
                this.cboLayouts.Visible = true;
                this.FillLayouts();
                this.lblTitle.Text = "GridEX Designer";
            }
            this.RefreshDesigner();
        }

        private void RefreshDesigner()
        {
            // Clearing the selection first disposes the current editor. If that editor reports
            // invalid, the clear is refused and the old object stays selected.
            this.SelectedObject = null;
            this.FillTree();
            // Selecting the root node goes through AfterSelect, which puts the grid itself into
            // the editor.
            this.SelectNode(this.gridEX);
        }

        private void SelectNode(object value)
        {
            this.SelectNode(this.treeView1.Nodes, value);
        }

        /// <summary>
        /// Depth-first search that stops at the first node whose Tag is the same reference as
        /// value. It selects that node, scrolls it into view and returns true. Returns false when
        /// no node matches.
        /// </summary>
        private bool SelectNode(System.Windows.Forms.TreeNodeCollection nodes, object value)
        {
            foreach (System.Windows.Forms.TreeNode node in nodes)
            {
                if (node.Tag == value)
                {
                    node.EnsureVisible();
                    this.treeView1.SelectedNode = node;
                    return true;
                }
                else if (this.SelectNode(node.Nodes, value))
                {
                    return true;
                }
            }
            return false;
        }

        private void FillTree()
        {
            this.treeView1.Nodes.Clear();
            this.treeView1.Nodes.Add(this.CreateNode(this.gridEX));
            // Setting the width to 0 and back puts the tree through a resize without changing its
            // final size.
            int width = treeView1.Width;
            this.treeView1.Width = 0;
            this.treeView1.Width = width;
        }

        /// <summary>
        /// Maps an object to its node builder and tags the node with it. The first matching type
        /// wins, so GridEXDropDown is tested before GridEX.
        /// </summary>
        private System.Windows.Forms.TreeNode CreateNode(object value)
        {
            System.Windows.Forms.TreeNode node = null;
            if (value is GridEXDropDown)
                node = this.CreateDropDownNode((GridEXDropDown)value);

            else if (value is GridEX)
                node = this.CreateGridEXNode((GridEX)value);

            else if (value is GridEXTable)
                node = this.CreateTableNode((GridEXTable)value);

            else if (value is GridEXColumnCollection)
                node = this.CreateColumnsNode((GridEXColumnCollection)value);

            else if (value is GridEXColumnSetCollection)
                node = this.CreateColumnSetsNode((GridEXColumnSetCollection)value);

            else if (value is GridEXFormatConditionCollection)
                node = this.CreateFormatConditionsNode((GridEXFormatConditionCollection)value);

            else if (value is GridEXGroupCollection)
                node = this.CreateGroupsNode((GridEXGroupCollection)value);

            else if (value is GridEXSortKeyCollection)
                node = this.CreateSortKeysNode((GridEXSortKeyCollection)value);

            else if (value is GridEXChildTableCollection)
                node = this.CreateChildTablesNode((GridEXChildTableCollection)value);

            else if (value is GridEXFormatStyleCollection)
                node = this.CreateFormatStylesNode((GridEXFormatStyleCollection)value);

            else if (value is GridEXDropDownCollection)
                node = this.CreateDropDownsNode((GridEXDropDownCollection)value);

            else if (value is GridEXFormatStyle)
                node = this.CreateFormatStyleNode((GridEXFormatStyle)value);

            else if (value is GridEXGroupHeaderTotalCollection)
                node = this.CreateGroupHeaderTotalsNode((GridEXGroupHeaderTotalCollection)value);

            else if (value is GridEXStoredFilterCollection)
                node = this.CreateStoredFiltersNode((GridEXStoredFilterCollection)value);

            // The Tag is what AfterSelect, SelectNode and FindNode later use to map nodes back to
            // objects.
            node.Tag = value;
            return node;
        }

        private System.Windows.Forms.TreeNode CreateFormatStyleNode(GridEXFormatStyle format)
        {
            System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(Janusp.GetName(this.gridEX, format), FormatStyleImage, FormatStyleImage);
            return node;
        }

        private System.Windows.Forms.TreeNode CreateStoredFiltersNode(GridEXStoredFilterCollection filters)
        {
            System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(
                Janusp.GetName(this.gridEX, filters), StoredFiltersImage, StoredFiltersImage);
            return node;
        }

        private System.Windows.Forms.TreeNode CreateGroupHeaderTotalsNode(GridEXGroupHeaderTotalCollection totals)
        {
            System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(
                Janusp.GetName(this.gridEX, totals), GroupHeaderTotalsImage, GroupHeaderTotalsImage);
            return node;
        }

        private System.Windows.Forms.TreeNode CreateDropDownNode(GridEXDropDown dropDown)
        {
            System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(Janusp.GetName(this.gridEX, dropDown), DropDownImage, DropDownImage);
            node.Nodes.Add(this.CreateNode(dropDown.Columns));
            node.Nodes.Add(this.CreateNode(dropDown.ColumnSets));
            node.Nodes.Add(this.CreateNode(dropDown.FormatConditions));
            node.Nodes.Add(this.CreateNode(dropDown.SortKeys));
            node.Nodes.Add(this.CreateNode(dropDown.Groups));
            return node;
        }

        /// <summary>
        /// The root node holds the root table, the format styles, the predefined styles and the
        /// drop-downs, and starts expanded.
        /// </summary>
        private System.Windows.Forms.TreeNode CreateGridEXNode(GridEX root)
        {
            try
            {
                System.Windows.Forms.TreeNode node =
                    new System.Windows.Forms.TreeNode(Janusp.GetName(root, this.gridEX), RootImage, RootImage);

                if (root.RootTable != null)
                {
                    node.Nodes.Add(this.CreateNode(root.RootTable));
                }
                else
                {
					// The placeholder has no Tag, so selecting it sets SelectedObject to null and
					// shows no editor.
					node.Nodes.Add(new System.Windows.Forms.TreeNode("RootTable - {null}", TableImage, TableImage));
                }
                node.Nodes.Add(this.CreateNode(root.FormatStyles));
                node.Nodes.Add(this.CreatePredefinedStylesNode(root));
                node.Nodes.Add(this.CreateNode(root.DropDowns));
                node.Expand();
                return node;
            }
            catch(Exception ex) 
            {
                // A failure while building the tree is shown in a message box and the root node
                // comes back as null.
                MessageBox.Show(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Groups 18 style nodes under one header. The header itself has no Tag, so selecting it
        /// shows no editor.
        /// </summary>
        private System.Windows.Forms.TreeNode CreatePredefinedStylesNode(GridEX root)
        {
			System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode("Predefined Styles", PredefinedStylesImage, PredefinedStylesImage);
            node.Nodes.Add(this.CreateNode(root.AlternatingRowFormatStyle));
            node.Nodes.Add(this.CreateNode(root.CardCaptionFormatStyle));
            node.Nodes.Add(this.CreateNode(root.CardColumnHeaderFormatStyle));
            node.Nodes.Add(this.CreateNode(root.FilterRowFormatStyle));
            node.Nodes.Add(this.CreateNode(root.FocusCellFormatStyle));
            node.Nodes.Add(this.CreateNode(root.GroupByBoxFormatStyle));
            node.Nodes.Add(this.CreateNode(root.GroupByBoxInfoFormatStyle));
            node.Nodes.Add(this.CreateNode(root.GroupRowFormatStyle));
            node.Nodes.Add(this.CreateNode(root.GroupTotalRowFormatStyle));
            node.Nodes.Add(this.CreateNode(root.HeaderFormatStyle));
            node.Nodes.Add(this.CreateNode(root.NewRowFormatStyle));
            node.Nodes.Add(this.CreateNode(root.PreviewRowFormatStyle));
            node.Nodes.Add(this.CreateNode(root.RowWithErrorsFormatStyle));
            node.Nodes.Add(this.CreateNode(root.RowFormatStyle));
            node.Nodes.Add(this.CreateNode(root.SelectedFormatStyle));
            node.Nodes.Add(this.CreateNode(root.SelectedInactiveFormatStyle));
            node.Nodes.Add(this.CreateNode(root.TableHeaderFormatStyle));
            node.Nodes.Add(this.CreateNode(root.TotalRowFormatStyle));
            return node;
        }

        /// <summary>
        /// A table gets eight collection children. ChildTables recurses into further table nodes,
        /// so nested tables appear at every depth.
        /// </summary>
        private System.Windows.Forms.TreeNode CreateTableNode(GridEXTable table)
        {
            System.Windows.Forms.TreeNode node =
                new System.Windows.Forms.TreeNode(Janusp.GetName(this.gridEX, table), TableImage, TableImage);

            node.Nodes.Add(this.CreateNode(table.Columns));
            node.Nodes.Add(this.CreateNode(table.ColumnSets));
            node.Nodes.Add(this.CreateNode(table.FormatConditions));
            node.Nodes.Add(this.CreateNode(table.SortKeys));
            node.Nodes.Add(this.CreateNode(table.Groups));
            node.Nodes.Add(this.CreateNode(table.GroupHeaderTotals));
            node.Nodes.Add(this.CreateNode(table.StoredFilters));
            node.Nodes.Add(this.CreateNode(table.ChildTables));

            node.Expand();
            return node;
        }

        private System.Windows.Forms.TreeNode CreateFormatStylesNode(GridEXFormatStyleCollection styles)
        {
            System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(
                Janusp.GetName(this.gridEX, styles), FormatStylesImage, FormatStylesImage);
            return node;
        }

        private System.Windows.Forms.TreeNode CreateDropDownsNode(GridEXDropDownCollection dropDowns)
        {
            System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(
                Janusp.GetName(this.gridEX, dropDowns), DropDownsImage, DropDownsImage);
            // Each drop-down gets its own subtree of five collection nodes; drop-downs have no
            // group header totals, stored filters or child tables.
            foreach (object value in dropDowns)
            {
                node.Nodes.Add(this.CreateNode(value));
            }

            return node;
        }

        /// <summary>
        /// Collection nodes such as this one get no child nodes. Only the DropDowns and ChildTables
        /// collections list their items in the tree.
        /// </summary>
        private System.Windows.Forms.TreeNode CreateColumnsNode(GridEXColumnCollection columns)
        {
            System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(
                Janusp.GetName(this.gridEX, columns), ColumnsImage, ColumnsImage);

            return node;
        }

        private System.Windows.Forms.TreeNode CreateColumnSetsNode(GridEXColumnSetCollection sets)
        {
            System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(
                Janusp.GetName(this.gridEX, sets), ColumnSetsImage, ColumnSetsImage);

            return node;
        }

        private System.Windows.Forms.TreeNode CreateFormatConditionsNode(GridEXFormatConditionCollection conditions)
        {
            System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(Janusp.GetName(this.gridEX, conditions), FormatConditionsImage, FormatConditionsImage);
            return node;
        }

        private System.Windows.Forms.TreeNode CreateSortKeysNode(GridEXSortKeyCollection keys)
        {
            System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(
                Janusp.GetName(this.gridEX, keys), SortKeysImage, SortKeysImage);

            return node;
        }

        private System.Windows.Forms.TreeNode CreateGroupsNode(GridEXGroupCollection groups)
        {
            System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(
                Janusp.GetName(this.gridEX, groups), GroupsImage, GroupsImage);

            return node;
        }

        private System.Windows.Forms.TreeNode CreateChildTablesNode(GridEXChildTableCollection tables)
        {
            System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(
                Janusp.GetName(this.gridEX, tables), ChildTablesImage, ChildTablesImage);

            foreach (object value in tables)
            {
                node.Nodes.Add(this.CreateNode(value));
            }
            return node;
        }

        /// <summary>
        /// A node without a Tag also yields null, which leaves panel2 without an editor.
        /// </summary>
        private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            if (this.treeView1.SelectedNode != null)
            {
                this.SelectedObject = this.treeView1.SelectedNode.Tag;
            }
            else
            {
                this.SelectedObject = null;
            }
        }

        /// <summary>
        /// Changing the selection validates the current editor first and silently keeps the old
        /// selection if it fails. Otherwise it stores the object, creates a fresh editor, shows it
        /// and raises SelectedObjectChanged.
        /// </summary>
        private object SelectedObject
        {
            get { return this.selectedObject; }
            set
            {
                if (this.selectedObject != value)
                {
                    if ((this.editor != null) && !this.editor.IsDocumentValid())
                    {
                        return;
                    }

                    this.selectedObject = value;
                    if (this.selectedObject == null)
                    {
                        this.Editor = null;
                    }
                    else if (!typeof(ICollection).IsAssignableFrom(this.selectedObject.GetType()))
                    {
                        // Any object that is not an ICollection gets a Janusd; collections get a
                        // Januse.
                        this.Editor = new Janusd();
                    }
                    else
                    {
                        this.Editor = new Januse();
                    }
                    this.ShowEditor();

                    // The event is raised only after the new editor is in place.
                    EventHandler handler = (EventHandler)this.Events[selectedObjectChangedKey];
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Same depth-first, reference-equality search as SelectNode, but it returns the node (or
        /// null) without selecting it.
        /// </summary>
        private System.Windows.Forms.TreeNode FindNode(
            System.Windows.Forms.TreeNodeCollection nodes, object value)
        {
            foreach (System.Windows.Forms.TreeNode node in nodes)
            {
                if (node.Tag == value)
                {
                    return node;
                }
                else
                {
                    System.Windows.Forms.TreeNode childNode = this.FindNode(node.Nodes, value);
                    if (childNode != null)
                    {
                        return childNode;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the children of the DropDowns node from the grid's current DropDowns, so
        /// drop-downs added or removed in an editor appear in the tree.
        /// </summary>
        private void RefreshDropDownNodes()
        {
            object value = this.selectedObject;
            System.Windows.Forms.TreeNode dropDownsNode = this.FindNode(this.treeView1.Nodes, this.gridEX.DropDowns);

            if (dropDownsNode != null)
            {
                // The new child nodes are new TreeNode objects, so the selection is cleared first
                // and then found again by Tag.
                this.treeView1.SelectedNode = null;
                dropDownsNode.Nodes.Clear();
                foreach (GridEXDropDown dd in this.gridEX.DropDowns)
                {
                    dropDownsNode.Nodes.Add(this.CreateNode(dd));
                }

                // The value was captured before rebuilding and is already stored in
                // selectedObject, so reselecting it leaves SelectedObject unchanged.
                this.treeView1.SelectedNode = this.FindNode(this.treeView1.Nodes, value);
            }
        }

        /// <summary>
        /// Swapping editors checks the old one is valid, unhooks its three events and disposes it.
        /// The new one is docked, given the selected node's image and object, hooked up and shown.
        /// Any exception goes to a message box.
        /// </summary>
        private Janusi Editor
        {
            get { return this.editor; }
            set
            {
                try
                {
                    if (this.editor != value)
                    {
                        if (this.editor != null)
                        {
                            // An invalid old editor stays in place and the new value is dropped.
                            if (!this.editor.IsDocumentValid())
                            {
                                return;
                            }

                            this.editor.RefreshRequired -= new System.EventHandler(this.editor_RefreshRequired);
                            this.editor.StructureChanged -= new System.EventHandler(this.editor_StructureChanged);
                            this.editor.DataChanged -= new System.EventHandler(this.editor_DataChanged);

                            // Leaving the drop-downs collection editor may have changed the set of
                            // drop-downs, so their tree nodes are rebuilt before the editor goes
                            // away.
                            if (this.editor.SelectedObject is GridEXDropDownCollection)
                            {
                                this.RefreshDropDownNodes();
                            }

                            ((System.Windows.Forms.Control)this.editor).Dispose();
                        }

                        this.editor = value;
                        if (this.editor != null)
                        {
                            ((System.Windows.Forms.Control)this.editor).Dock = System.Windows.Forms.DockStyle.Fill;

                            try
                            {
                                // With no selected node, or an index outside the image list, the
                                // exception is swallowed and the editor keeps its default image.
                                this.editor.Image = this.imageList1.Images[this.treeView1.SelectedNode.ImageIndex];
                            }
                            catch
                            {
                            }

                            // The object is handed over before the event handlers are attached.
                            this.editor.SelectedObject = this.SelectedObject;
                            this.editor.RefreshRequired += new System.EventHandler(this.editor_RefreshRequired);
                            this.editor.StructureChanged += new System.EventHandler(this.editor_StructureChanged);
                            this.editor.DataChanged += new System.EventHandler(this.editor_DataChanged);

                        }
                        this.ShowEditor();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Called from both property setters and from RefreshRequired. It re-docks the editor,
        /// passes it the current object again and adds it to panel2.
        /// </summary>
        private void ShowEditor()
        {
            if (this.editor != null)
            {
                ((System.Windows.Forms.Control)this.editor).Dock = System.Windows.Forms.DockStyle.Fill;
                this.editor.SelectedObject = this.SelectedObject;
                this.panel2.Controls.Add((System.Windows.Forms.Control)this.editor);
            }
        }

        private void editor_RefreshRequired(object sender, System.EventArgs e)
        {
            this.ShowEditor();
        }

        private void editor_DataChanged(object sender, System.EventArgs e)
        {
            this.OnDataChanged(e);
        }

        private void editor_StructureChanged(object sender, System.EventArgs e)
        {
            // A structure change also counts as a data change for listeners.
            this.OnDataChanged(System.EventArgs.Empty);

            // The tree is rebuilt around the same object. If that object is no longer in the tree,
            // for example after it was removed, selectedObject stays null and the root is selected
            // instead.
            object value = this.selectedObject;
            this.SelectedObject = null;
            this.FillTree();
            this.SelectNode(value);
            if (this.selectedObject == null)
            {
                this.SelectNode(this.gridEX);
            }
        }

        private void cboLayouts_ValueChanged(object sender, System.EventArgs e)
        {
            // Reacts only when the picked layout differs from the current one; a null pick means
            // "(none)".
            if (this.gridEX.CurrentLayout != (GridEXLayout)this.cboLayouts.Value)
            {
                if (((this.editor != null) && !this.Editor.IsDocumentValid()))
                {
                    return;
                }

                // The editor is closed before switching, so it cannot keep editing objects of the
                // old layout.
                this.Editor = null;
                if (this.gridEX.CurrentLayout != null)
                {
                    // Update is called on the outgoing layout before CurrentLayout is replaced.
                    this.gridEX.CurrentLayout.Update();
                }

                this.gridEX.CurrentLayout = (GridEXLayout)this.cboLayouts.Value;
                // The tree is rebuilt for the new layout and listeners are told the data changed.
                this.RefreshDesigner();
                this.OnDataChanged(System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Image 12 is set only by AfterExpand on the predefined-styles node; collapsing restores
        /// that node's normal image.
        /// </summary>
        private void treeView1_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            if (e.Node.ImageIndex == 12)
            {
                e.Node.ImageIndex = PredefinedStylesImage;
                e.Node.SelectedImageIndex = PredefinedStylesImage;
            }
        }

        private void treeView1_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // Only the predefined-styles node uses PredefinedStylesImage, so only it switches to
            // image 12 while expanded.
            if (e.Node.ImageIndex == PredefinedStylesImage)
            {
                e.Node.ImageIndex = 12;
                e.Node.SelectedImageIndex = 12;
            }
        }

        private void treeView1_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            // Cancelling here keeps the tree on the node whose editor holds invalid input.
            if ((this.editor != null) && !this.editor.IsDocumentValid())
            {
                e.Cancel = true;
            }
        }
        #endregion
    }
}
