/*
 * A modal WinForms editor for an ExplorerBar's groups, items, style settings and layouts.
 * Assigning ExplorerBar builds a tree from copies of the bar's groups and items. Each node's Tag
 * holds the object that the property grid edits. The toolbar adds, removes, clears and reorders
 * nodes in that tree only. refreshExplorerBar writes the tree back into the live bar; it runs on
 * OK, when the tab changes and when the layout combo changes. The Layouts tab hosts an
 * ILayoutDesigner control that must accept CommitChanges before another tab or layout can be
 * chosen, and the window's bounds are kept in a per-user registry key between sessions.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Janus.Windows.ExplorerBar.Design
{
	/// <summary>
	/// Set ExplorerBar before the form loads: GroupsDesigner_Load selects treeView1.Nodes[0], and
	/// only refreshForm creates that node.
	/// </summary>
	public class GroupsDesigner : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton toolBarNew;
		private System.Windows.Forms.ToolBarButton toolBarRemove;
		private System.Windows.Forms.ToolBarButton toolBarClear;
		private System.Windows.Forms.ToolBarButton toolBarSeparator;
		private System.Windows.Forms.ToolBarButton toolMoveUp;
		private System.Windows.Forms.ToolBarButton toolMoveDown;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox layoutComboBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TabPage tabPageGroups;
		private System.Windows.Forms.TabPage tabPageLayouts;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// The bar being edited; group and item edits in the tree reach it only through
		/// refreshExplorerBar.
		/// </summary>
		private ExplorerBar explorerBar = null;
		/// <summary>
		/// The "Groups" node, rebuilt by each refreshForm call; its children, in tree order, become
		/// the bar's groups, and its Tag is the cloned collection.
		/// </summary>
		private System.Windows.Forms.TreeNode itemCollectionTreeNode = null;
		/// <summary>
		/// Backing field for layoutDesigner; holds a control only while a layout designer is hosted
		/// in a tab.
		/// </summary>
		private ILayoutDesigner layoutDesignerControl = null;
		/// <summary>
		/// The tab that switchLayoutDesigners last accepted; it decides whether tree edits are
		/// written back, and the tab control is reset to it when a commit is refused.
		/// </summary>
		private System.Windows.Forms.TabPage currentTabPage = null;

		public ExplorerBar ExplorerBar
		{
			get { return this.explorerBar; }
			// Only a different bar triggers the rebuild, so assigning the same bar again keeps any
			// unsaved tree edits.
			set
			{
				if (this.explorerBar != value)
				{
					this.explorerBar = value;
					this.refreshForm();
					this.refreshLayoutCombo();
					this.currentTabPage = tabPageGroups;
				}
			}
		}


		/// <summary>
		/// The form stays empty until ExplorerBar is assigned.
		/// </summary>
		public GroupsDesigner()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// components owns imageList1, so disposing it frees the images shared by the tab control,
		/// toolbar and tree.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) 
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The toolbar's button order set here must match the index switch in toolBar1_ButtonClick;
		/// the separator takes index 3.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupsDesigner));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageGroups = new System.Windows.Forms.TabPage();
			this.label3 = new System.Windows.Forms.Label();
			this.layoutComboBox = new System.Windows.Forms.ComboBox();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarRemove = new System.Windows.Forms.ToolBarButton();
			this.toolBarClear = new System.Windows.Forms.ToolBarButton();
			this.toolBarSeparator = new System.Windows.Forms.ToolBarButton();
			this.toolMoveUp = new System.Windows.Forms.ToolBarButton();
			this.toolMoveDown = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lblDescription = new System.Windows.Forms.Label();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.tabPageLayouts = new System.Windows.Forms.TabPage();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tabPageGroups.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.tabControl1.Controls.Add(this.tabPageGroups);
			this.tabControl1.Controls.Add(this.tabPageLayouts);
			this.tabControl1.ImageList = this.imageList1;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(568, 360);
			this.tabControl1.TabIndex = 0;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tabPageGroups
			// 
			this.tabPageGroups.Controls.Add(this.label3);
			this.tabPageGroups.Controls.Add(this.layoutComboBox);
			this.tabPageGroups.Controls.Add(this.toolBar1);
			this.tabPageGroups.Controls.Add(this.label2);
			this.tabPageGroups.Controls.Add(this.label1);
			this.tabPageGroups.Controls.Add(this.label4);
			this.tabPageGroups.Controls.Add(this.groupBox1);
			this.tabPageGroups.Controls.Add(this.treeView1);
			this.tabPageGroups.Controls.Add(this.propertyGrid);
			this.tabPageGroups.ImageIndex = 9;
			this.tabPageGroups.Location = new System.Drawing.Point(4, 23);
			this.tabPageGroups.Name = "tabPageGroups";
			this.tabPageGroups.Size = new System.Drawing.Size(560, 333);
			this.tabPageGroups.TabIndex = 0;
			this.tabPageGroups.Text = "Groups/Items";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.BackColor = System.Drawing.SystemColors.ControlDark;
			this.label3.ForeColor = System.Drawing.Color.White;
			this.label3.Location = new System.Drawing.Point(372, 3);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 13);
			this.label3.TabIndex = 26;
			this.label3.Text = "Layout";
			// 
			// layoutComboBox
			// 
			this.layoutComboBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.layoutComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.layoutComboBox.FormattingEnabled = true;
			this.layoutComboBox.Location = new System.Drawing.Point(416, 0);
			this.layoutComboBox.Name = "layoutComboBox";
			this.layoutComboBox.Size = new System.Drawing.Size(136, 21);
			this.layoutComboBox.TabIndex = 25;
			this.layoutComboBox.SelectedValueChanged += new System.EventHandler(this.layoutComboBox_SelectedValueChanged);
			// 
			// toolBar1
			// 
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.toolBarNew,
																						this.toolBarRemove,
																						this.toolBarClear,
																						this.toolBarSeparator,
																						this.toolMoveUp,
																						this.toolMoveDown});
			this.toolBar1.Divider = false;
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Location = new System.Drawing.Point(0, 24);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(560, 26);
			this.toolBar1.TabIndex = 23;
			this.toolBar1.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// toolBarNew
			// 
			this.toolBarNew.ImageIndex = 0;
			this.toolBarNew.Name = "toolBarNew";
			this.toolBarNew.Tag = "New";
			this.toolBarNew.Text = "New";
			// 
			// toolBarRemove
			// 
			this.toolBarRemove.ImageIndex = 1;
			this.toolBarRemove.Name = "toolBarRemove";
			this.toolBarRemove.Tag = "Remove";
			this.toolBarRemove.Text = "Remove";
			// 
			// toolBarClear
			// 
			this.toolBarClear.ImageIndex = 2;
			this.toolBarClear.Name = "toolBarClear";
			this.toolBarClear.Tag = "Clear";
			this.toolBarClear.Text = "Clear";
			// 
			// toolBarSeparator
			// 
			this.toolBarSeparator.Name = "toolBarSeparator";
			this.toolBarSeparator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolMoveUp
			// 
			this.toolMoveUp.ImageIndex = 3;
			this.toolMoveUp.Name = "toolMoveUp";
			this.toolMoveUp.Tag = "Up";
			// 
			// toolMoveDown
			// 
			this.toolMoveDown.ImageIndex = 4;
			this.toolMoveDown.Name = "toolMoveDown";
			this.toolMoveDown.Tag = "Down";
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "");
			this.imageList1.Images.SetKeyName(4, "");
			this.imageList1.Images.SetKeyName(5, "");
			this.imageList1.Images.SetKeyName(6, "");
			this.imageList1.Images.SetKeyName(7, "");
			this.imageList1.Images.SetKeyName(8, "");
			this.imageList1.Images.SetKeyName(9, "");
			this.imageList1.Images.SetKeyName(10, "");
			this.imageList1.Images.SetKeyName(11, "");
			this.imageList1.Images.SetKeyName(12, "");
			this.imageList1.Images.SetKeyName(13, "");
			this.imageList1.Images.SetKeyName(14, "");
			this.imageList1.Images.SetKeyName(15, "");
			this.imageList1.Images.SetKeyName(16, "document_settings.png");
			this.imageList1.Images.SetKeyName(17, "");
			this.imageList1.Images.SetKeyName(18, "");
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.SystemColors.ControlDark;
			this.label2.Dock = System.Windows.Forms.DockStyle.Top;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.ForeColor = System.Drawing.Color.White;
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(560, 24);
			this.label2.TabIndex = 24;
			this.label2.Text = " Explorer Bar";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(272, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 13);
			this.label1.TabIndex = 15;
			this.label1.Text = "Properties";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(8, 56);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(46, 13);
			this.label4.TabIndex = 16;
			this.label4.Text = "Hierarchy";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.groupBox1.Controls.Add(this.lblDescription);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(272, 64);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(280, 263);
			this.groupBox1.TabIndex = 22;
			this.groupBox1.TabStop = false;
			this.groupBox1.Visible = false;
			// 
			// lblDescription
			// 
			this.lblDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDescription.Location = new System.Drawing.Point(3, 17);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(274, 243);
			this.lblDescription.TabIndex = 0;
			// 
			// treeView1
			// 
			this.treeView1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.treeView1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.treeView1.HideSelection = false;
			this.treeView1.ImageIndex = 0;
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.Location = new System.Drawing.Point(8, 72);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = 0;
			this.treeView1.Size = new System.Drawing.Size(256, 255);
			this.treeView1.TabIndex = 13;
			this.treeView1.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterExpand);
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			this.treeView1.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCollapse);
			// 
			// propertyGrid
			// 
			this.propertyGrid.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.propertyGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.propertyGrid.LineColor = System.Drawing.SystemColors.Control;
			this.propertyGrid.Location = new System.Drawing.Point(272, 72);
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.Size = new System.Drawing.Size(272, 255);
			this.propertyGrid.TabIndex = 14;
			this.propertyGrid.ToolbarVisible = false;
			this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			// 
			// tabPageLayouts
			// 
			this.tabPageLayouts.ImageIndex = 10;
			this.tabPageLayouts.Location = new System.Drawing.Point(4, 23);
			this.tabPageLayouts.Name = "tabPageLayouts";
			this.tabPageLayouts.Size = new System.Drawing.Size(560, 333);
			this.tabPageLayouts.TabIndex = 1;
			this.tabPageLayouts.Text = "Layouts";
			// 
			// btnOk
			// 
			this.btnOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnOk.Location = new System.Drawing.Point(400, 376);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(72, 24);
			this.btnOk.TabIndex = 11;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.Location = new System.Drawing.Point(488, 376);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// GroupsDesigner
			// 
			this.ClientSize = new System.Drawing.Size(568, 414);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.btnCancel);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "GroupsDesigner";
			this.Text = "Explorer Bar collections designer";
			this.Load += new System.EventHandler(this.GroupsDesigner_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.GroupsDesigner_Closing);
			this.tabControl1.ResumeLayout(false);
			this.tabPageGroups.ResumeLayout(false);
			this.tabPageGroups.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Builds a new collection owned by the bar: each group comes from Clone, and each of its
		/// items is copied with CloneShortcut into the clone's Items. The tree is edited on these
		/// copies.
		/// </summary>
		private ExplorerBarGroupCollection cloneGroup()
		{
			// The copies belong to a separate collection, so nothing in the bar's Groups changes
			// until refreshExplorerBar runs.
			ExplorerBarGroupCollection groups = new ExplorerBarGroupCollection(this.explorerBar);

			foreach(ExplorerBarGroup group in this.explorerBar.Groups)
			{
				ExplorerBarGroup gr = group.Clone();
				foreach (ExplorerBarItem it in group.Items)
				{
					ExplorerBarItem item = it.CloneShortcut();
					gr.Items.Add(item);
				}
				groups.Add(gr);
			}

			return groups;
		}

		/// <summary>
		/// Rebuilds the whole tree: root (Tag = bar), then "Groups" (Tag = cloned collection), then
		/// one node per group, then an "Items" node, then one node per item. A "State &amp;
		/// Formats" branch follows. Any exception is shown in a message box instead of propagating.
		/// </summary>
		private void refreshForm()
		{
            try
            {
				// Every call clones again from the live bar, so tree edits not yet written by
				// refreshExplorerBar are lost here.
				ExplorerBarGroupCollection  groups=cloneGroup();
			
				this.treeView1.Nodes.Clear();

				TreeNode rootNode = new TreeNode("Explorer Bar",15,15);
				rootNode.Tag=this.explorerBar;
				this.treeView1.Nodes.Add(rootNode);

				itemCollectionTreeNode=new TreeNode("Groups",11,11);
				itemCollectionTreeNode.Tag=groups;
				rootNode.Nodes.Add(itemCollectionTreeNode);
				foreach(ExplorerBarGroup gr in groups)
				{
                    // Labels are "[index] key"; for example, a group with Index 2 and Key "Group3"
                    // shows as "[2] Group3".
                    TreeNode nd = new TreeNode("[" + gr.Index.ToString() + "] " + gr.Key, 12, 12);
					nd.Tag=gr;
					itemCollectionTreeNode.Nodes.Add(nd);

					// Every group node's first child is its Items node; refreshExplorerBar and
					// addItem both rely on Nodes[0] being that node.
					TreeNode it = new TreeNode("Items",13,13);
					it.Tag=gr.Items;
					nd.Nodes.Add(it);
					foreach(ExplorerBarItem item in gr.Items)
					{
                        TreeNode i = new TreeNode("[" + item.Index.ToString() + "] " + item.Key, 14, 14);
						i.Tag=item;
						it.Nodes.Add(i);
					}

				}

				// This node and the state-style parent nodes have a null Tag, so selecting them
				// hides the grid and disables the toolbar. Their leaves tag the objects returned
				// by the bar's style properties, not clones made by cloneGroup.
				TreeNode styleNode = new TreeNode("State & Formats",17,17);
				styleNode.Nodes.Add(newFormatStyleNode(this.explorerBar.BackgroundFormatStyle,"Background"));
				styleNode.Nodes.Add(newStyleNode(this.explorerBar.GroupsStateStyles,"Group's style"));
				styleNode.Nodes.Add(newStyleNode(this.explorerBar.SpecialGroupsStateStyles,"Special group's style"));
				styleNode.Nodes.Add(newStyleNode(this.explorerBar.ItemsStateStyles,"Item's style"));
				rootNode.Nodes.Add(styleNode);

				rootNode.Expand();
				this.itemCollectionTreeNode.Expand();
				styleNode.Expand();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}
		
		/// <summary>
		/// Leaf node whose Tag is a format style, so selecting it shows that style in the property
		/// grid.
		/// </summary>
		private TreeNode newFormatStyleNode(ExplorerBarFormatStyle formatStyle,string text)
		{
			TreeNode nd=new TreeNode(text,8,8);
			nd.Tag = formatStyle;
			return nd;	
		}

		/// <summary>
		/// Groups the five format styles of one state-style set under a parent node whose Tag is
		/// null.
		/// </summary>
		private TreeNode newStyleNode(ExplorerBarStateStyles state,string text)
		{
			TreeNode nd=new TreeNode(text,16,16);
			
			nd.Nodes.Add(newFormatStyleNode(state.DisabledFormatStyle,"Disabled FormatStyle"));
			nd.Nodes.Add(newFormatStyleNode(state.FormatStyle,"FormatStyle"));
			nd.Nodes.Add(newFormatStyleNode(state.HotFormatStyle,"Hot FormatStyle"));
			nd.Nodes.Add(newFormatStyleNode(state.PressedFormatStyle,"Pressed FormatStyle"));
			nd.Nodes.Add(newFormatStyleNode(state.SelectedFormatStyle,"Selected FormatStyle"));
			return nd;
		}

		/// <summary>
		/// Configures the toolbar and the right-hand panel from the selected node's Tag. A null Tag
		/// turns everything off. The bar or a format style shows only the grid. A collection shows
		/// the help text with New and Clear enabled. A group or item shows the grid with New and
		/// Remove enabled.
		/// </summary>
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if(e.Node.Tag==null)
			{
				this.toolBarNew.Enabled=false;
				toolBarClear.Enabled=false;
				toolBarRemove.Enabled=false;
				this.propertyGrid.Visible=false;
                groupBox1.Visible = false;
				return;
			}
			// This is an exact type comparison, so a subclass of any listed type falls through to
			// the group/item branch.
			Type selectedType=e.Node.Tag.GetType();
			if(selectedType==typeof(ExplorerBar) || selectedType==typeof(ExplorerBarFormatStyle))
			{
				this.toolBarNew.Enabled=false;
				toolBarClear.Enabled=false;
				toolBarRemove.Enabled=false;
				this.propertyGrid.Visible=true;
                groupBox1.Visible = false;
				this.propertyGrid.SelectedObject=e.Node.Tag;
			}
			else
			{
				this.toolBarNew.Enabled=true;
				// Collections are never shown in the grid; Remove is disabled because only group
				// and item nodes can be removed.
				if(selectedType==typeof(ExplorerBarItemCollection) || selectedType==typeof(ExplorerBarGroupCollection))
				{	
					toolBarClear.Enabled=true;
					if(selectedType==typeof(ExplorerBarGroupCollection))
					{
						toolBarNew.Text = "New Group";
						lblDescription.Text= @"Press the 'New Group' button to add a new Groups to the collection or drag and drop a control from the toolbox" +
							@" or right-click and choose 'Choose Items'. Then, you can press the 'New Item' button to add a new Item or drag and drop a control from the toolbox" +
							@" or right-click and choose 'Choose Items'. Use the 'Remove' button to remove the selected Item or Group, use the 'Clear' button to remove all " +
							"Items or Groups in the collection and use the 'Move Up' and 'Move Down' buttons to interchange the selected node";
					}
					else
					{
						lblDescription.Text=@"Press the 'New Item' button to add a new Item to the collection or drag and drop a control from the toolbox" +
							@" or right-click and choose 'Choose Items'. Use the 'Remove' button to remove the selected Item or Group, use the 'Clear' button to remove all " +
							"Items or Groups in the collection and use the 'Move Up' and 'Move Down' buttons to interchange the selected node";
						toolBarNew.Text = "New Item";
					}
					toolBarRemove.Enabled=false;
					this.propertyGrid.Visible=false;
					this.groupBox1.Visible=true;
				}
				else
				{
					toolBarClear.Enabled=false;
					this.propertyGrid.Visible=true;
					this.groupBox1.Visible=false;
					lblDescription.Text="";
					toolBarRemove.Enabled=true;
							
					// With a group selected, New adds a sibling group; with an item selected, it
					// adds an item to the same Items node (see add and addItem).
					if (selectedType==typeof(ExplorerBarGroup))
					{
						toolBarNew.Text = "New Group";
					}
					else
						toolBarNew.Text = "New Item";

					this.propertyGrid.SelectedObject=e.Node.Tag;
				}
			}

			// A first child cannot move up and a last child cannot move down, so the move buttons
			// follow the existence of siblings.
			if(treeView1.SelectedNode.NextNode==null)
				toolMoveDown.Enabled=false;
			else
				toolMoveDown.Enabled=true;

			if(treeView1.SelectedNode.PrevNode==null)
				toolMoveUp.Enabled=false;
			else
				toolMoveUp.Enabled=true;
		}

		/// <summary>
		/// Gives a new group node its empty Items child, so the Nodes[0] rule holds for added
		/// groups too.
		/// </summary>
		private void addItemsTreeNode(TreeNode nd, ExplorerBarGroup group)
		{
			TreeNode node = new TreeNode("Items",13,13);
			node.Tag = group.Items;
			nd.Nodes.Add(node);
		}

		/// <summary>
		/// Finds the first name textName+index that no object in nodes uses as its Key, compared
		/// case-insensitively, retrying with index+1 after each clash. For example, with keys
		/// "Group1" and "group2", "Group1" clashes, then "Group2" clashes, and "Group3" is
		/// returned. If the type has no Key property, the search is skipped and the initial value
		/// is returned.
		/// </summary>
		private string getNameFromType (System.Type TheEnum,string textName,int index, System.Collections.ArrayList nodes)
		{

			string previousElementName = "" ;
			System.ComponentModel.PropertyDescriptor enumValues =  System.ComponentModel.TypeDescriptor.GetProperties(TheEnum).Find("Key", true);
			if (enumValues != null)
			{
				previousElementName = textName + (index);
				foreach(object val in nodes)
				{

						if ( String.Compare( (string)enumValues.GetValue(val) , previousElementName, true )==0)
						{
							return this.getNameFromType(TheEnum, textName, index + 1 , nodes);

						}
				}
			}
			return previousElementName ;

		}

		/// <summary>
		/// Writes the tree back before closing, so the caller sees the edited groups when OK is the
		/// result.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
            refreshExplorerBar();
			this.DialogResult=DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Replaces the bar's groups with the group nodes' tags in tree order, after replacing each
		/// group's items from its Items node. Container controls of the old groups that no new
		/// group still holds are then disposed.
		/// </summary>
		private void refreshExplorerBar()
		{
			ExplorerBarGroup[] groups = new ExplorerBarGroup[this.itemCollectionTreeNode.Nodes.Count];
			// Selecting the first group node points the property grid at it through
			// treeView1_AfterSelect; when there are no groups, FirstNode is null and the selection
			// is cleared.
			this.treeView1.SelectedNode = this.itemCollectionTreeNode.FirstNode;
			for(int i=0 ; i < this.itemCollectionTreeNode.Nodes.Count ;i ++)
			{
				ExplorerBarGroup gr = (ExplorerBarGroup) this.itemCollectionTreeNode.Nodes[i].Tag;
				// Each group's OwnerCollection is cleared before AddRange puts it into the bar's
				// Groups.
				gr.OwnerCollection = null;

				TreeNode treeNode = this.itemCollectionTreeNode.Nodes[i].Nodes[0];

				refreshItems(treeNode,gr);
				groups[i]=gr;
			}
	
			// The old groups' container controls are captured now, because ClearWithoutDispose
			// below empties Groups.
			System.Collections.ArrayList controls = new System.Collections.ArrayList();
			foreach (ExplorerBarGroup gro in this.explorerBar.Groups)
			{
				if (gro.ContainerControl != null)
					controls.Add(gro.ContainerControl);
			}

			this.explorerBar.Groups.ClearWithoutDispose();
			this.explorerBar.Groups.AddRange(groups);

			// wasFound stays true when no new group holds the control. For example, if old groups
			// A and B have controls cA and cB and only A remains, cA is rebound to A and cB is
			// disposed.
			bool wasFound = true;

			foreach (ExplorerBarContainerControl gr in controls)
			{
				wasFound = true;
				foreach (ExplorerBarGroup group in groups)
				{
					if (group.ContainerControl != null && group.ContainerControl.Equals(gr))
					{
						group.ContainerControl.explorerBarGroup = group;
						wasFound = false;
						break;
					}
				}
				if (wasFound)
					gr.Dispose();
			}
          
		}

		/// <summary>
		/// Only an Items node is processed. Its item tags, in node order and with OwnerCollection
		/// cleared, replace the group's Items.
		/// </summary>
		private void refreshItems (TreeNode treeNode , ExplorerBarGroup gr)
		{

			if(treeNode.Tag.GetType() ==typeof(ExplorerBarItemCollection))
			{
				ExplorerBarItem[] arItems = new ExplorerBarItem[treeNode.Nodes.Count];
				for(int j=0 ; j < treeNode.Nodes.Count;j ++)
				{
					ExplorerBarItem item = (ExplorerBarItem) treeNode.Nodes[j].Tag;
					item.OwnerCollection = null;
					arItems [j] = item;
				}
				gr.Items.Clear();
				gr.Items.AddRange(arItems);
			}
		}

		/// <summary>
		/// Removes items whose OwnerCollection is null. They are gathered first because removing
		/// them inside the first foreach would change the collection being enumerated.
		/// </summary>
		private void removeControlsNotInCollection (ExplorerBarGroup group)
		{
			System.Collections.ArrayList removed = new System.Collections.ArrayList();
			foreach (ExplorerBarItem item in group.Items)
			{
				if (item.OwnerCollection == null)
					removed.Add (item);
			}
			foreach (ExplorerBarItem item in removed)
				group.Items.Remove (item);
		}

		/// <summary>
		/// Closes without writing the tree back. Groups with a null OwnerCollection are removed
		/// from the bar's Groups, and ownerless items are stripped from every group node's group.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			foreach (System.Windows.Forms.TreeNode nd in this.itemCollectionTreeNode.Nodes)
			{
				ExplorerBarGroup group = nd.Tag as ExplorerBarGroup;
				if (group.OwnerCollection == null)
					this.explorerBar.Groups.Remove (group);

				this.removeControlsNotInCollection (group);
			}
			this.Close();
		}

		/// <summary>
		/// The target index is taken before removal. For example, with A, B, C and B at index 1,
		/// removing B leaves A, C, and inserting at 0 gives B, A, C. Reselecting keeps the moved
		/// node selected. Its "[n]" label is not renumbered.
		/// </summary>
		private void moveUp()
		{
			if(this.treeView1.SelectedNode.PrevNode !=null)
			{
				TreeNode parentItem=this.treeView1.SelectedNode.Parent;
				TreeNode node = this.treeView1.SelectedNode;
				int index = this.treeView1.SelectedNode.Index-1;
				parentItem.Nodes.Remove(node);
				parentItem.Nodes.Insert(index,node);
				this.treeView1.SelectedNode = node;
			}
		}

		/// <summary>
		/// Inserting at the old index+1 after removal puts the node after its former next sibling.
		/// For example, A, B, C with B at 1 becomes A, C, and inserting at 2 gives A, C, B.
		/// </summary>
		private void moveDown()
		{
			if(this.treeView1.SelectedNode.NextNode!=null)
			{
				TreeNode parentItem=this.treeView1.SelectedNode.Parent;
				TreeNode node = this.treeView1.SelectedNode;
				int index = this.treeView1.SelectedNode.Index+1;
				parentItem.Nodes.Remove(node);
				parentItem.Nodes.Insert(index,node);
				this.treeView1.SelectedNode = node;
			}
		}

		/// <summary>
		/// On a group or the Groups node, adds a new group node named by getNameFromType over the
		/// existing group tags, labelled with the child count before the add. Any other selection
		/// is handled by addItem.
		/// </summary>
		private void add()
		{
			if(this.explorerBar != null && this.treeView1.SelectedNode != null)
			{
				if (this.treeView1.SelectedNode.Tag.GetType() == typeof(ExplorerBarGroup) || this.treeView1.SelectedNode.Tag.GetType() == typeof(ExplorerBarGroupCollection))
				{
					TreeNode nd = null ;
					ExplorerBarGroup gr = new ExplorerBarGroup ("New Group");
					System.Collections.ArrayList list = new System.Collections.ArrayList(this.itemCollectionTreeNode.Nodes.Count);
					foreach (TreeNode node in this.itemCollectionTreeNode.Nodes)
					{
						list.Add(node.Tag);
					}
					gr.Key = getNameFromType (typeof(ExplorerBarGroup),"Group",1 ,list);
					nd = new TreeNode("[" + this.itemCollectionTreeNode.Nodes.Count + "] " + gr.Key, 12, 12);
					nd.Tag = gr;
					// The new group is tied to the cloned collection but is only added to the
					// tree, so the bar sees it only after refreshExplorerBar.
					gr.OwnerCollection = (ExplorerBarGroupCollection) this.itemCollectionTreeNode.Tag;
					this.itemCollectionTreeNode.Nodes.Add(nd);
					this.treeView1.SelectedNode=nd;
					this.addItemsTreeNode(nd, gr);
					return;
				}
				this.addItem();
			}
		}

		/// <summary>
		/// Chooses the target Items node from the selection: a group uses its Nodes[0], an Items
		/// node uses itself, and an item uses its parent. A uniquely named item is then added at
		/// the end of that node and selected.
		/// </summary>
		private void addItem()
		{
			if(this.explorerBar != null && this.treeView1.SelectedNode != null)
			{
				TreeNode nd = null ;
				Type currentType = this.treeView1.SelectedNode.Tag.GetType();

				ExplorerBarItem it= new ExplorerBarItem ("New Item");
				TreeNode itemsNode = null ;
				if (currentType == typeof(ExplorerBarGroup))
					itemsNode = this.treeView1.SelectedNode.Nodes[0];
				if (currentType == typeof (ExplorerBarItemCollection))
					itemsNode = this.treeView1.SelectedNode;
				else if (currentType == typeof(ExplorerBarItem))
					itemsNode = this.treeView1.SelectedNode.Parent;

				System.Collections.ArrayList list = new System.Collections.ArrayList(itemsNode.Nodes.Count);
				foreach (TreeNode node in itemsNode.Nodes)
				{
					list.Add(node.Tag);
				}
				it.OwnerCollection = (ExplorerBarItemCollection) itemsNode.Tag;
				it.Key = getNameFromType (typeof(ExplorerBarItem),"Item",1 ,list);
				int index = itemsNode.Nodes.Count;
                nd = new TreeNode("[" + index + "] " + it.Key, 14, 14);
				nd.Tag = it;
				itemsNode.Nodes.Add(nd);
				this.treeView1.SelectedNode=nd;
			}
		}

		/// <summary>
		/// For a group or item node, moves the selection to the next sibling, or to the previous
		/// one when the node is last, before removing the node, so a neighbour stays selected.
		/// </summary>
		private void remove()
		{
			if(this.explorerBar != null && this.treeView1.SelectedNode != null)
			{
				if (this.treeView1.SelectedNode.Tag.GetType() == typeof(ExplorerBarGroup))
				{
					TreeNode nd = this.treeView1.SelectedNode;

					if(this.treeView1.SelectedNode.NextNode==null)
						this.treeView1.SelectedNode=this.treeView1.SelectedNode.PrevNode;
					else
						this.treeView1.SelectedNode=this.treeView1.SelectedNode.NextNode;

					this.treeView1.Nodes.Remove(nd);		
				}
				else if (this.treeView1.SelectedNode.Tag.GetType() == typeof(ExplorerBarItem))
				{
					TreeNode nd = this.treeView1.SelectedNode;

					if(this.treeView1.SelectedNode.NextNode==null)
						this.treeView1.SelectedNode=this.treeView1.SelectedNode.PrevNode;
					else
						this.treeView1.SelectedNode=this.treeView1.SelectedNode.NextNode;

					this.treeView1.Nodes.Remove(nd);	
				}
			}
		}

		/// <summary>
		/// Draws an etched separator 45 pixels above the bottom of the client area, with a dark
		/// line and a light line one pixel below it. With the 414-pixel client height, the lines
		/// sit at 369 and 370, just above the buttons at 376.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			Point pt1 =new Point(this.ClientRectangle.Left + 10,this.ClientRectangle.Bottom - 45);
			Point pt2 = new Point(this.ClientRectangle.Right-10,this.ClientRectangle.Bottom - 45);

			e.Graphics.DrawLine(SystemPens.ControlDark,pt1,pt2);
			pt1.Offset(0,1);
			pt2.Offset(0,1);
			e.Graphics.DrawLine(SystemPens.ControlLightLight,pt1,pt2);
		}

		/// <summary>
		/// Only Key edits change a node's label; it is rebuilt as "[current tree index] new key".
		/// </summary>
		private void propertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			if (e.ChangedItem.PropertyDescriptor.Name == "Key")
			{
				TreeNode node = this.treeView1.SelectedNode;
				node.Text = "[" + this.treeView1.SelectedNode.Index + "] " + e.ChangedItem.Value.ToString();
			}
		}

		/// <summary>
		/// Restores the saved bounds (defaults 538 by 352 at 0,0) and fits them to the virtual
		/// screen. For example, Left 1800 with width 538 on a screen whose right edge is 1920 gives
		/// right edge 2338, so X becomes 1382. Any error, such as a stored value that is not an
		/// int, is swallowed, and the key is still closed.
		/// </summary>
		private void GroupsDesigner_Load(object sender, System.EventArgs e)
		{
			Microsoft.Win32.RegistryKey key = null;
			try
			{
				key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Example\\GroupsDesigner");
				Rectangle bounds = Rectangle.Empty;
				bounds.Width = (int)key.GetValue("Width", 538);
				bounds.Height = (int)key.GetValue("Height", 352);
				bounds.Y = (int)key.GetValue("Top", 0);
				bounds.X = (int)key.GetValue("Left", 0);
				Rectangle screen = SystemInformation.VirtualScreen;
				if (bounds.Right > screen.Right)
					bounds.X = screen.Right - bounds.Width;
				if (bounds.X < screen.Left)
					bounds.X = screen.Left;
				// When the window would reach below the screen, it is either moved up by its own
				// height (stopping at the screen's top) or its height is reduced, depending on the
				// comparison below.
				if (bounds.Y + bounds.Height > screen.Bottom)
				{
					if (bounds.Y > screen.Bottom - bounds.Bottom)
					{
						bounds.Y = bounds.Y - bounds.Height;
						if (bounds.Y < screen.Top)
							bounds.Y = screen.Top;
					}
					else
						bounds.Height = screen.Bottom - bounds.Bottom;
				}
				this.Bounds = bounds;
				// Only the texts Normal and Maximized are applied; any other stored text leaves
				// the state unchanged.
				string state = (string)key.GetValue("WindowState", FormWindowState.Normal);
				if (state == "Normal")
					this.WindowState = FormWindowState.Normal;
				else if (state == "Maximized")
					this.WindowState = FormWindowState.Maximized;
			}
			catch
			{
			}
			finally
			{
				if (key != null)
					key.Close();
			}
			// Grid settings are applied here and override those made in InitializeComponent, such
			// as ToolbarVisible.
			this.propertyGrid.CommandsVisibleIfAvailable = false;
			this.propertyGrid.PropertySort = PropertySort.Alphabetical;
			this.propertyGrid.ToolbarVisible = true;
			this.treeView1.SelectedNode = this.treeView1.Nodes[0];
			this.treeView1.Nodes[0].Expand();
		}

		/// <summary>
		/// Saves size, position and window state for the next GroupsDesigner_Load. The enum is
		/// stored as its text, which Load compares against. Any registry failure is ignored.
		/// </summary>
		private void GroupsDesigner_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Example\\GroupsDesigner");
				key.SetValue("Width", this.Width);
				key.SetValue("Height", this.Height);
				key.SetValue("Top", this.Top);
				key.SetValue("Left", this.Left);
				key.SetValue("WindowState", this.WindowState);
				key.Close();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Dispatches by the clicked button's index. Clear removes only the selected node's
		/// children in the tree and is enabled only on collection nodes.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			switch(this.toolBar1.Buttons.IndexOf(e.Button))
			{
				case 0://NEW
					this.add();
					break;
				case 1://REMOVE
					this.remove();
					break;
				case 2://CLEAR
					this.treeView1.SelectedNode.Nodes.Clear();
					break;
				case 4://MOVEUP
					this.moveUp();
					break;
				case 5://MOVEDOWN
					this.moveDown();
					break;
			}
		}

        /// <summary>
        /// Leaving any tab other than Layouts writes the tree back first, so a layout designer
        /// works on the current groups.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.currentTabPage != tabPageLayouts)
                refreshExplorerBar();
            this.switchLayoutDesigners(this.tabControl1.SelectedTab);
        }

		#region Layouts Code

        /// <summary>
        /// Replacing the designer unhooks and disposes the old control. A new control is docked
        /// into the currently selected tab, given the bar, and hooked to SelectTab, so set it only
        /// after the tab selection has changed.
        /// </summary>
        private ILayoutDesigner layoutDesigner
        {
            get { return this.layoutDesignerControl; }
            set
            {
                if (this.layoutDesignerControl != value)
                {
                    if (this.layoutDesignerControl != null)
                    {
                        this.layoutDesignerControl.SelectTab -= new EventHandler(btnLayoutDesigner_Click);
                        ((Control)this.layoutDesignerControl).Dispose();
                    }
                    this.layoutDesignerControl = value;
                    if (this.layoutDesignerControl != null)
                    {
                        ((Control)this.layoutDesignerControl).Dock = DockStyle.Fill;
                        this.layoutDesignerControl.ExplorerBar = this.explorerBar;
                        this.layoutDesignerControl.SelectTab += new EventHandler(btnLayoutDesigner_Click);
                        this.tabControl1.SelectedTab.Controls.Add((Control)this.layoutDesignerControl);
                    }
                }
            }
        }

		/// <summary>
		/// Ignored while the Layouts tab is current. Otherwise the tree is written back, and for a
		/// different layout the hosted designer must first commit. The old layout gets Update, the
		/// new one becomes current, and the tree is rebuilt. The first entry's null value clears
		/// CurrentLayout.
		/// </summary>
		private void layoutComboBox_SelectedValueChanged(object sender, EventArgs e)
		{
			if (this.currentTabPage == tabPageLayouts)
				return;

            refreshExplorerBar();

            if (this.explorerBar.CurrentLayout != (ExplorerBarLayout)layoutComboBox.SelectedValue)
            {
                if (this.layoutDesignerControl != null && !this.layoutDesigner.CommitChanges())
                {
                    return;
                }
                this.layoutDesigner = null;
                if (this.explorerBar.CurrentLayout != null)
                    this.explorerBar.CurrentLayout.Update();
                this.explorerBar.CurrentLayout = (ExplorerBarLayout)this.layoutComboBox.SelectedValue;
                
                this.refreshLayoutForm();

            }
        }

        /// <summary>
        /// The handler is detached while the data source is rebound so that rebinding does not
        /// switch layouts. It is reattached before the current layout is selected; the first entry
        /// is a null placeholder.
        /// </summary>
        private void refreshLayoutCombo()
        {
            this.layoutComboBox.SelectedValueChanged -= new EventHandler(layoutComboBox_SelectedValueChanged);

            System.Collections.ArrayList comboElements = new System.Collections.ArrayList();
            comboElements.Add(new LayoutComboItem(null, "Layouts collection"));
            addElements(comboElements, this.explorerBar.Layouts, 0);

            this.layoutComboBox.ValueMember = "Value";
            this.layoutComboBox.DisplayMember = "Text";
            this.layoutComboBox.DataSource = comboElements;
            
            this.layoutComboBox.SelectedValueChanged += new EventHandler(layoutComboBox_SelectedValueChanged);

            if (this.explorerBar.CurrentLayout != null)
                this.layoutComboBox.SelectedValue = this.explorerBar.CurrentLayout;
            else
                this.layoutComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Lists layouts depth first, indenting three spaces per level. For example, "[1] «P»" is
        /// followed by its child as "   [0] «C»", each index taken within its own collection.
        /// </summary>
        private void addElements(System.Collections.ArrayList comboElements, ExplorerBarLayoutCollection layouts, int padding)
        {
            foreach (ExplorerBarLayout layout in layouts)
            {
                comboElements.Add(new LayoutComboItem(layout, new string(' ', (int)(padding * 3)) + this.getNodeName(layouts.IndexOf(layout), layout)));
                this.addElements(comboElements, layout.ChildLayouts, padding + 1);
            }
        }
        
        private string getNodeName(int id, ExplorerBarLayout layout)
        {
            return "[" + id + "] «" + layout.Key + "»";
        }

        /// <summary>
        /// Shows the combo and rebuilds the tree with the root selected.
        /// </summary>
        private void showLayoutDesigner()
        {
            this.layoutComboBox.Visible = true;
            this.refreshLayoutForm();
        }

        /// <summary>
        /// Rebuilds the tree from the bar and selects the root, which resets the toolbar and grid
        /// through treeView1_AfterSelect.
        /// </summary>
        private void refreshLayoutForm()
        {
            this.refreshForm();
            this.treeView1.SelectedNode = this.treeView1.Nodes[0];
        }

        /// <summary>
        /// Handles the hosted designer's SelectTab event by returning to the Groups tab, which
        /// raises tabControl1_SelectedIndexChanged.
        /// </summary>
        private void btnLayoutDesigner_Click(object sender, EventArgs e)
        {
            this.tabControl1.SelectedTab = tabPageGroups;
        }

        /// <summary>
        /// Does nothing when the tab is already current. If the hosted designer refuses to commit,
        /// the tab control is set back to currentTabPage; the change event that this raises reaches
        /// here with the same page and stops.
        /// </summary>
        private void switchLayoutDesigners(TabPage designerTabPage)
        {
            if (this.currentTabPage != designerTabPage)
            {
                if (this.layoutDesignerControl != null && !this.layoutDesigner.CommitChanges())
                {
                    this.tabControl1.SelectedTab = this.currentTabPage;
                    return;
                }
                this.currentTabPage = designerTabPage;
                switch (this.currentTabPage.Name)
                {
                    case "tabPageLayouts":
                        // The setter adds the new designer to the selected tab, which is the
                        // Layouts tab at this point.
                        this.layoutDesigner = new BarLayoutDE();
                        break;
                    case "tabPageGroups":
                        this.refreshForm();
                        this.refreshLayoutCombo();
                        break;
                    default: this.layoutDesigner = null;
                        break;
                }
            }
            
        }

        #endregion

        #region Images

        /// <summary>
        /// A node shown with image 17 switches to image 18 while expanded; other nodes keep their
        /// images.
        /// </summary>
        private void treeView1_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            if(e.Node.ImageIndex==17)
            {                
                e.Node.ImageIndex=18;
                e.Node.SelectedImageIndex=18;
            }
            
        }

        /// <summary>
        /// Reverses treeView1_AfterExpand, restoring image 17 when such a node collapses.
        /// </summary>
        private void treeView1_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
             if(e.Node.ImageIndex==18)
            {
                e.Node.ImageIndex=17;
                e.Node.SelectedImageIndex=17;
            }
        }
        #endregion
	}
}
