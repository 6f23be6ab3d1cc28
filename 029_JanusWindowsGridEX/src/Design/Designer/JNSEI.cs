/*
 * Provides a designer page for a GridEX: a tree on the left mirrors the grid's structure, and a
 * property page on the right edits the object behind the selected node. Assigning the grid through
 * JNSCC.GridEX runs LoadData, which fills the layouts combo (except for a drop-down), rebuilds the
 * tree and selects the root node. Selecting a node raises AfterSelect, which sets SelectedItem;
 * that picks a page type, and the PropertyPanel setter swaps the hosted page. Pending edits gate
 * every change of node, page and layout through CommitChanges, and page edits are relayed outward
 * through DataChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Janus.Data;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX.Design.Designer
{
    [ToolboxItem(false)]
    internal class JNSEI : UserControl, JNSCC
    {
        private IContainer components;
        private Label label1;
        private Janus.Windows.GridEX.EditControls.MultiColumnCombo cboLayouts;
        private ImageList tvLayoutsImage;
        private Label label3;
        private Panel panel1;
        private Panel panContainer;
        private Splitter splitter1;
        private TreeView tvLayouts;
        private GridEX gridEX;
        /// <summary>
        /// The Tag object of the selected tree node. It is compared by reference everywhere, so
        /// reselecting after a rebuild only works if the same instances are still in the grid.
        /// </summary>
        private object _selectedObject;
        /// <summary>
        /// The page currently hosted in panContainer. The code also treats it as a Control, for
        /// docking, adding and disposing, so every IDesignerPage assigned here must be a Control.
        /// </summary>
        private IDesignerPage propertyPanel;
        /// <summary>
        /// Raised when a hosted page reports a data change, when the tree is refreshed at a page's
        /// request, and after the current layout is switched.
        /// </summary>
        public event EventHandler DataChanged;
        protected virtual void OnDataChanged(EventArgs e)
        {
            if (this.DataChanged != null)
            {
                this.DataChanged(this, e);
            }
        }
        internal JNSEI()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Key under which SelectTab handlers are stored in the control's Events list.
        /// </summary>
        private static readonly object SelectTabEvent = new object();
        /// <summary>
        /// Reloads only when a different grid reference is assigned, so setting the same grid again
        /// keeps the tree and page as they are.
        /// </summary>
        GridEX JNSCC.GridEX
        {
            get
            {
                return this.gridEX;
            }
            set
            {
                if (this.gridEX != value)
                {
                    this.gridEX = value;
                    this.LoadData();
                }
            }
        }

        void JNSCC.Unload()
        {
        }

        bool JNSCC.CommitChanges()
        {
            // With no page shown there is nothing pending, so the commit counts as successful.
            return this.propertyPanel == null || this.propertyPanel.CommitChanges();
        }

        private void LoadLayoutsCombo()
        {
            this.LoadLayoutsComboBoxData();
        }

        private void LoadLayoutsComboBoxData()
        {
            // The list starts with a "<None>" item whose value is null; choosing it sets the
            // grid's CurrentLayout to null.
            System.Collections.ArrayList listItems = new System.Collections.ArrayList();
            listItems.Add(new GridEXValueListItem(null, "<None>", -1));
            this.AddListItemForLayout(listItems, gridEX.Layouts, 0);
            this.cboLayouts.ValueMember = "Layout";
            this.cboLayouts.DisplayMember = "LayoutDisplay";
            this.cboLayouts.DropDownList.Columns.Clear();
            this.cboLayouts.DropDownList.Columns.Add("LayoutDisplay");
            this.cboLayouts.DropDownList.GridLines = GridLines.None;
            // The combo binds to the whole list, with Layout as the value and LayoutDisplay as the
            // single visible column.
            this.cboLayouts.DropDownList.SetDataBinding(listItems, "");
            // Setting Value here raises ValueChanged, but the handler's equality check against
            // CurrentLayout makes that a no-op during loading.
            this.cboLayouts.Value = gridEX.CurrentLayout;
            this.cboLayouts.DropDownList.ColumnAutoResize = true;
            this.cboLayouts.DropDownList.ColumnHeaders = InheritableBoolean.False;
        }

        /// <summary>
        /// Walks the layout tree depth first, so each child appears right under its parent.
        /// Example: root layouts with keys A and B, where A has child C, give "&lt;None&gt;", then
        /// A at indent 0, C indented 3 spaces, then B.
        /// </summary>
        private void AddListItemForLayout(System.Collections.ArrayList listItems, GridEXLayoutCollection layouts, int indent)
        {
            foreach (GridEXLayout layout in layouts)
            {
                // The index shown comes from the layout's own collection, so child layouts count
                // from 0 again under each parent.
                listItems.Add(new GridEXValueListItem(layout, new string(' ', indent * 3) + this.GetLayoutDisplay(layouts.IndexOf(layout), layout), -1));
                this.AddListItemForLayout(listItems, layout.ChildLayouts, indent + 1);
            }
        }

        private string GetLayoutDisplay(int index, GridEXLayout layout)
        {
            return "<" + index + ">Layout: " + layout.Key + ">";
        }

        /// <summary>
        /// A drop-down grid has no layouts picker; for it the combo and its label are hidden and
        /// never loaded.
        /// </summary>
        private void LoadData()
        {
            if (gridEX is GridEXDropDown)
            {
                label1.Visible = false;
                cboLayouts.Visible = false;
                label3.Text = "Properties of the selected item";
            }
            else
            {
                label1.Visible = true;
                cboLayouts.Visible = true;
                LoadLayoutsCombo();
                label3.Text = "Table structure and properties of the selected item";
            }
            LoadTreeView();
        }

        private void LoadTreeView()
        {
            // Clearing the selection first releases the current page, which commits its edits,
            // before the old nodes are thrown away.
            this.SelectedItem = null;
            this.LoadTreeViewNodes();
            // Selects the root node, which raises AfterSelect and so shows the grid's own page.
            this.SelectTreeNode(this.gridEX);
        }

        private void SelectTreeNode(object objSelect)
        {
            this.SelectTreeNode(tvLayouts.Nodes, objSelect);
        }

        /// <summary>
        /// Depth-first search by reference equality on Tag. It stops at the first match and returns
        /// true so the callers up the recursion stop too. It returns false, leaving the selection
        /// alone, when no node carries the object.
        /// </summary>
        private bool SelectTreeNode(TreeNodeCollection nodes, object objSelect)
        {
            foreach (TreeNode nod in nodes)
            {
                if (nod.Tag == objSelect)
                {
                    nod.EnsureVisible();
                    // Setting SelectedNode from code still raises BeforeSelect and AfterSelect, so
                    // this also updates SelectedItem and the page.
                    this.tvLayouts.SelectedNode = nod;
                    return true;
                }
                else
                {
                    if (this.SelectTreeNode(nod.Nodes, objSelect))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void LoadTreeViewNodes()
        {
            this.tvLayouts.Nodes.Clear();
            this.tvLayouts.Nodes.Add(this.GetTreeNode(this.gridEX));
            // Setting the width to 0 and then restoring it makes the tree view go through a resize
            // after its nodes are replaced.
            int width = this.tvLayouts.Width;
            this.tvLayouts.Width = 0;
            this.tvLayouts.Width = width;
        }

        /// <summary>
        /// Builds the node for one item by its runtime type and stores the item in Tag, which later
        /// drives page selection. Items of types not listed leave node null, so callers must pass
        /// only these types.
        /// </summary>
        private TreeNode GetTreeNode(object item)
        {
            TreeNode node = null;
            // GridEXDropDown is tested before GridEX because a drop-down can also be held as a
            // GridEX, as LoadData shows, and it needs its own flatter node shape.
            if (item is GridEXDropDown)
            {
                node = this.GetGridEXDropDownNode((GridEXDropDown)item);
            }
            else if (item is GridEX)
            {
                node = this.GetGridEXNode((GridEX)item);
            }
            else if (item is GridEXTable)
            {
                node = this.GetGridEXTableNode((GridEXTable)item);
            }
            else if (item is GridEXColumnCollection)
            {
                node = this.GetColumnsCollectionNode((GridEXColumnCollection)item);
            }
            else if (item is GridEXColumnSetCollection)
            {
                node = this.GetColumnSetsCollectionNode((GridEXColumnSetCollection)item);
            }
            else if (item is GridEXFormatConditionCollection)
            {
                node = this.GetFormatConditionsCollectionNode((GridEXFormatConditionCollection)item);
            }
            else if (item is GridEXGroupCollection)
            {
                node = this.GetGroupsCollectionNode((GridEXGroupCollection)item);
            }
            else if (item is GridEXSortKeyCollection)
            {
                node = this.GetSortKeysCollectionNode((GridEXSortKeyCollection)item);
            }
            else if (item is GridEXChildTableCollection)
            {
                node = this.GetChildTablesCollectionNode((GridEXChildTableCollection)item);
            }
            else if (item is GridEXFormatStyleCollection)
            {
                node = this.GetFormatStylesCollectionNode((GridEXFormatStyleCollection)item);
            }
            else if (item is GridEXDropDownCollection)
            {
                node = this.GetDropDownsCollectionNode((GridEXDropDownCollection)item);
            }
            else if (item is GridEXFormatStyle)
            {
                node = this.GetFormatStyleNode((GridEXFormatStyle)item);
            }
            else if (item is GridEXGroupHeaderTotalCollection)
            {
                node = this.GetGroupHeaderTotalsCollectionNode((GridEXGroupHeaderTotalCollection)item);
            }
            else if (item is GridEXStoredFilterCollection)
            {
                node = this.GetStoredFiltersCollectionNode((GridEXStoredFilterCollection)item);
            }
            else if (item is GridEXBuiltInTextList)
            {
                node = this.GetGridEXBuiltInTextListNode((GridEXBuiltInTextList)item);
            }
            else if (item is GridEXSelfReferencingSettings)
            {
                node = this.GetSelfReferencingSettingsNode((GridEXSelfReferencingSettings)item);
            }
            else if (item is GridEXCustomGroupCollection)
            {
                node = this.GetCustomGroupsCollectionNode((GridEXCustomGroupCollection)item);
            }
            // Every node built here is tagged. Nodes created directly with new TreeNode, such as
            // "[Appearance]" and "Gridex Properties", have no Tag, so selecting them shows no
            // page.
            node.Tag = item;
            return node;
        }

        private TreeNode GetFormatStyleNode(GridEXFormatStyle item)
        {
            // Image indices passed to TreeNode refer to positions in tvLayoutsImage as filled in
            // InitializeComponent.
            TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSCK.GetComponentName(this.gridEX, item), 7, 7);
            return node;
        }

        private TreeNode GetStoredFiltersCollectionNode(GridEXStoredFilterCollection item)
        {
            TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSCK.GetComponentName(this.gridEX, item), 13, 13);
            return node;
        }

        private TreeNode GetGridEXBuiltInTextListNode(GridEXBuiltInTextList item)
        {
            TreeNode node = new TreeNode("Built in Texts for multicolumn drop-down", 15, 15);
            return node;
        }

        private TreeNode GetSelfReferencingSettingsNode(GridEXSelfReferencingSettings item)
        {
            TreeNode node = new TreeNode("Hierarchical settings", 16, 16);
            return node;
        }

        private TreeNode GetGroupHeaderTotalsCollectionNode(GridEXGroupHeaderTotalCollection item)
        {
            TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSCK.GetComponentName(this.gridEX, item), 9, 9);
            return node;
        }

        /// <summary>
        /// A drop-down node lists its columns, its root table's column sets, conditions, sort keys
        /// and groups. It has no child tables or totals.
        /// </summary>
        private TreeNode GetGridEXDropDownNode(GridEXDropDown item)
        {
            TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSCK.GetComponentName(this.gridEX, item), 14, 14);
            node.Nodes.Add(this.GetTreeNode(item.Columns));
            node.Nodes.Add(this.GetTreeNode(item.RootTable.ColumnSets));
            node.Nodes.Add(this.GetTreeNode(item.FormatConditions));
            node.Nodes.Add(this.GetTreeNode(item.SortKeys));
            node.Nodes.Add(this.GetTreeNode(item.Groups));
            return node;
        }

        /// <summary>
        /// The root node for the grid, expanded so its top level is visible at once.
        /// </summary>
        private TreeNode GetGridEXNode(GridEX item)
        {
            try
            {
                TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSCK.GetComponentName(item, this.gridEX), 3, 3);
                // Without a root table there is nothing to bind structure to, so an untagged
                // "[Appearance]" node stands in and selecting it shows no page.
                if (item.RootTable != null)
                    node.Nodes.Add(this.GetTreeNode(item.RootTable));
                else
                    node.Nodes.Add(new TreeNode("[Appearance]", 4, 4));

                node.Nodes.Add(this.GetTreeNode(item.FormatStyles));
                node.Nodes.Add(this.GetGridEXPropertiesNode(item));
                node.Nodes.Add(this.GetTreeNode(item.DropDowns));
                node.Nodes.Add(this.GetTreeNode(item.BuiltInTexts));
                node.Expand();
                return node;
            }
            catch (Exception ex)
            {
                // A failure while building the tree is shown to the user. It then becomes a single
                // node named after the error, which GetTreeNode still tags with the grid, instead
                // of breaking the designer.
                MessageBox.Show(ex.ToString());
                return new TreeNode(ex.Message, 3, 3);
            }
        }

        /// <summary>
        /// Groups the grid's format styles under one node. The node is built directly, not through
        /// GetTreeNode, so it has no Tag, and its image 11 is what the expand and collapse handlers
        /// swap.
        /// </summary>
        private TreeNode GetGridEXPropertiesNode(GridEX grid)
        {
            TreeNode node = new TreeNode("Gridex Properties", 11, 11);
            node.Nodes.Add(this.GetTreeNode(grid.AlternatingRowFormatStyle));
            node.Nodes.Add(this.GetTreeNode(grid.CardCaptionFormatStyle));
            node.Nodes.Add(this.GetTreeNode(grid.CardColumnHeaderFormatStyle));
            node.Nodes.Add(this.GetTreeNode(grid.FilterRowFormatStyle));
            node.Nodes.Add(this.GetTreeNode(grid.FocusCellFormatStyle));
            node.Nodes.Add(this.GetTreeNode(grid.GroupByBoxFormatStyle));
            node.Nodes.Add(this.GetTreeNode(grid.GroupByBoxInfoFormatStyle));
            node.Nodes.Add(this.GetTreeNode(grid.GroupRowFormatStyle));
            node.Nodes.Add(this.GetTreeNode(grid.GroupTotalRowFormatStyle));
            node.Nodes.Add(this.GetTreeNode(grid.HeaderFormatStyle));
            node.Nodes.Add(this.GetTreeNode(grid.NewRowFormatStyle));
            node.Nodes.Add(this.GetTreeNode(grid.PreviewRowFormatStyle));
            node.Nodes.Add(this.GetTreeNode(grid.RowWithErrorsFormatStyle));
            node.Nodes.Add(this.GetTreeNode(grid.RowFormatStyle));
            node.Nodes.Add(this.GetTreeNode(grid.SelectedFormatStyle));
            node.Nodes.Add(this.GetTreeNode(grid.SelectedInactiveFormatStyle));
            node.Nodes.Add(this.GetTreeNode(grid.TableHeaderFormatStyle));
            node.Nodes.Add(this.GetTreeNode(grid.RowHeaderFormatStyle));
            node.Nodes.Add(this.GetTreeNode(grid.TotalRowFormatStyle));
            return node;
        }

        private TreeNode GetGridEXTableNode(GridEXTable item)
        {
            TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSCK.GetComponentName(this.gridEX, item), 4, 4);
            node.Nodes.Add(this.GetTreeNode(item.Columns));
            node.Nodes.Add(this.GetTreeNode(item.ColumnSets));
            node.Nodes.Add(this.GetTreeNode(item.FormatConditions));
            node.Nodes.Add(this.GetTreeNode(item.SortKeys));
            node.Nodes.Add(this.GetTreeNode(item.Groups));
            node.Nodes.Add(this.GetTreeNode(item.GroupHeaderTotals));
            node.Nodes.Add(this.GetTreeNode(item.StoredFilters));
            node.Nodes.Add(this.GetTreeNode(item.CustomGroups));
            node.Nodes.Add(this.GetTreeNode(item.SelfReferencingSettings));
            // Child tables recurse through GetChildTablesCollectionNode back into this method, so
            // the whole table hierarchy is built eagerly.
            node.Nodes.Add(this.GetTreeNode(item.ChildTables));
            node.Expand();
            return node;
        }

        private TreeNode GetFormatStylesCollectionNode(GridEXFormatStyleCollection item)
        {
            TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSCK.GetComponentName(this.gridEX, item), 7, 7);
            return node;
        }

        private TreeNode GetDropDownsCollectionNode(GridEXDropDownCollection item)
        {
            TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSCK.GetComponentName(this.gridEX, item), 14, 14);
            // Each drop-down becomes a full drop-down node; CreateDropDownNodes rebuilds exactly
            // these children after drop-downs change.
            foreach (object col in item)
            {
                node.Nodes.Add(this.GetTreeNode(col));
            }
            return node;
        }

        private TreeNode GetColumnsCollectionNode(GridEXColumnCollection item)
        {
            TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSCK.GetComponentName(this.gridEX, item), 5, 5);
            return node;
        }

        private TreeNode GetColumnSetsCollectionNode(GridEXColumnSetCollection item)
        {
            TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSCK.GetComponentName(this.gridEX, item), 6, 6);
            return node;
        }

        private TreeNode GetFormatConditionsCollectionNode(GridEXFormatConditionCollection item)
        {
            TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSCK.GetComponentName(this.gridEX, item), 13, 13);
            return node;
        }

        private TreeNode GetSortKeysCollectionNode(GridEXSortKeyCollection item)
        {
            TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSCK.GetComponentName(this.gridEX, item), 8, 8);
            return node;
        }

        private TreeNode GetCustomGroupsCollectionNode(GridEXCustomGroupCollection item)
        {
            TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSCK.GetComponentName(this.gridEX, item), 9, 9);
            return node;
        }

        private TreeNode GetGroupsCollectionNode(GridEXGroupCollection item)
        {
            TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSCK.GetComponentName(this.gridEX, item), 9, 9);
            return node;
        }

        private TreeNode GetChildTablesCollectionNode(GridEXChildTableCollection item)
        {
            TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSCK.GetComponentName(this.gridEX, item), 10, 10);
            // The collection is enumerated through its JanusCollectionBase view; each element is
            // expected to be a GridEXTable for GetTreeNode to handle it.
            foreach (object col in (JanusCollectionBase)item)
            {
                node.Nodes.Add(this.GetTreeNode(col));
            }
            return node;
        }

        /// <summary>
        /// Builds the layout: a title label on top, then a panel with the tree docked left, a
        /// splitter and panContainer filling the rest. The layouts combo and its label are anchored
        /// to the top right. The image list order set here is what the numeric image indices
        /// elsewhere refer to.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Janus.Windows.GridEX.Design.Designer.JNSEI));
            Janus.Windows.GridEX.GridEXLayout GridEXLayout_Layout_0 = new Janus.Windows.GridEX.GridEXLayout();
            this.tvLayoutsImage = new System.Windows.Forms.ImageList(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panContainer = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.tvLayouts = new System.Windows.Forms.TreeView();
            this.label1 = new System.Windows.Forms.Label();
            this.cboLayouts = new Janus.Windows.GridEX.EditControls.MultiColumnCombo();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboLayouts)).BeginInit();
            this.SuspendLayout();
            this.tvLayoutsImage.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("tvLayoutsImage.ImageStream")));
            this.tvLayoutsImage.TransparentColor = System.Drawing.Color.Magenta;
            this.tvLayoutsImage.Images.SetKeyName(0, "BullDoc.ico");
            this.tvLayoutsImage.Images.SetKeyName(1, "Bull.bmp");
            this.tvLayoutsImage.Images.SetKeyName(2, "BullPoint.bmp");
            this.tvLayoutsImage.Images.SetKeyName(3, "GridDoc.bmp");
            this.tvLayoutsImage.Images.SetKeyName(4, "Table.bmp");
            this.tvLayoutsImage.Images.SetKeyName(5, "ArrowS.bmp");
            this.tvLayoutsImage.Images.SetKeyName(6, "Column.bmp");
            this.tvLayoutsImage.Images.SetKeyName(7, "Condition.bmp");
            this.tvLayoutsImage.Images.SetKeyName(8, "Filter.bmp");
            this.tvLayoutsImage.Images.SetKeyName(9, "Function.bmp");
            this.tvLayoutsImage.Images.SetKeyName(10, "GroupTotal.bmp");
            this.tvLayoutsImage.Images.SetKeyName(11, "Library.bmp");
            this.tvLayoutsImage.Images.SetKeyName(12, "NewLibrary.bmp");
            this.tvLayoutsImage.Images.SetKeyName(13, "String.bmp");
            this.tvLayoutsImage.Images.SetKeyName(14, "Hierarchy.bmp");
            this.tvLayoutsImage.Images.SetKeyName(15, "DropDownIcon.bmp");
            this.tvLayoutsImage.Images.SetKeyName(16, "Graph.ico");
            this.label3.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(672, 25);
            this.label3.TabIndex = 3;
            this.label3.Text = "Table structure and properties of the selected item";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.panel1.Controls.Add(this.panContainer);
            this.panel1.Controls.Add(this.splitter1);
            this.panel1.Controls.Add(this.tvLayouts);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(4);
            this.panel1.Size = new System.Drawing.Size(672, 391);
            this.panel1.TabIndex = 4;
            this.panContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panContainer.Location = new System.Drawing.Point(216, 4);
            this.panContainer.Name = "panContainer";
            this.panContainer.Size = new System.Drawing.Size(452, 383);
            this.panContainer.TabIndex = 2;
            this.splitter1.BackColor = System.Drawing.SystemColors.Control;
            this.splitter1.Location = new System.Drawing.Point(208, 4);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(8, 383);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            this.tvLayouts.Dock = System.Windows.Forms.DockStyle.Left;
            this.tvLayouts.HideSelection = false;
            this.tvLayouts.ImageIndex = 0;
            this.tvLayouts.ImageList = this.tvLayoutsImage;
            this.tvLayouts.Location = new System.Drawing.Point(4, 4);
            this.tvLayouts.Name = "tvLayouts";
            this.tvLayouts.SelectedImageIndex = 0;
            this.tvLayouts.Size = new System.Drawing.Size(204, 383);
            this.tvLayouts.TabIndex = 0;
            this.tvLayouts.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.tvLayouts_AfterCollapse);
            this.tvLayouts.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvLayouts_AfterSelect);
            this.tvLayouts.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvLayouts_BeforeSelect);
            this.tvLayouts.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvLayouts_AfterExpand);
            this.label1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label1.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.label1.Location = new System.Drawing.Point(397, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Layouts";
            this.cboLayouts.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.cboLayouts.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;
            this.cboLayouts.ComboStyle = Janus.Windows.GridEX.ComboStyle.DropDownList;
            this.cboLayouts.ControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Flat;
            this.cboLayouts.ControlThemedAreas = Janus.Windows.GridEX.ControlThemedAreas.None;
            GridEXLayout_Layout_0.LayoutString = resources.GetString("GridEXLayout_Layout_0.LayoutString");
            this.cboLayouts.DesignTimeLayout = GridEXLayout_Layout_0;
            this.cboLayouts.FlatBorderColor = System.Drawing.SystemColors.ControlDark;
            this.cboLayouts.Location = new System.Drawing.Point(445, 2);
            this.cboLayouts.Name = "cboLayouts";
            this.cboLayouts.SelectedIndex = -1;
            this.cboLayouts.SelectedItem = null;
            this.cboLayouts.Size = new System.Drawing.Size(223, 20);
            this.cboLayouts.TabIndex = 0;
            this.cboLayouts.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.cboLayouts.UseCompatibleTextRendering = false;
            this.cboLayouts.VisualStyle = Janus.Windows.Common.VisualStyle.Office2003;
            this.cboLayouts.ValueChanged += new System.EventHandler(this.cboLayouts_ValueChanged);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cboLayouts);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label3);
            this.Name = "JNSEI";
            this.Size = new System.Drawing.Size(672, 416);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cboLayouts)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// A selected node without a Tag yields a null SelectedItem and so removes the page.
        /// </summary>
        private void tvLayouts_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (this.tvLayouts.SelectedNode != null)
                this.SelectedItem = this.tvLayouts.SelectedNode.Tag;
            else
                this.SelectedItem = null;

        }
        /// <summary>
        /// Assigning a different object chooses the page type: none for null, a dedicated page for
        /// the built-in text list, JNSBM for any object that is not an ICollection, and JNSFC for
        /// collections.
        /// </summary>
        private object SelectedItem
        {
            get
            {
                return _selectedObject;
            }
            set
            {
                if (this._selectedObject != value)
                {
                    this._selectedObject = value;
                    if (this._selectedObject == null)
                        this.PropertyPanel = null;
                    else if (this._selectedObject is GridEXBuiltInTextList)
                        // Built in texts.
                        this.PropertyPanel = new BuiltInTextListPage((GridEXBuiltInTextList)this._selectedObject);
                    else if (!typeof(System.Collections.ICollection).IsAssignableFrom(this._selectedObject.GetType()))
                        // Non list properties.
                        this.PropertyPanel = new JNSBM();
                    else
                        // Collection editor.
                        this.PropertyPanel = new JNSFC();
                    // Loads the chosen page into panContainer. BeforeSelect has already committed
                    // the old page for user selections, so the swap in PropertyPanel normally goes
                    // through.
                    this.LoadPropertyPanel();
                }
            }
        }

        /// <summary>
        /// Same reference search as SelectTreeNode, but it returns the node and leaves the
        /// selection untouched; it returns null when no node carries the tag.
        /// </summary>
        private TreeNode FindTreeNode(TreeNodeCollection nodes, object tag)
        {
            foreach (TreeNode nod in nodes)
            {
                if (nod.Tag == tag)
                    return nod;
                TreeNode sn = this.FindTreeNode(nod.Nodes, tag);
                if (sn != null)
                    return sn;
            }
            return null;
        }
        /// <summary>
        /// Rebuilds only the drop-down nodes under the DropDowns collection node, after that
        /// collection may have gained or lost members. It does nothing if that node is not in the
        /// tree.
        /// </summary>
        private void CreateDropDownNodes()
        {
            object item = this.SelectedItem;
            TreeNode node = this.FindTreeNode(this.tvLayouts.Nodes, this.gridEX.DropDowns);
            if (node != null)
            {
                // The selection is cleared before the children are removed so the tree is never
                // left with a selected node that has been discarded.
                this.tvLayouts.SelectedNode = null;
                node.Nodes.Clear();
                foreach (GridEXDropDown dd in this.gridEX.DropDowns)
                {
                    node.Nodes.Add(this.GetTreeNode(dd));
                }

                // Restores the previous selection by reference; if that object was a removed
                // drop-down, no node is found and the selection stays empty.
                this.tvLayouts.SelectedNode = this.FindTreeNode(this.tvLayouts.Nodes, item);
            }
        }
        private IDesignerPage PropertyPanel
        {
            get { return this.propertyPanel; }
            // Switching pages first commits the old one; if the commit fails the old page stays
            // and nothing else happens.
            set
            {
                try
                {
                    if (this.propertyPanel != value)
                    {
                        if (this.propertyPanel != null)
                        {
                            if (!this.propertyPanel.CommitChanges())
                                return;

                            // The old page is detached from the site and its three handlers are
                            // removed before it is disposed, so it raises no more events into this
                            // control.
                            this.propertyPanel.SetSite(null);
                            this.propertyPanel.SelectedObjectChanged -= new EventHandler(this.propertyPanel_SelectedObjectChanged);
                            this.propertyPanel.RefreshTree -= new EventHandler(this.propertyPanel_RefreshTree);
                            this.propertyPanel.DataChanged -= new EventHandler(this.propertyPanel_DataChanged);
                            // If the old page edited the drop-down collection, the drop-down nodes
                            // are rebuilt before the page goes away so the tree shows the added or
                            // removed drop-downs.
                            if (this.propertyPanel.SelectedObject is GridEXDropDownCollection)
                                this.CreateDropDownNodes();
                            ((Control)this.propertyPanel).Dispose();
                        }
                        this.propertyPanel = value;

                        if(this.propertyPanel != null)
                        {
                            // The new page shares the grid's design-time site, so its edits go
                            // through the same designer services as the grid.
                            this.propertyPanel.SetSite(this.gridEX.Site);
                            ((Control)this.propertyPanel).Dock = DockStyle.Fill;
                            try
                            {
                                // The page's image copies the selected node's icon; with no
                                // selected node the exception is swallowed and the image is left
                                // unset.
                                this.propertyPanel.ItemImage = this.tvLayoutsImage.Images[this.tvLayouts.SelectedNode.ImageIndex];
                            }
                            catch { }
                            this.propertyPanel.SelectedObject = this.SelectedItem;
                            this.propertyPanel.SelectedObjectChanged += new EventHandler(this.propertyPanel_SelectedObjectChanged);
                            this.propertyPanel.RefreshTree += new EventHandler(this.propertyPanel_RefreshTree);
                            this.propertyPanel.DataChanged += new EventHandler(this.propertyPanel_DataChanged);
                        }
                        // Any exception during the swap is shown in a message box, so a failing
                        // page does not break the designer.
                        this.LoadPropertyPanel();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Adds the page to panContainer and gives it the current selection; it is also called
        /// again whenever the page reports a new selected object.
        /// </summary>
        private void LoadPropertyPanel()
        {
            if(this.propertyPanel != null)
            {
                ((Control)this.propertyPanel).Dock = DockStyle.Fill;
                this.propertyPanel.SelectedObject = this.SelectedItem;
                this.panContainer.Controls.Add((Control)this.propertyPanel);
            }
        }

        private void propertyPanel_SelectedObjectChanged(object sender, EventArgs e)
        {
            this.LoadPropertyPanel();
        }

        private void propertyPanel_DataChanged(object sender, EventArgs e)
        {
            this.OnDataChanged(e);
        }

        /// <summary>
        /// Rebuilds the whole tree at the page's request while trying to keep the same object
        /// selected.
        /// </summary>
        private void propertyPanel_RefreshTree(object sender, EventArgs e)
        {
            this.OnDataChanged(EventArgs.Empty);
            object item = this.SelectedItem;
            // Clearing SelectedItem commits and disposes the current page before the nodes it
            // points into are replaced.
            this.SelectedItem = null;
            this.LoadTreeViewNodes();
            this.SelectTreeNode(item);

            // If the old object no longer has a node, for example because it was deleted, the grid
            // root is selected so a page is always shown.
            if (this.SelectedItem == null)
                this.SelectTreeNode(gridEX);
        }

        private void cboLayouts_ValueChanged(object sender, EventArgs e)
        {
            // Runs only for a real change of layout, which also filters out the programmatic
            // assignment made while loading the combo.
            if (gridEX.CurrentLayout != (GridEXLayout)this.cboLayouts.Value)
            {
                if(this.propertyPanel != null)
                {
                    if (!this.PropertyPanel.CommitChanges())
                        return;
                }
                this.PropertyPanel = null;
                // The layout being left is updated before CurrentLayout changes, presumably so
                // edits made in it are kept; the tree is then rebuilt for the new layout.
                if (gridEX.CurrentLayout != null)
                    gridEX.CurrentLayout.Update();

                this.gridEX.CurrentLayout = (GridEXLayout)this.cboLayouts.Value;
                this.LoadTreeView();
                this.OnDataChanged(EventArgs.Empty);
            }
        }

        private void tvLayouts_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Image 11 is the closed icon of the "Gridex Properties" node; expanding swaps it for
            // 12, and collapsing swaps it back.
            if (e.Node.ImageIndex == 11)
            {
                e.Node.ImageIndex = 12;
                e.Node.SelectedImageIndex = 12;
            }
        }

        private void tvLayouts_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            if(e.Node.ImageIndex == 12)
            {
                e.Node.ImageIndex = 11;
                e.Node.SelectedImageIndex = 11;
            }
        }

        /// <summary>
        /// A failed commit cancels the selection change, so the user stays on the page with the
        /// edits that could not be saved.
        /// </summary>
        private void tvLayouts_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (this.propertyPanel != null)
            {
                if (!this.propertyPanel.CommitChanges())
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Handlers are stored in the control's Events list under SelectTabEvent.
        /// </summary>
        event EventHandler JNSCC.SelectTab
        {
            add { this.Events.AddHandler(SelectTabEvent, value); }
            remove { this.Events.RemoveHandler(SelectTabEvent, value); }
        }
    }
}
