/*
 * Edits a ButtonBar's groups and items in a modal-style form: LoadTree puts deep copies of the
 * groups in a TreeView, each node's Tag holds the object it stands for, and the PropertyGrid edits
 * whichever tagged node is selected. The toolbar adds, deletes, empties and reorders nodes in the
 * tree only. ApplyChanges then rebuilds the real Groups collection from the tree order, on OK,
 * when leaving the design tab and before switching layout. The preview tab hosts an IDesignerPage
 * editor that must commit before the tab or layout changes. Window bounds are saved to a per-user
 * registry key on close and restored on load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Design;
using Microsoft.Win32;
using System.Drawing.Imaging;

namespace Janus.Windows.ButtonBar.Design {
	public class GroupsDesigner : System.Windows.Forms.Form {
		private System.Windows.Forms.TabControl tabs;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label propertiesLabel;

		private System.Windows.Forms.Label itemsLabel;

		private System.Windows.Forms.GroupBox messageGroup;

		private System.Windows.Forms.Label messageLabel;

		private System.Windows.Forms.PropertyGrid propertyGrid;

		private System.Windows.Forms.TreeView treeView;

		private System.Windows.Forms.Button okButton;

		private System.Windows.Forms.ToolBar toolBar;

		private System.Windows.Forms.ToolBarButton newButton;

		private System.Windows.Forms.ToolBarButton deleteButton;

		private System.Windows.Forms.ToolBarButton emptyButton;

		private System.Windows.Forms.ToolBarButton separator1;

		private System.Windows.Forms.ToolBarButton moveUpButton;

		private System.Windows.Forms.ToolBarButton moveDownButton;

		private System.Windows.Forms.ImageList imageList;

		private System.Windows.Forms.Label titleLabel;

		private System.Windows.Forms.ComboBox layoutList;

		private System.Windows.Forms.Label layoutLabel;

		private System.Windows.Forms.TabPage designPane;

		private System.Windows.Forms.TabPage previewPane;

		private System.Windows.Forms.Button cancelButton;

		/// <summary>
		/// The live control being edited; the tree holds copies of its groups, but its own node and
		/// its format-style nodes point at the live objects.
		/// </summary>
		private ButtonBar buttonBar;

		/// <summary>
		/// Parent node of all group nodes; its Tag is the cloned ButtonBarGroupCollection, and
		/// ApplyChanges reads the groups back from its children in order.
		/// </summary>
		private System.Windows.Forms.TreeNode groupsNode;

		/// <summary>
		/// Editor hosted in the selected tab; only the preview tab creates one.
		/// </summary>
		private IDesignerPage currentEditor;

		/// <summary>
		/// Tab last accepted by the CurrentTab setter; null until the first tab change.
		/// </summary>
		private System.Windows.Forms.TabPage currentTab;




		public ButtonBar ButtonBar {
			get {
				return this.buttonBar;
			}

			// Reloading only when the instance changes keeps the tree and layout list tied to one
			// control; setting the same bar again keeps any unapplied tree edits.
			set {
				if (this.buttonBar != value) {
					this.buttonBar = value;
					this.LoadTree();
					this.LoadLayouts();
				}
			}
		}

		public GroupsDesigner() {
			// 
			// Required for Windows Form Designer support
			// 
			this.InitializeComponent();
		}


		protected override void Dispose(bool disposing) {
			if (disposing && this.components != null) {
				this.components.Dispose();
			}
			base.Dispose (disposing);
		}
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Janus.Windows.ButtonBar.Design.GroupsDesigner));
			tabs = new System.Windows.Forms.TabControl();
			designPane = new System.Windows.Forms.TabPage();
			layoutLabel = new System.Windows.Forms.Label();
			layoutList = new System.Windows.Forms.ComboBox();
			toolBar = new System.Windows.Forms.ToolBar();
			newButton = new System.Windows.Forms.ToolBarButton();
			deleteButton = new System.Windows.Forms.ToolBarButton();
			emptyButton = new System.Windows.Forms.ToolBarButton();
			separator1 = new System.Windows.Forms.ToolBarButton();
			moveUpButton = new System.Windows.Forms.ToolBarButton();
			moveDownButton = new System.Windows.Forms.ToolBarButton();
			imageList = new System.Windows.Forms.ImageList(this.components);
			titleLabel = new System.Windows.Forms.Label();
			propertiesLabel = new System.Windows.Forms.Label();
			itemsLabel = new System.Windows.Forms.Label();
			messageGroup = new System.Windows.Forms.GroupBox();
			messageLabel = new System.Windows.Forms.Label();
			treeView = new System.Windows.Forms.TreeView();
			propertyGrid = new System.Windows.Forms.PropertyGrid();
			previewPane = new System.Windows.Forms.TabPage();
			okButton = new System.Windows.Forms.Button();
			cancelButton = new System.Windows.Forms.Button();
			tabs.SuspendLayout();
			designPane.SuspendLayout();
			messageGroup.SuspendLayout();
			this.SuspendLayout();
			tabs.Anchor = (((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			tabs.Controls.Add(this.designPane);
			tabs.Controls.Add(this.previewPane);
			tabs.ImageList = imageList;
			tabs.Location = new System.Drawing.Point(0, 0);
			tabs.Name = "tabs";
			tabs.SelectedIndex = 0;
			tabs.Size = new System.Drawing.Size(584, 360);
			tabs.TabIndex = 0;
			tabs.SelectedIndexChanged += new System.EventHandler(this.tabs_SelectedIndexChanged);
			designPane.Controls.Add(this.layoutLabel);
			designPane.Controls.Add(this.layoutList);
			designPane.Controls.Add(this.toolBar);
			designPane.Controls.Add(this.titleLabel);
			designPane.Controls.Add(this.propertiesLabel);
			designPane.Controls.Add(this.itemsLabel);
			designPane.Controls.Add(this.messageGroup);
			designPane.Controls.Add(this.treeView);
			designPane.Controls.Add(this.propertyGrid);
			designPane.ImageIndex = 9;
			designPane.Location = new System.Drawing.Point(4, 23);
			designPane.Name = "designPane";
			designPane.Size = new System.Drawing.Size(576, 333);
			designPane.TabIndex = 0;
			designPane.Text = "Design Pane";
			layoutLabel.AutoSize = true;
			layoutLabel.BackColor = System.Drawing.SystemColors.ControlDark;
			layoutLabel.ForeColor = System.Drawing.Color.White;
			layoutLabel.Location = new System.Drawing.Point(376, 3);
			layoutLabel.Name = "label3";
			layoutLabel.Size = new System.Drawing.Size(40, 13);
			layoutLabel.TabIndex = 26;
			layoutLabel.Text = "Layout:";
			layoutList.Anchor = ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			layoutList.BackColor = System.Drawing.SystemColors.Window;
			layoutList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			layoutList.ForeColor = System.Drawing.SystemColors.WindowText;
			layoutList.FormattingEnabled = true;
			layoutList.Location = new System.Drawing.Point(416, 0);
			layoutList.Name = "layoutList";
			layoutList.Size = new System.Drawing.Size(152, 21);
			layoutList.TabIndex = 0;
			layoutList.SelectedValueChanged += new System.EventHandler(this.layoutList_SelectedValueChanged);
			toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																 this.newButton,
																 this.deleteButton,
																 this.emptyButton,
																 this.separator1,
																 this.moveUpButton,
																 this.moveDownButton});
			toolBar.Divider = false;
			toolBar.DropDownArrows = true;
			toolBar.ImageList = imageList;
			toolBar.Location = new System.Drawing.Point(0, 24);
			toolBar.Name = "toolBar";
			toolBar.ShowToolTips = true;
			toolBar.Size = new System.Drawing.Size(576, 26);
			toolBar.TabIndex = 23;
			toolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			newButton.ImageIndex = 0;
			newButton.Name = "new";
			newButton.Tag = "New";
			newButton.Text = "New";
			deleteButton.ImageIndex = 1;
			deleteButton.Name = "delete";
			deleteButton.Tag = "Delete";
			deleteButton.Text = "Delete";
			emptyButton.ImageIndex = 2;
			emptyButton.Name = "empty";
			emptyButton.Tag = "Empty";
			emptyButton.Text = "Empty";
			separator1.Name = "separator1";
			separator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			moveUpButton.ImageIndex = 3;
			moveUpButton.Name = "moveUp";
			moveUpButton.Tag = "Up";
			moveDownButton.ImageIndex = 4;
			moveDownButton.Name = "moveDown";
			moveDownButton.Tag = "Down";
			imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			imageList.Images.SetKeyName(0, "");
			imageList.Images.SetKeyName(1, "");
			imageList.Images.SetKeyName(2, "");
			imageList.Images.SetKeyName(3, "");
			imageList.Images.SetKeyName(4, "");
			imageList.Images.SetKeyName(5, "");
			imageList.Images.SetKeyName(6, "");
			imageList.Images.SetKeyName(7, "");
			imageList.Images.SetKeyName(8, "");
			imageList.Images.SetKeyName(9, "");
			imageList.Images.SetKeyName(10, "");
			imageList.Images.SetKeyName(11, "");
			imageList.Images.SetKeyName(12, "");
			imageList.Images.SetKeyName(13, "");
			imageList.Images.SetKeyName(14, "");
			imageList.Images.SetKeyName(15, "");
			imageList.Images.SetKeyName(16, "JanusGroupCollectionSmall.bmp");
			imageList.Images.SetKeyName(17, "JanusGroupSmall.bmp");
			imageList.Images.SetKeyName(18, "JanusItemCollectionSmall.bmp");
			titleLabel.BackColor = System.Drawing.SystemColors.ControlDark;
			titleLabel.Dock = System.Windows.Forms.DockStyle.Top;
			titleLabel.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			titleLabel.ForeColor = System.Drawing.Color.White;
			titleLabel.Location = new System.Drawing.Point(0, 0);
			titleLabel.Name = "label2";
			titleLabel.Size = new System.Drawing.Size(576, 24);
			titleLabel.TabIndex = 24;
			titleLabel.Text = "BUTTON BAR DESIGNER";
			titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			propertiesLabel.AutoSize = true;
			propertiesLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			propertiesLabel.Location = new System.Drawing.Point(272, 56);
			propertiesLabel.Name = "label1";
			propertiesLabel.Size = new System.Drawing.Size(65, 13);
			propertiesLabel.TabIndex = 15;
			propertiesLabel.Text = "Properties: ";
			itemsLabel.AutoSize = true;
			itemsLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			itemsLabel.Location = new System.Drawing.Point(8, 56);
			itemsLabel.Name = "label0";
			itemsLabel.Size = new System.Drawing.Size(46, 13);
			itemsLabel.TabIndex = 16;
			itemsLabel.Text = "Items: ";
			messageGroup.Anchor = ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			messageGroup.Controls.Add(this.messageLabel);
			messageGroup.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			messageGroup.Location = new System.Drawing.Point(272, 64);
			messageGroup.Name = "messageGroup";
			messageGroup.Size = new System.Drawing.Size(296, 263);
			messageGroup.TabIndex = 22;
			messageGroup.TabStop = false;
			messageGroup.Visible = false;
			messageLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			messageLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			messageLabel.Location = new System.Drawing.Point(3, 17);
			messageLabel.Name = "label4";
			messageLabel.Size = new System.Drawing.Size(290, 243);
			messageLabel.TabIndex = 0;
			treeView.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left);
			treeView.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			treeView.HideSelection = false;
			treeView.ImageIndex = 0;
			treeView.ImageList = imageList;
			treeView.Location = new System.Drawing.Point(8, 72);
			treeView.Name = "treeView";
			treeView.SelectedImageIndex = 0;
			treeView.Size = new System.Drawing.Size(256, 255);
			treeView.TabIndex = 13;
			treeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterExpand);
			treeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterCollapse);
			treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			propertyGrid.Anchor = ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			propertyGrid.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			propertyGrid.LineColor = System.Drawing.SystemColors.Control;
			propertyGrid.Location = new System.Drawing.Point(272, 72);
			propertyGrid.Name = "propertyGrid";
			propertyGrid.Size = new System.Drawing.Size(288, 255);
			propertyGrid.TabIndex = 14;
			propertyGrid.ToolbarVisible = false;
			propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			previewPane.ImageIndex = 10;
			previewPane.Location = new System.Drawing.Point(4, 23);
			previewPane.Name = "previewPane";
			previewPane.Size = new System.Drawing.Size(576, 333);
			previewPane.TabIndex = 1;
			previewPane.Text = "Preview Pane";
			okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			okButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			okButton.Location = new System.Drawing.Point(408, 376);
			okButton.Name = "okButton";
			okButton.Size = new System.Drawing.Size(72, 24);
			okButton.TabIndex = 11;
			okButton.Text = "OK";
			okButton.Click += new System.EventHandler(this.okButton_Click);
			cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			cancelButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			cancelButton.Location = new System.Drawing.Point(504, 376);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new System.Drawing.Size(72, 24);
			cancelButton.TabIndex = 11;
			cancelButton.Text = "Cancel";
			cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			this.ClientSize = new System.Drawing.Size(584, 414);
			this.Controls.Add(this.okButton);
			this.Controls.Add(tabs);
			this.Controls.Add(cancelButton);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "GroupsDesigner";
			this.Text = "GROUPS DESIGNER";
			this.Load += new System.EventHandler(this.GroupsDesigner_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.GroupsDesigner_Closing);
			tabs.ResumeLayout(false);
			designPane.ResumeLayout(false);
			designPane.PerformLayout();
			messageGroup.ResumeLayout(false);
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Copies every group and every item in it, so that tree edits leave the ButtonBar
		/// unchanged until ApplyChanges. An empty Groups collection gives an empty copy.
		/// </summary>
		private ButtonBarGroupCollection CloneGroups() {
			ButtonBarGroupCollection tmpGroups = new ButtonBarGroupCollection(this.buttonBar);
			foreach (ButtonBarGroup tmpGroup in this.buttonBar.Groups) {
				ButtonBarGroup newTmpGroup = tmpGroup.Clone();
				foreach (ButtonBarItem item in tmpGroup.Items) {
					ButtonBarItem tmpItem = item.Clone();
					newTmpGroup.Items.Add(tmpItem);
				}
				tmpGroups.Add(newTmpGroup);
			}
			return tmpGroups;
		}


		/// <summary>
		/// Builds the tree as Button Bar, then Groups, then one node per group with an Items child,
		/// then State Images. Each node's Tag is the object the PropertyGrid will edit. Any
		/// exception is shown in a message box and the tree is left partly built.
		/// </summary>
		private void LoadTree() {
			try {
				ButtonBarGroupCollection tmpGroups = this.CloneGroups();
				// TreeView
				this.treeView.Nodes.Clear();
				TreeNode tmpTreeNode = new TreeNode("Button Bar", 11, 11);
				tmpTreeNode.Tag = this.buttonBar;
				this.treeView.Nodes.Add(tmpTreeNode);
				// Groups
				this.groupsNode = new TreeNode("Groups", 12, 12);
				this.groupsNode.Tag = tmpGroups;
				tmpTreeNode.Nodes.Add(this.groupsNode);
				foreach (ButtonBarGroup item in tmpGroups) {
					// Labels read "[index] key", for example "[2] Group3";
					// propertyGrid_PropertyValueChanged rebuilds the same form when Key changes.
					TreeNode tmpGroupNode = new TreeNode("["+item.index+"] "+item.Key, 13, 13);
					tmpGroupNode.Tag = item;
					this.groupsNode.Nodes.Add(tmpGroupNode);
					// Items
					TreeNode tmpNode = new TreeNode("Items", 14, 14);
					tmpNode.Tag = item.Items;
					tmpGroupNode.Nodes.Add(tmpNode);
					foreach (ButtonBarItem bbItem in item.Items) {
						TreeNode tmpItemNode = new TreeNode("["+bbItem._index+"] "+bbItem.Key, 15, 15);
						tmpItemNode.Tag = bbItem;
						tmpNode.Nodes.Add(tmpItemNode);
					}
				}
				//StateStyles
				TreeNode tmpStateImages = new TreeNode("State Images", 17, 17);
				tmpStateImages.Nodes.Add(this.CreateStateStylesNode(this.buttonBar.GroupsStateStyles, "Groups State Images"));
				tmpStateImages.Nodes.Add(this.CreateStateStylesNode(this.buttonBar.ItemsStateStyles, "Items State Images"));
				tmpTreeNode.Nodes.Add(tmpStateImages);
				//TreeView
				tmpTreeNode.Expand();
				this.groupsNode.Expand();
				tmpStateImages.Expand();
					
			}
			catch (Exception ex) {
				MessageBox.Show (ex.ToString());
			}
		}

		/// <summary>
		/// Adds one child per format style, five in all, each tagged with the bar's own style
		/// object.
		/// </summary>
		private TreeNode CreateStateStylesNode(ButtonBarStateStyles styles, string caption) {
			TreeNode tmpTreeNode = new TreeNode(caption, 16, 16);
			tmpTreeNode.Nodes.Add(this.CreateStyleNode(styles.DisabledFormatStyle, "Disabled Format Style"));
			tmpTreeNode.Nodes.Add(this.CreateStyleNode(styles.FormatStyle, "Format Style"));
			tmpTreeNode.Nodes.Add(this.CreateStyleNode(styles.HotFormatStyle, "Hot Format Style"));
			tmpTreeNode.Nodes.Add(this.CreateStyleNode(styles.PressedFormatStyle, "Pressed Format Style"));
			tmpTreeNode.Nodes.Add(this.CreateStyleNode(styles.SelectedFormatStyle, "Selected Format Style"));
			return tmpTreeNode;
		}

		private TreeNode CreateStyleNode(ButtonBarFormatStyle style, string caption) {
			TreeNode tmpTreeNode = new TreeNode(caption, 8, 8);
			tmpTreeNode.Tag = style;
			return tmpTreeNode;
		}

		/// <summary>
		/// Sets toolbar buttons and the right-hand pane to suit the Tag type: the bar and its
		/// format styles open in the grid and can't be added to or deleted; collections show a help
		/// message and allow New and Empty; a single group or item opens in the grid and allows New
		/// and Delete.
		/// </summary>
		private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
			if (e.Node.Tag == null){
				this.newButton.Enabled = false;
				this.deleteButton.Enabled = false;
				this.emptyButton.Enabled = false;
				this.propertyGrid.Visible = false;
				this.messageGroup.Visible = false;
				return;
			}

			Type tmpType = e.Node.Tag.GetType();

			// Exact type checks mean a subclass of one of these types falls through to the
			// group-or-item branch.
			if (tmpType == typeof(ButtonBar) || tmpType == typeof(ButtonBarFormatStyle)){
				this.newButton.Enabled = false;
				this.emptyButton.Enabled = false;
				this.deleteButton.Enabled = false;
				this.propertyGrid.Visible = true;
				this.messageGroup.Visible = false;
				this.propertyGrid.SelectedObject = e.Node.Tag;
			}else	{
				this.newButton.Enabled = true;
				if (tmpType == typeof(ButtonBarItemCollection) || tmpType == typeof(ButtonBarGroupCollection)) {
					this.emptyButton.Enabled = true;
					if (tmpType == typeof(ButtonBarGroupCollection)) {
						this.newButton.Text = "New ButtonBarGroup";
						this.messageLabel.Text = "To add a new ButtonBarGroup or remove an existing one use the \"New\" or \"Delete\" toolbar button. For editing group properties select the desired group in the treeview below and modify the properties in the Items tab.";
					}else	{
						this.messageLabel.Text = "To add a new ButtonBarItem or remove an existing one use the \"New\" or \"Delete\" toolbar button. For editing items properties select the desired item in the treeview below and modify the properties in the Items tab.";
						this.newButton.Text = "New ButtonBarItem";
					}
					this.deleteButton.Enabled = false;
					this.propertyGrid.Visible = false;
					this.messageGroup.Visible = true;
				}else	{
					this.emptyButton.Enabled = false;
					this.propertyGrid.Visible = true;
					this.messageGroup.Visible = false;
					this.messageLabel.Text = "";
					this.deleteButton.Enabled = true;
					if (tmpType == typeof(ButtonBarGroup)){
						this.newButton.Text = "New ButtonBarGroup";
					}else	{
						this.newButton.Text = "New ButtonBarItem";
					}
					this.propertyGrid.SelectedObject = e.Node.Tag;
				}
			}
			// Move buttons follow the selected node's siblings: the first node can't move up and
			// the last can't move down.
			if (this.treeView.SelectedNode.NextNode == null) {
				this.moveDownButton.Enabled = false;
			}else	{
				this.moveDownButton.Enabled = true;
			}

			if (this.treeView.SelectedNode.PrevNode == null) {
				this.moveUpButton.Enabled = false;
			}else	{
				this.moveUpButton.Enabled = true;
			}
		}

		private void AddItemsNode(TreeNode parent, ButtonBarGroup group) {
			TreeNode tmpTreeNode = new TreeNode("Items", 14, 14);
			tmpTreeNode.Tag = group.Items;
			parent.Nodes.Add(tmpTreeNode);
		}

		/// <summary>
		/// A selected group or the Groups node adds a new group; any other selection is passed to
		/// AddNewItem.
		/// </summary>
		private void AddNew() {
			if (this.ButtonBar != null && this.treeView.SelectedNode != null) {
				if (this.treeView.SelectedNode.Tag.GetType () == typeof(ButtonBarGroup) || this.treeView.SelectedNode.Tag.GetType () == typeof(ButtonBarGroupCollection)) {
					TreeNode tmpNode = null;
					ButtonBarGroup tmpGroup = new ButtonBarGroup("ButtonBarGroup");
					// The keys passed in are the existing group objects taken from the node Tags,
					// so the new key is chosen against the groups still in the tree.
					ArrayList tmpKeys = new ArrayList(this.groupsNode.Nodes.Count);
					foreach (TreeNode node in this.groupsNode.Nodes) {
						tmpKeys.Add(node.Tag);
					}
					tmpGroup.Key = HelperFunctions.GetUniqueKey(typeof(ButtonBarGroup), "Group", 1, tmpKeys);
					// The index prefix is the count before the add, so with three groups the new
					// node reads "[3] ...".
					tmpNode = new TreeNode("["+this.groupsNode.Nodes.Count+"] "+tmpGroup.Key, 13, 13);
					tmpNode.Tag = tmpGroup;
					tmpGroup.collection = (ButtonBarGroupCollection)this.groupsNode.Tag;
					this.groupsNode.Nodes.Add(tmpNode);
					// Selecting the node fires treeView_AfterSelect before the Items child exists.
					this.treeView.SelectedNode = tmpNode;
					this.AddItemsNode (tmpNode, tmpGroup);
					return;
				}else	{
					AddNewItem ();
				}

			}
		}

		/// <summary>
		/// Deletes only from the tree; the object stays out of the Groups collection once
		/// ApplyChanges rebuilds it from the remaining nodes. Selection moves to the next sibling,
		/// or to the previous one when the node is last, before the node is removed.
		/// </summary>
		private void DeleteSelected() {
			if (this.buttonBar != null && this.treeView.SelectedNode != null) {
				if (this.treeView.SelectedNode.Tag.GetType() == typeof(ButtonBarGroup)) {
					TreeNode tmpNode = this.treeView.SelectedNode;
					if (this.treeView.SelectedNode.NextNode == null) {
						this.treeView.SelectedNode = this.treeView.SelectedNode.PrevNode;
					}else	{
						this.treeView.SelectedNode = this.treeView.SelectedNode.NextNode;
					}
					ButtonBarGroup tmpGroup = (ButtonBarGroup)tmpNode.Tag;
					this.treeView.Nodes.Remove(tmpNode);
				}else	if (this.treeView.SelectedNode.Tag.GetType() == typeof(ButtonBarItem)) {
					TreeNode tmpNode = this.treeView.SelectedNode;
					if (this.treeView.SelectedNode.NextNode == null) {
						this.treeView.SelectedNode = this.treeView.SelectedNode.PrevNode;
					}else	{
						this.treeView.SelectedNode = this.treeView.SelectedNode.NextNode;
					}
					ButtonBarItem tmpItem = (ButtonBarItem)tmpNode.Tag;
					this.treeView.Nodes.Remove(tmpNode);
				}
			}
		}

		/// <summary>
		/// Draws an etched rule 45 pixels above the bottom edge and inset 10 pixels each side, a
		/// dark line with a light line one pixel below it, above the OK and Cancel buttons.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {
			// Draw a separator line
			Point p1, p2;
			p1 = new Point(this.ClientRectangle.Left + 10, this.ClientRectangle.Bottom - 45);
			p2 = new Point(this.ClientRectangle.Right - 10, this.ClientRectangle.Bottom - 45);
			e.Graphics.DrawLine(SystemPens.ControlDark, p1, p2);
			p1.Offset(0, 1);
			p2.Offset(0, 1);
			e.Graphics.DrawLine(SystemPens.ControlLightLight, p1, p2);
		}

		/// <summary>
		/// Writes the tree back to the ButtonBar before closing with an OK result.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e) {
			this.ApplyChanges();
			DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Replaces the bar's groups with the tree's group objects in tree order. It first records
		/// every existing container control and the selected group's index. After the rebuild it
		/// disposes each container that no new group still uses, then restores selection by index.
		/// </summary>
		private void ApplyChanges() {
			// Groups syncornization
			ButtonBarGroup[] newGroups = new ButtonBarGroup[this.groupsNode.Nodes.Count];
			// Selecting the first group node, or null when there are none, moves the grid off any
			// node before the groups are rebuilt.
			treeView.SelectedNode = this.groupsNode.FirstNode;
			for (int i=0; i < this.groupsNode.Nodes.Count; i++) {
				ButtonBarGroup grp = (ButtonBarGroup)this.groupsNode.Nodes[i].Tag;
				// The first child of every group node is its Items node, as LoadTree and AddNew
				// build it.
				TreeNode tmpNode = this.groupsNode.Nodes[i].Nodes[0];
				this.ApplyItems(tmpNode, grp);
				newGroups[i] = grp;
			}
			// Clears removed group containers
			ArrayList containers = new ArrayList();
			foreach (ButtonBarGroup grp in this.buttonBar.Groups) {
				if (grp.ContainerControl != null) {
					containers.Add((object)grp.ContainerControl);
				}
			}
			int selectedGroupIndex = 0;
			if (this.buttonBar.selectedGroup != null) {
				selectedGroupIndex = this.buttonBar.selectedGroup.index;
			}
			this.buttonBar.Groups.refreshCollection();
			this.buttonBar.Groups.AddRange(newGroups);
			bool remove = true;
			foreach (ButtonBarContainerControl container in containers) {
				remove = true;
				foreach (ButtonBarGroup grp in newGroups) {
					if (grp.ContainerControl != null && grp.ContainerControl.Equals(container)) {
						remove = false;
						break;
					}
				}
				if (remove) {
					container.Dispose();
				}
			}
			// Selected group
			try {
				// The saved index can point past the new group count, for example 4 when only
				// three groups remain; any exception here is ignored and the selection stays as
				// the rebuild left it.
				this.buttonBar.SelectedGroup = this.buttonBar.Groups[selectedGroupIndex];
			}catch {}
		}

		/// <summary>
		/// Does nothing unless the node is an Items node. Otherwise each item's collection link is
		/// cleared, then the group's items are replaced by the node Tags in tree order.
		/// </summary>
		private void ApplyItems(TreeNode parent, ButtonBarGroup group) {
			if (parent.Tag.GetType() == typeof(ButtonBarItemCollection)) {
				ButtonBarItem[] items = new ButtonBarItem[parent.Nodes.Count];
				for (int k=0; k < parent.Nodes.Count; k++) {
					ButtonBarItem tmpItem = (ButtonBarItem)parent.Nodes[k].Tag;
					tmpItem.collection = null;
					items[k] = tmpItem;
				}
				group.Items.Clear();
				group.Items.AddRange(items);
			}
		}

		/// <summary>
		/// Removes every item whose collection link is null from the group.
		/// </summary>
		private void RemoveOrphanItems(ButtonBarGroup group) {
			foreach (ButtonBarItem item in group.Items) {
				if (item.collection == null) {
					group.Items.Remove(item);
				}
			}
		}

		/// <summary>
		/// Leaves the bar's groups as they were, except that any tree group whose collection link
		/// is null is removed from the bar's Groups, and orphaned items are removed from each
		/// group. Closes without setting DialogResult.
		/// </summary>
		private void cancelButton_Click(object sender, System.EventArgs e) {
			foreach (TreeNode node in this.groupsNode.Nodes) {
				ButtonBarGroup grp = (ButtonBarGroup)node.Tag;
				if (grp.collection == null) {
					this.buttonBar.Groups.Remove(grp);
				}
				this.RemoveOrphanItems (grp);
			}
			this.Close();
		}

		/// <summary>
		/// The target index is taken before the node is removed. In [A, B, C] with B selected, ndx
		/// is 0 and B is reinserted first. Reselecting the node runs treeView_AfterSelect again,
		/// which updates the move buttons.
		/// </summary>
		private void MoveUp() {
			if (this.treeView.SelectedNode.PrevNode != null) {
				TreeNode node = this.treeView.SelectedNode.Parent;
				TreeNode node2 = this.treeView.SelectedNode;
				int ndx = this.treeView.SelectedNode.Index-1;
				node.Nodes.Remove(node2 );
				node.Nodes.Insert(ndx , node2 );
				this.treeView.SelectedNode = node2;
			}
		}

		/// <summary>
		/// With [A, B, C] and B selected, ndx is 2; after removal the list is [A, C], so inserting
		/// at 2 gives [A, C, B].
		/// </summary>
		private void MoveDown() {
			if (this.treeView.SelectedNode.NextNode != null) {
				TreeNode node = this.treeView.SelectedNode.Parent;
				TreeNode node2 = this.treeView.SelectedNode;
				int ndx = this.treeView.SelectedNode.Index + 1;
				node.Nodes.Remove(node2 );
				node.Nodes.Insert(ndx , node2 );
				this.treeView.SelectedNode = node2;
			}
		}

		/// <summary>
		/// Finds the Items node that will take the new item: a selected group's first child, the
		/// Items node itself, or a selected item's parent.
		/// </summary>
		private void AddNewItem() {
			if (this.ButtonBar != null && this.treeView.SelectedNode != null) {
				TreeNode tmpNode = null;
				Type type = this.treeView.SelectedNode.Tag.GetType();
				ButtonBarItem tmpItem = new ButtonBarItem ("ButtonBarItem");
				TreeNode tmpParent = null;
				if (type == typeof(ButtonBarGroup)) {
					tmpParent = this.treeView.SelectedNode.Nodes [0];
				}
				if (type == typeof(ButtonBarItemCollection)) {
					tmpParent = this.treeView.SelectedNode;
				}else if (type == typeof(ButtonBarItem)) {
					tmpParent = this.treeView.SelectedNode.Parent;
				}
				// Sibling Tags are the keys passed in, so the new key is chosen within this
				// group's items only.
				ArrayList tmpKeys = new ArrayList(tmpParent.Nodes.Count);
				foreach (TreeNode node in tmpParent.Nodes) {
					tmpKeys.Add(node.Tag);
				}
				// Links the item to the cloned collection shown by the Items node.
				tmpItem.collection = (ButtonBarItemCollection)tmpParent.Tag;
				tmpItem.Key = HelperFunctions.GetUniqueKey(typeof(ButtonBarItem), "Item", 1, tmpKeys);
				tmpNode = new TreeNode("["+tmpParent.Nodes.Count+"] "+tmpItem.Key, 15, 15);
				tmpNode.Tag = tmpItem;
				tmpParent.Nodes.Add(tmpNode);
				this.treeView.SelectedNode = tmpNode;

			}
		}

		/// <summary>
		/// Only Key changes alter a node label; the "[index] " prefix is rebuilt from the node's
		/// current position.
		/// </summary>
		private void propertyGrid_PropertyValueChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e) {
			if (e.ChangedItem.PropertyDescriptor.Name == "Key") {
				this.treeView.SelectedNode.Text = "["+this.treeView.SelectedNode.Index+"] " + e.ChangedItem.Value.ToString();
			}
		}

		/// <summary>
		/// Reads ViewState, which defaults to "Normal". A stored "Minimized", or any other value,
		/// leaves WindowState unchanged. Stored size and position are clamped to the virtual
		/// screen, and any registry or cast error is ignored. For example, a stored width of 2500
		/// on a 1920-wide desktop becomes 1920, and X is then moved so the right edge fits.
		/// </summary>
		private void GroupsDesigner_Load(object sender, System.EventArgs e) {
			try {
				using (RegistryKey crtKey = Registry.CurrentUser.CreateSubKey(@"Software\SampleVendor\GroupDesigner" )) {
				Rectangle tmpBounds = Rectangle.Empty;
				string tmpState = (string) crtKey.GetValue("ViewState", FormWindowState.Normal.ToString());
				if (tmpState == "Normal") {
					this.WindowState = FormWindowState.Normal;
				} else if (tmpState == "Maximized") {
					this.WindowState = FormWindowState.Maximized;
				}
				if (this.WindowState != FormWindowState.Minimized)
				{
					// set up defaults
					tmpBounds.Width = (int) crtKey.GetValue("Width", Width);
					tmpBounds.Height = (int) crtKey.GetValue("Height", Height);
					tmpBounds.Y = (int) crtKey.GetValue("Top", Top);
					tmpBounds.X = (int) crtKey.GetValue("Left", Left);
					if (tmpBounds.Width > SystemInformation.VirtualScreen.Width) {
						tmpBounds.Width = SystemInformation.VirtualScreen.Width;
					}
					if (tmpBounds.Height > SystemInformation.VirtualScreen.Height) {
						tmpBounds.Height = SystemInformation.VirtualScreen.Height;
					}
					// Size is clamped first, so moving the left edge back is enough to bring the
					// right edge on screen.
					if (tmpBounds.Right > SystemInformation.VirtualScreen.Right) {
						tmpBounds.X = SystemInformation.VirtualScreen.Right - tmpBounds.Width;
					}
					if (tmpBounds.X < SystemInformation.VirtualScreen.Left) {
						tmpBounds.X = SystemInformation.VirtualScreen.Left;
					}
					if (tmpBounds.Bottom > SystemInformation.VirtualScreen.Bottom) {
						tmpBounds.Y = SystemInformation.VirtualScreen.Bottom - tmpBounds.Height;
					}
					if (tmpBounds.Y < SystemInformation.VirtualScreen.Top) {
						tmpBounds.Y = SystemInformation.VirtualScreen.Top;
					}
					Bounds = tmpBounds;
				}
				}
			} catch {
				// do nothing
			}
			// End Window Size code
			this.propertyGrid.CommandsVisibleIfAvailable = false;
			this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.propertyGrid.ToolbarVisible = true;
			// Selecting the root fires treeView_AfterSelect, which sets up the grid and toolbar
			// for the bar itself.
			this.treeView.SelectedNode=treeView.Nodes[0];
			this.treeView.Nodes[0].Expand();
		}

		/// <summary>
		/// WindowState is saved as an enum object, which the registry stores as its name string;
		/// GroupsDesigner_Load compares against "Normal" and "Maximized". Write errors are ignored.
		/// </summary>
		private void GroupsDesigner_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			try {
				using (RegistryKey crtKey = Registry.CurrentUser.CreateSubKey(@"Software\SampleVendor\GroupDesigner" )) {
				crtKey.SetValue("Width", Width);
				crtKey.SetValue("Height", Height);
				crtKey.SetValue("Top", Top);
				crtKey.SetValue("Left", Left);
				crtKey.SetValue("ViewState", WindowState);
				}
			} catch {
				// do nothing
			}
		}

		/// <summary>
		/// Buttons are told apart by position in the toolbar: index 3 is the separator and has no
		/// case.
		/// </summary>
		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e) {
			switch (toolBar.Buttons.IndexOf(e.Button)) {
				case 0: { //new
					this.AddNew();
					break;
				}
				case 1: { //delete
					this.DeleteSelected ();
					break;
				}
				case 2: { //empty
					// Empty clears the child nodes of the selected collection node; the objects
					// leave the bar at the next ApplyChanges.
					this.treeView.SelectedNode.Nodes.Clear();
					break;
				}
				case 4: { //up
					this.MoveUp();
					break;
				}
				case 5: { //down
					this.MoveDown();
					break;
				}

			}
		}

		/// <summary>
		/// Tree edits are applied before any switch away from the design pane, so the preview shows
		/// them. This also runs on the first switch, while currentTab is still null.
		/// </summary>
		private void tabs_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (this.currentTab != this.previewPane) this.ApplyChanges();
			this.CurrentTab = this.tabs.SelectedTab;
		}

		/// <summary>
		/// The setter unhooks and disposes the old editor before fitting the new one into the
		/// selected tab and giving it the bar.
		/// </summary>
		private IDesignerPage CurrentEditor {
			get {
				return this.currentEditor;
			}

			set {
				if (this.currentEditor != value) {
					if (this.currentEditor != null) {
						this.currentEditor.SelectTab -= new System.EventHandler(this.editor_SelectTab);
						((Control)this.currentEditor).Dispose();
					}
					this.currentEditor = value;
					if (this.currentEditor != null) {
						((Control)this.currentEditor).Dock = System.Windows.Forms.DockStyle.Fill;
						this.currentEditor.ButtonBar = this.buttonBar;
						this.currentEditor.SelectTab += new System.EventHandler(this.editor_SelectTab);
						this.tabs.SelectedTab.Controls.Add((Control)this.currentEditor);
					}
				}
			}
		}

		/// <summary>
		/// Ignored while the preview tab is showing. A selected real layout, rather than "(None)",
		/// has the tree applied first. A different layout is switched to only if the editor
		/// commits. The old layout's Update runs before the bar changes layout, and then the tree
		/// is rebuilt from the bar.
		/// </summary>
		private void layoutList_SelectedValueChanged(object sender, System.EventArgs e) {
			if (this.currentTab == this.previewPane) return;
			if (this.layoutList.SelectedValue != null) this.ApplyChanges ();
			if (this.buttonBar.CurrentLayout != (ButtonBarLayout)this.layoutList.SelectedValue)
			{
				if (this.currentEditor != null && !this.CurrentEditor.CommitChanges()) {
					return;
				}
				this.CurrentEditor = null;
				if (this.buttonBar.CurrentLayout != null) this.buttonBar.CurrentLayout.Update();
				this.buttonBar.CurrentLayout = (ButtonBarLayout)this.layoutList.SelectedValue;
				this.ReloadTree();
			}
		}

		/// <summary>
		/// The handler is detached while the DataSource is replaced, so rebinding can't trigger a
		/// layout switch. Setting the selection after reattaching does fire it, but the selected
		/// layout then equals CurrentLayout, so nothing switches.
		/// </summary>
		private void LoadLayouts() {
			layoutList.SelectedValueChanged -= new System.EventHandler(layoutList_SelectedValueChanged);
			ArrayList tmpList = new ArrayList();
			// "(None)" carries a null object, so choosing it sets CurrentLayout to null.
			tmpList.Add (new ObjectName(null, "(None)"));
			this.AddLayouts(tmpList, this.buttonBar.Layouts, 0);
			layoutList.ValueMember = "Object";
			layoutList.DisplayMember = "Name";
			layoutList.DataSource = tmpList;
			layoutList.SelectedValueChanged += new System.EventHandler(layoutList_SelectedValueChanged);
			if (this.buttonBar.CurrentLayout != null) {
				layoutList.SelectedValue = this.buttonBar.CurrentLayout;
			} else	{
				layoutList.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Depth-first, so each layout is followed by its children, indented three spaces per
		/// level; a grandchild gets six spaces.
		/// </summary>
		private void AddLayouts(ArrayList itemKeys, ButtonBarLayoutCollection layouts, int level) {
			foreach (ButtonBarLayout layout in layouts) {
				itemKeys.Add(new ObjectName(layout, new string(' ', level*3) + this.GetLayoutText(layouts.IndexOf(layout), layout)));
				this.AddLayouts(itemKeys, layout.ChildLayouts, level+1);
			}
		}

		private string GetLayoutText(int ndx, ButtonBarLayout layout) {
			return "["+ndx+"] ("+layout.Key+")";
		}

		/// <summary>
		/// LoadTree rebuilds fresh copies from the bar, dropping unapplied tree edits, and
		/// selecting the root resets the grid and toolbar.
		/// </summary>
		private void ReloadTree() {
			LoadTree ();
			treeView.SelectedNode = treeView.Nodes[0];
		}

		private void editor_SelectTab(object sender, System.EventArgs e) {
			tabs.SelectedTab = designPane;
		}

		/// <summary>
		/// The setter cancels the switch when the current editor refuses CommitChanges by selecting
		/// the old tab again. Entering the preview pane creates a LayoutEditorPage; entering the
		/// design pane reloads the tree and layout list from the bar.
		/// </summary>
		private System.Windows.Forms.TabPage CurrentTab {
			get {
				return this.currentTab;
			}

			set {
				if (this.currentTab != value) {
					if (this.currentEditor != null && !this.currentEditor.CommitChanges()) {
						tabs.SelectedTab = currentTab;
						return;
					}
					currentTab = value;
					switch (this.currentTab.Name) {
						case "previewPane" : {
								this.CurrentEditor = new LayoutEditorPage();
								break;
							}
						case "designPane" : {
								this.LoadTree();
								this.LoadLayouts();
								break;
							}
						default : {
								this.CurrentEditor = null;
								break;
							}

					}
				}
			}
		}

		/// <summary>
		/// Nodes shown with image 18 revert to 17 when collapsed; treeView_AfterExpand makes the
		/// reverse swap, so State Images shows a different icon when expanded.
		/// </summary>
		private void treeView_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e) {
			if (e.Node.ImageIndex == 18) {
				e.Node.ImageIndex = 17;
				e.Node.SelectedImageIndex = 17;
			}
		}

		private void treeView_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e) {
			if (e.Node.ImageIndex == 17) {
				e.Node.ImageIndex = 18;
				e.Node.SelectedImageIndex = 18;
			}
		}

	}
}
