/*
 * Hosts a design surface for a GridEX: a tree on the left mirrors the grid's tables, collections
 * and format styles, and the panel on the right shows an editor for whichever tree node is
 * selected. Assigning the GridEX through the JNSE interface fills the layout combo (hidden for
 * drop-downs), rebuilds the tree and selects the grid's own node. Tree selection flows through
 * SetSelectedObject into SetCurrentDesigner, which asks the outgoing editor to commit before
 * swapping it, so a refused commit keeps the current editor. Editors report edits back through
 * DataChanged and RefreshTree, and this control re-raises them as its own DataChanged event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Reflection;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX.Design.Designer
{
	[ToolboxItem(false)]
	internal class JNSF : UserControl, JNSE
	{
		/// <summary>
		/// Key for the SelectTab handlers kept in the inherited Events list; one shared instance
		/// serves every control of this type.
		/// </summary>
		private static readonly object EventSelectTab = new object();
	    private System.ComponentModel.IContainer components;
		private Janus.Windows.GridEX.EditControls.MultiColumnCombo layoutCombo;
		private Label lblCurrentLayout;
		/// <summary>
		/// Backing delegate for DataChanged, combined and removed by hand in the event accessors.
		/// </summary>
		private EventHandler dataChanged;
	    private ImageList imageList;
		private Label lblMode;
		private Panel mainPanel;
		private Panel designerPanel;
		private Splitter splitter;
		private TreeView treeView;

		/// <summary>
		/// Only stored and returned through GetEditCombo and SetEditCombo; nothing else here reads
		/// it.
		/// </summary>
		private Janus.Windows.GridEX.EditControls.MultiColumnCombo editCombo;
		private GridEX gridEX;
		/// <summary>
		/// Object behind the selected tree node; null when the selected node has no Tag or no node
		/// is selected.
		/// </summary>
		private object selectedObject;
		/// <summary>
		/// Editor currently shown in designerPanel; it is also treated as a Control, so it is
		/// docked, added to the panel and disposed.
		/// </summary>
		private JNSA currentDesigner;

		internal JNSF()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
                this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		public event EventHandler DataChanged
		{
			add
			{
				this.dataChanged = (EventHandler)Delegate.Combine(this.dataChanged, value);
			}
			remove
			{
				this.dataChanged = (EventHandler)Delegate.Remove(this.dataChanged, value);
			}
		}
		
		protected virtual void OnDataChanged(EventArgs e)
		{
			if (this.dataChanged != null)
			{
				this.dataChanged(this, e);
			}
		}

		internal Janus.Windows.GridEX.EditControls.MultiColumnCombo GetEditCombo()
		{
			return this.editCombo;
		}

		internal void SetEditCombo(Janus.Windows.GridEX.EditControls.MultiColumnCombo combo)
		{
			this.editCombo = combo;
		}

		GridEX JNSE.GridEX
		{
			get
			{
				return this.gridEX;
			}
			set
			{
				// Comparison is by reference, so assigning the same grid again does not rebuild
				// the tree or reset the editor.
				if (this.gridEX != value)
				{
					this.gridEX = value;
					this.InitializeGridEX();
				}
			}
		}
		
		void JNSE.Unload()
		{
		}
		
		bool JNSE.CommitChanges()
		{
			// With no editor open there is nothing to save, so the commit succeeds.
			return ((this.currentDesigner == null) || this.currentDesigner.CommitChanges());
		}

		private void FillLayoutCombo()
		{
			ArrayList items = new ArrayList();
		    // The first entry has a null value, so choosing it sets CurrentLayout to null;
		    // LayoutCombo_ValueChanged checks for that null.
		    items.Add(new GridEXValueListItem(null, "Unsaved Layout", -1));
			this.AddLayouts(items, this.gridEX.Layouts, 0);

			this.layoutCombo.ValueMember = "Layout";
			this.layoutCombo.DisplayMember = "Tag";
			this.layoutCombo.DropDownList.SetDataBinding(items, "");
			// Runs after the items are bound, so the entry for the grid's current layout (or the
			// null entry) is the one selected.
			this.layoutCombo.Value = this.gridEX.CurrentLayout;
			// Makes the single column fill the drop-down, leaving room for a vertical scroll bar.
			this.layoutCombo.DropDownList.Columns[0].Width = this.layoutCombo.Width - SystemInformation.VerticalScrollBarWidth;
		}

		/// <summary>
		/// Flattens the layout tree depth first, each child straight after its parent and indented
		/// three spaces per level; a child layout at level 1 keyed "Detail" at index 0 shows as "
		/// #0 - [Detail]".
		/// </summary>
		private void AddLayouts(ArrayList items, GridEXLayoutCollection layouts, int level)
		{
			foreach (GridEXLayout layout in layouts)
			{
				items.Add(new GridEXValueListItem(layout, new string(' ', level * 3) + this.GetLayoutCaption(layouts.IndexOf(layout), layout), -1));
				this.AddLayouts(items, layout.ChildLayouts, level + 1);
			}
		}

		private string GetLayoutCaption(int index, GridEXLayout layout)
		{
			// Index 2 with key "Main" gives "#2 - [Main]"; the index is the position within the
			// layout's own collection, not in the flattened list.
			return ("#" + index) + " - [" + layout.Key + "]";
		}

		private void InitializeGridEX()
		{
			if (this.gridEX is GridEXDropDown)
			{
				this.lblCurrentLayout.Visible = false;
				this.layoutCombo.Visible = false;
				this.lblMode.Text = " DropDown List Design Mode";
			}
			else
			{
				this.lblCurrentLayout.Visible = true;
				this.layoutCombo.Visible = true;
				this.FillLayoutCombo();
				this.lblMode.Text = " UI Design Mode";
			}
			// Runs in both branches, so any grid assignment drops the old editor and reselects the
			// root node.
			this.ResetDesigner();
		}

		private void ResetDesigner()
		{
			this.SetSelectedObject(null);
			this.BuildTree();
			this.SelectNode(this.gridEX);
		}

		private void SelectNode(object tag)
		{
			this.SelectNode(this.treeView.Nodes, tag);
		}

		/// <summary>
		/// Searches depth first and compares Tag by reference; setting SelectedNode raises
		/// AfterSelect, which is how the matching object reaches SetSelectedObject.
		/// </summary>
		private bool SelectNode(TreeNodeCollection nodes, object tag)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Tag == tag)
				{
					node.EnsureVisible();
					this.treeView.SelectedNode = node;
					return true;
				}
				if (this.SelectNode(node.Nodes, tag))
				{
					return true;
				}
			}
			return false;
		}

		private void BuildTree()
		{
			this.treeView.Nodes.Clear();
			this.treeView.Nodes.Add(this.CreateNode(this.gridEX));
			// Setting the width to zero and back makes the tree go through a size change after its
			// nodes are replaced.
			int width = this.treeView.Width;
			this.treeView.Width = 0;
			this.treeView.Width = width;
		}

		/// <summary>
		/// Dispatches on the runtime type of the object. The drop-down test comes before the GridEX
		/// test so a drop-down never takes the grid branch. Every node built here gets the object
		/// as its Tag, which SelectNode, FindNode and AfterSelect depend on.
		/// </summary>
		private TreeNode CreateNode(object item)
		{
			TreeNode node = null;
			if (item is GridEXDropDown)
			{
				node = this.CreateDropDownNode((GridEXDropDown)item);
			}
			else if (item is GridEX)
			{
				node = this.CreateGridNode((GridEX)item);
			}
			else if (item is GridEXTable)
			{
				node = this.CreateTableNode((GridEXTable)item);
			}
			else if (item is GridEXColumnCollection)
			{
				node = this.CreateColumnsNode((GridEXColumnCollection)item);
			}
			else if (item is GridEXColumnSetCollection)
			{
				node = this.CreateColumnSetsNode((GridEXColumnSetCollection)item);
			}
			else if (item is GridEXFormatConditionCollection)
			{
				node = this.CreateFormatConditionsNode((GridEXFormatConditionCollection)item);
			}
			else if (item is GridEXGroupCollection)
			{
				node = this.CreateGroupsNode((GridEXGroupCollection)item);
			}
			else if (item is GridEXSortKeyCollection)
			{
				node = this.CreateSortKeysNode((GridEXSortKeyCollection)item);
			}
			else if (item is GridEXChildTableCollection)
			{
				node = this.CreateChildTablesNode((GridEXChildTableCollection)item);
			}
			else if (item is GridEXFormatStyleCollection)
			{
				node = this.CreateFormatStylesNode((GridEXFormatStyleCollection)item);
			}
			else if (item is GridEXDropDownCollection)
			{
				node = this.CreateDropDownsNode((GridEXDropDownCollection)item);
			}
			else if (item is GridEXFormatStyle)
			{
				node = this.CreateFormatStyleNode((GridEXFormatStyle)item);
			}
			else if (item is GridEXGroupHeaderTotalCollection)
			{
				node = this.CreateGroupHeaderTotalsNode((GridEXGroupHeaderTotalCollection)item);
			}
			else if (item is GridEXStoredFilterCollection)
			{
				node = this.CreateStoredFiltersNode((GridEXStoredFilterCollection)item);
			}
			else if (item is GridEXBuiltInTextList)
			{
				node = this.CreateBuiltInTextsNode((GridEXBuiltInTextList)item);
			}
			node.Tag = item;
			return node;
		}
		
		private TreeNode CreateFormatStyleNode(GridEXFormatStyle style)
		{
			TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSBA.a(this.gridEX, style), 7, 7);
			return node;
		}
		
		private TreeNode CreateStoredFiltersNode(GridEXStoredFilterCollection filters)
		{
			TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSBA.a(this.gridEX, filters), 13, 13);
			return node;
		}
		
		private TreeNode CreateBuiltInTextsNode(GridEXBuiltInTextList texts)
		{
			TreeNode node = new TreeNode("Builtin Texts List", 15, 15);
			return node;
		}
		
		private TreeNode CreateGroupHeaderTotalsNode(GridEXGroupHeaderTotalCollection totals)
		{
			TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSBA.a(this.gridEX, totals), 9, 9);
			return node;
		}
		
		private TreeNode CreateDropDownNode(GridEXDropDown dropDown)
		{
			TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSBA.a(this.gridEX, dropDown), 14, 14);
			// Drop-down nodes get five child collections; unlike table nodes they have no group
			// header totals, stored filters or child tables.
			node.Nodes.Add(this.CreateNode(dropDown.Columns));
			node.Nodes.Add(this.CreateNode(dropDown.ColumnSets));
			node.Nodes.Add(this.CreateNode(dropDown.FormatConditions));
			node.Nodes.Add(this.CreateNode(dropDown.SortKeys));
			node.Nodes.Add(this.CreateNode(dropDown.Groups));
			return node;
		}
		
		private TreeNode CreateGridNode(GridEX grid)
		{
			// Any failure while reading the grid is shown in a message box and replaced by a
			// single node holding the message, so the tree still gets a root.
			try
			{
			TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSBA.a(grid, this.gridEX), 3, 3);
			if (grid.RootTable != null)
			{
				node.Nodes.Add(this.CreateNode(grid.RootTable));
			}
			else
			{
			    // Built directly instead of through CreateNode, so it has no Tag; selecting it
			    // clears the editor.
			    node.Nodes.Add(new TreeNode("<No Root Table Defined>", 4, 4));
			}
			node.Nodes.Add(this.CreateNode(grid.FormatStyles));
			node.Nodes.Add(this.CreateStylesNode(grid));
			node.Nodes.Add(this.CreateNode(grid.DropDowns));
			node.Nodes.Add(this.CreateNode(grid.BuiltInTexts));
			node.Expand();
			return node;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return new TreeNode(ex.Message, 3, 3);
			}
		}
		
		/// <summary>
		/// A grouping node with no Tag, so selecting it shows no editor. Its image index 11 is
		/// swapped with 12 by the expand and collapse handlers. Each child is one of the grid's
		/// format style properties.
		/// </summary>
		private TreeNode CreateStylesNode(GridEX grid)
		{
			TreeNode node = new TreeNode("Styles/Appearance", 11, 11);
			node.Nodes.Add(this.CreateNode(grid.AlternatingRowFormatStyle));
			node.Nodes.Add(this.CreateNode(grid.CardCaptionFormatStyle));
			node.Nodes.Add(this.CreateNode(grid.CardColumnHeaderFormatStyle));
			node.Nodes.Add(this.CreateNode(grid.FilterRowFormatStyle));
			node.Nodes.Add(this.CreateNode(grid.FocusCellFormatStyle));
			node.Nodes.Add(this.CreateNode(grid.GroupByBoxFormatStyle));
			node.Nodes.Add(this.CreateNode(grid.GroupByBoxInfoFormatStyle));
			node.Nodes.Add(this.CreateNode(grid.GroupRowFormatStyle));
			node.Nodes.Add(this.CreateNode(grid.GroupTotalRowFormatStyle));
			node.Nodes.Add(this.CreateNode(grid.HeaderFormatStyle));
			node.Nodes.Add(this.CreateNode(grid.NewRowFormatStyle));
			node.Nodes.Add(this.CreateNode(grid.PreviewRowFormatStyle));
			node.Nodes.Add(this.CreateNode(grid.RowWithErrorsFormatStyle));
			node.Nodes.Add(this.CreateNode(grid.RowFormatStyle));
			node.Nodes.Add(this.CreateNode(grid.SelectedFormatStyle));
			node.Nodes.Add(this.CreateNode(grid.SelectedInactiveFormatStyle));
			node.Nodes.Add(this.CreateNode(grid.TableHeaderFormatStyle));
			node.Nodes.Add(this.CreateNode(grid.TotalRowFormatStyle));
			return node;
		}
		
		private TreeNode CreateTableNode(GridEXTable table)
		{
			TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSBA.a(this.gridEX, table), 4, 4);
			node.Nodes.Add(this.CreateNode(table.Columns));
			node.Nodes.Add(this.CreateNode(table.ColumnSets));
			node.Nodes.Add(this.CreateNode(table.FormatConditions));
			node.Nodes.Add(this.CreateNode(table.SortKeys));
			node.Nodes.Add(this.CreateNode(table.Groups));
			node.Nodes.Add(this.CreateNode(table.GroupHeaderTotals));
            node.Nodes.Add(this.CreateNode(table.StoredFilters));
			// Each child table goes back through CreateNode into CreateTableNode, so the whole
			// table hierarchy appears as nested nodes.
			node.Nodes.Add(this.CreateNode(table.ChildTables));
			node.Expand();
			return node;
		}
		
		private TreeNode CreateFormatStylesNode(GridEXFormatStyleCollection styles)
		{
			TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSBA.a(this.gridEX, styles), 7, 7);
			return node;
		}
		
		private TreeNode CreateDropDownsNode(GridEXDropDownCollection dropDowns)
		{
			TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSBA.a(this.gridEX, dropDowns), 14, 14);
			// Drop-downs are listed under their collection node; RefreshDropDownNodes rebuilds
			// exactly these children.
			foreach (object dropDown in dropDowns)
			{
				node.Nodes.Add(this.CreateNode(dropDown));
			}
			return node;
		}
		
		private TreeNode CreateColumnsNode(GridEXColumnCollection columns)
		{
			TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSBA.a(this.gridEX, columns), 5, 5);
			return node;
		}
		
		private TreeNode CreateColumnSetsNode(GridEXColumnSetCollection columnSets)
		{
			TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSBA.a(this.gridEX, columnSets), 6, 6);
			return node;
		}
		
		private TreeNode CreateFormatConditionsNode(GridEXFormatConditionCollection conditions)
		{
			TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSBA.a(this.gridEX, conditions), 13, 13);
			return node;
		}
		
		private TreeNode CreateSortKeysNode(GridEXSortKeyCollection sortKeys)
		{
			TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSBA.a(this.gridEX, sortKeys), 8, 8);
			return node;
		}
		
		private TreeNode CreateGroupsNode(GridEXGroupCollection groups)
		{
			TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSBA.a(this.gridEX, groups), 9, 9);
			return node;
		}
		
		private TreeNode CreateChildTablesNode(GridEXChildTableCollection childTables)
		{
			TreeNode node = new TreeNode(Janus.Windows.GridEX.Internal.JNSBA.a(this.gridEX, childTables), 10, 10);
			foreach(object childTable in childTables)
			{
				node.Nodes.Add(this.CreateNode(childTable));
			}
			return node;
		}

		/// <summary>
		/// Builds the controls: the mode label docked at the top, and under it the main panel with
		/// the tree on the left, a splitter, and the editor panel filling the rest. The layout
		/// combo and its label are anchored top right over the header. Tree images come from the
		/// embedded resources, and the combo's column layout comes from a layout string. The tree's
		/// select, expand and collapse events are wired here.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JNSF));
			GridEXLayout layout = new GridEXLayout();
            this.imageList = new ImageList(this.components);
			this.lblMode = new Label();
			this.mainPanel = new Panel();
			this.designerPanel = new Panel();
			this.splitter = new Splitter();
			this.treeView = new TreeView();
			this.layoutCombo = new Janus.Windows.GridEX.EditControls.MultiColumnCombo();
			this.lblCurrentLayout = new Label();
			this.mainPanel.SuspendLayout();
			base.SuspendLayout();
			this.imageList.ColorDepth = ColorDepth.Depth8Bit;
			this.imageList.ImageSize = new Size(16, 16);
			this.imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
			this.imageList.TransparentColor = Color.Transparent;
			this.lblMode.BackColor = SystemColors.ControlDark;
			this.lblMode.Dock = DockStyle.Top;
			this.lblMode.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblMode.ForeColor = SystemColors.ControlLightLight;
			this.lblMode.Name = "lblMode";
			this.lblMode.Size = new Size(0x2a0, 0x18);
			this.lblMode.TabIndex = 3;
			this.lblMode.Text = " UI Design Mode";
			this.lblMode.TextAlign = ContentAlignment.MiddleLeft;
		    this.mainPanel.Controls.AddRange(new Control[] { this.designerPanel, this.splitter, this.treeView });
			this.mainPanel.Dock = DockStyle.Fill;
            this.mainPanel.DockPadding.All = 4;
			this.mainPanel.Location = new Point(0, 0x18);
			this.mainPanel.Name = "panel1";
			this.mainPanel.Size = new Size(0x2a0, 0x188);
			this.mainPanel.TabIndex = 4;
			this.designerPanel.Dock = DockStyle.Fill;
			this.designerPanel.Location = new Point(0xd8, 4);
			this.designerPanel.Name = "UIDesignerPanel";
			this.designerPanel.Size = new Size(0x1c4, 0x180);
			this.designerPanel.TabIndex = 2;
			this.splitter.Location = new Point(0xd0, 4);
			this.splitter.Name = "splitter1";
			this.splitter.Size = new Size(8, 0x180);
			this.splitter.TabIndex = 1;
			this.splitter.TabStop = false;
			this.treeView.Dock = DockStyle.Left;
			this.treeView.HideSelection = false;
			this.treeView.ImageList = this.imageList;
			this.treeView.Location = new Point(4, 4);
			this.treeView.Name = "UITreeView";
			this.treeView.Size = new Size(0xcc, 0x180);
			this.treeView.TabIndex = 0;
			this.treeView.AfterExpand += new TreeViewEventHandler(this.TreeView_AfterExpand);
			this.treeView.AfterCollapse += new TreeViewEventHandler(this.TreeView_AfterCollapse);
			this.treeView.AfterSelect += new TreeViewEventHandler(this.TreeView_AfterSelect);
			this.treeView.BeforeSelect += new TreeViewCancelEventHandler(this.TreeView_BeforeSelect);
			this.layoutCombo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.layoutCombo.BorderStyle = BorderStyle.Flat;
			this.layoutCombo.ComboStyle = ComboStyle.DropDownList;
			this.layoutCombo.ControlStyle.ButtonAppearance = ButtonAppearance.Flat;
			this.layoutCombo.ControlThemedAreas = ControlThemedAreas.None;
			layout.LayoutString = "<GridEXLayoutData><RootTable><DataSourceInfo Key=\"\" FormatStylesStr=\"\" CardCap" +
			                 "tionFormatStyleStr=\"_Format0ADde1eac00b4Softe1eac00b4GridEXe1eac00b4Headere1ea" +
			                 "c00b4FormatStylee1eac00b4Fonte1eac00b4GroupTotalFormatStyle\" GroupHeaderFormat" +
			                 "Style=\"\" GroupRowFormatStyle=\"_Format3ADde1eac00b4Softe1eac00b4GridEXe1eac00b4" +
			                 "rowTablee1eac00b4Grouplabele1eac00b4FormatStyle\" GroupTotalFormatStyle=\"\" Head" +
			                 "erFormatStyle=\"_Format4ADde1eac00b4Softe1eac00b4GridEXe1eac00b4ColumnHeadere1ea" +
			                 "c00b4FormatStylee1eac00b4Fonte1eac00b4GroupTotalFormatStyle\" NewRowFormatStyle=" +
			                 "\"\" SelectedFormatStyle=\"\" SelectedInactiveFormatStyle=\"\" PreviewRowFormatStyl" +
			                 "e=\"\" RowWithErrorsFormatStyle=\"\" TableHeaderText=\"\" FilterRowPromptText=\"Type h" +
			                 "ere to filter\" TotalRowText=\"Total\" TableHeaderFilterPromptText=\"Type to filte" +
			                 "r\" GroupByBoxVisible=\"False\" GroupByBoxCaption=\"Drag a column header here to gr" +
			                 "oup by that column.\" AllowColumnDrag=\"False\" CardColumnHeaderFormatStyle=\"\" Al" +
			                 "lowCellWithAutoExpand=\"False\" CardEmptySpaceFormatStyle=\"_Format5ADde1eac00b4S" +
			                 "oftee1eac00b4GridEXCardDesignere1eac00b4CardCaptionFormatStyle\" CardBorders=\"Si" +
			                 "ngle\"><RowFormatStyle BackColor=\"White\" /><HeaderFormatStyle BackColor=\"Control" +
			                 "\" /><CardCaptionFormatStyle BackColor=\"White\" /><GroupRowFormatStyle BackColor=" +
			                 "\"Gainsboro\" /><FontStyleFormatStyle BackColor=\"Control\" /><CardEmptySpaceFormat" +
			                 "Style BackColor=\"White\" /><GroupTotalFormatStyle BackColor=\"Control\" /><CardColu" +
			                 "mnHeaderFormatStyle BackColor=\"White\" /></DataSourceInfo></RootTable>";
			this.layoutCombo.DesignTimeLayout = layout;
			this.layoutCombo.FlatBorderColor = SystemColors.ControlDark;
			this.layoutCombo.Location = new Point(0x1be, 4);
			this.layoutCombo.Name = "GridEXLayout";
			this.layoutCombo.Size = new Size(0xde, 20);
			this.layoutCombo.TabIndex = 0;
			this.layoutCombo.TextAlignment = TextAlignment.Near;
			this.layoutCombo.ControlThemedAreas = ControlThemedAreas.None;
			this.layoutCombo.ValueChanged += new EventHandler(this.LayoutCombo_ValueChanged);
			this.lblCurrentLayout.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.lblCurrentLayout.AutoSize = true;
			this.lblCurrentLayout.BackColor = SystemColors.ControlDark;
			this.lblCurrentLayout.ForeColor = SystemColors.ControlLightLight;
			this.lblCurrentLayout.Location = new Point(0x194, 7);
			this.lblCurrentLayout.Name = "lblCurrentLayout";
			this.lblCurrentLayout.Size = new Size(0x29, 13);
			this.lblCurrentLayout.TabIndex = 0;
			this.lblCurrentLayout.Text = "Layout";
            this.Controls.AddRange(new Control[] { this.lblCurrentLayout, this.layoutCombo, this.mainPanel, this.lblMode });
			base.Name = "JNSF";
			base.Size = new Size(0x2a0, 0x1a0);
			this.mainPanel.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (this.treeView.SelectedNode != null)
			{
				// The node's Tag may be null, as for the styles grouping node or the no-root-table
				// placeholder, which leaves no editor open.
				this.SetSelectedObject(this.treeView.SelectedNode.Tag);
			}
			else
			{
				this.SetSelectedObject(null);
			}
		}

		private object GetSelectedObject()
		{
			return this.selectedObject;
		}

		private void SetSelectedObject(object value)
		{
			if (this.selectedObject != value)
			{
                this.selectedObject = value;
				if (this.selectedObject == null)
				{
					this.SetCurrentDesigner(null);
				}
				else if (this.selectedObject is GridEXBuiltInTextList)
				{
					this.SetCurrentDesigner(new JNSB((GridEXBuiltInTextList)this.selectedObject));
				}
				else if (!typeof(ICollection).IsAssignableFrom(this.selectedObject.GetType()))
				{
					this.SetCurrentDesigner(new JNSI());
				}
				else
				{
					this.SetCurrentDesigner(new JNSC());
				}
				// SetCurrentDesigner shows the new editor too, but this call also covers a new
				// selection that leaves the same editor in place.
				this.ShowCurrentDesigner();
			}
		}

		private TreeNode FindNode(TreeNodeCollection nodes, object tag)
		{
			foreach (TreeNode node in nodes)
			{
				// Tags are compared by reference, so an object that was rebuilt instead of reused
				// is not found.
				if (node.Tag == tag)
				{
					return node;
				}
				TreeNode found = this.FindNode(node.Nodes, tag);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		private void RefreshDropDownNodes()
		{
            // The selection is saved first because clearing SelectedNode and removing the child
            // nodes both lose it.
            object selected = this.selectedObject;
		    TreeNode dropDownsNode = this.FindNode(this.treeView.Nodes, this.gridEX.DropDowns);
		    if (dropDownsNode != null)
			{
				this.treeView.SelectedNode = null;
				dropDownsNode.Nodes.Clear();
				foreach (GridEXDropDown dropDown in this.gridEX.DropDowns)
				{
					dropDownsNode.Nodes.Add(this.CreateNode(dropDown));
				}
				// If the saved object is no longer among the nodes, FindNode returns null and the
				// tree ends with nothing selected.
				this.treeView.SelectedNode = this.FindNode(this.treeView.Nodes, selected);
			}
		}
		
		private JNSA GetCurrentDesigner()
		{
			return this.currentDesigner;
		}
		
		private void SetCurrentDesigner(JNSA designer)
		{
			try
			{
				if (this.currentDesigner != designer)
				{
					if (this.currentDesigner != null)
					{
						// A refused commit returns before anything changes, so the old editor
						// stays open and subscribed.
						if (!this.currentDesigner.CommitChanges())
						{
							return;
						}
						this.currentDesigner.SetSite(null);
						this.currentDesigner.SelectedObjectChanged -= new EventHandler(this.Designer_SelectedObjectChanged);
						this.currentDesigner.RefreshTree -= new EventHandler(this.Designer_RefreshTree);
						this.currentDesigner.DataChanged -= new EventHandler(this.Designer_DataChanged);
						// The outgoing editor may have added or removed drop-downs, so their nodes
						// are rebuilt before it is disposed.
						if (this.currentDesigner.SelectedObject is GridEXDropDownCollection)
						{
							this.RefreshDropDownNodes();
						}
                    	((Control)this.currentDesigner).Dispose();
					}
					this.currentDesigner = designer;
					if (this.currentDesigner != null)
					{
						// The editor takes the grid's site, while the outgoing one was given a
						// null site above.
						this.currentDesigner.SetSite(this.gridEX.Site);
						((Control)this.currentDesigner).Dock = DockStyle.Fill;
						try
						{
							// Copies the selected node's icon; if no node is selected or the index
							// has no image, the exception is ignored and ItemImage is not set.
							this.currentDesigner.ItemImage = this.imageList.Images[this.treeView.SelectedNode.ImageIndex];
						}
						catch
						{
						}
						this.currentDesigner.SelectedObject = this.GetSelectedObject();
						// Handlers are attached after SelectedObject is assigned, so anything
						// raised during that assignment does not reach this control.
						this.currentDesigner.SelectedObjectChanged += new EventHandler(this.Designer_SelectedObjectChanged);
						this.currentDesigner.RefreshTree += new EventHandler(this.Designer_RefreshTree);
						this.currentDesigner.DataChanged += new EventHandler(this.Designer_DataChanged);
					}
					this.ShowCurrentDesigner();
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}
		
		private void ShowCurrentDesigner()
		{
			if (this.currentDesigner != null)
			{
				((Control)this.currentDesigner).Dock = DockStyle.Fill;
				// Assigns the selected object again before the editor is placed into the panel.
				this.currentDesigner.SelectedObject = this.GetSelectedObject();
                this.designerPanel.Controls.Add((Control)this.currentDesigner);
			}
		}
		
		private void Designer_SelectedObjectChanged(object sender, EventArgs e)
		{
			this.ShowCurrentDesigner();
		}
		
		private void Designer_DataChanged(object sender, EventArgs e)
		{
			this.OnDataChanged(e);
		}
		
		private void Designer_RefreshTree(object sender, EventArgs e)
		{
			// Raises DataChanged before the rebuild, then clears the selection so the current
			// editor is committed and disposed before its nodes disappear.
			this.OnDataChanged(EventArgs.Empty);
			object selected = this.selectedObject;
			this.SetSelectedObject(null);
			this.BuildTree();
            this.SelectNode(selected);
            // SelectNode only sets selectedObject (through AfterSelect) when a node matches; if
            // the old object has no node any more, selection falls back to the grid's root node.
            if (this.selectedObject == null)
            {
                this.SelectNode(this.gridEX);
            }
		}
		
		private void LayoutCombo_ValueChanged(object sender, EventArgs e)
		{
			// References are compared, so picking the entry already in use does nothing.
			if (this.gridEX.CurrentLayout != (GridEXLayout)this.layoutCombo.Value)
			{
				// A refused commit keeps the current layout and its editor unchanged.
				if ((this.currentDesigner != null) && !this.GetCurrentDesigner().CommitChanges())
				{
					return;
				}
				this.SetCurrentDesigner(null);
				// Null when the "Unsaved Layout" entry was in use, so there is no old layout to
				// update.
				if (this.gridEX.CurrentLayout != null)
				{
					this.gridEX.CurrentLayout.Update();
				}
				this.gridEX.CurrentLayout = (GridEXLayout)this.layoutCombo.Value;
				// The tree is rebuilt after the switch so its nodes reflect the newly current
				// layout.
				this.ResetDesigner();
				this.OnDataChanged(EventArgs.Empty);
			}
		}

		private void TreeView_AfterCollapse(object sender, TreeViewEventArgs e)
		{
			// Only nodes using image 11, such as the styles grouping node, swap images; selected
			// and unselected images are set together so the icon stays the same when the node is
			// selected.
			if (e.Node.ImageIndex == 12)
			{
				e.Node.ImageIndex = 11;
				e.Node.SelectedImageIndex = 11;
			}
		}

		private void TreeView_AfterExpand(object sender, TreeViewEventArgs e)
		{
			if (e.Node.ImageIndex == 11)
			{
				e.Node.ImageIndex = 12;
				e.Node.SelectedImageIndex = 12;
			}
		}

		private void TreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
		    // A refused commit cancels the new selection, so AfterSelect does not run and the
		    // current editor stays open.
		    if ((this.currentDesigner != null) && !this.currentDesigner.CommitChanges())
			{
				e.Cancel = true;
			}
		}
		
		event EventHandler JNSE.SelectTab
		{
			add
			{
				// Handlers are kept in the inherited Events list under EventSelectTab and are
				// never raised by this class's own code.
				base.Events.AddHandler(EventSelectTab, value);
			}
			remove
			{
				base.Events.RemoveHandler(EventSelectTab, value);
			}
		}
	}
}
