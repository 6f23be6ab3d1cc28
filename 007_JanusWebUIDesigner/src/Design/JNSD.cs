/*
 * Shows the layouts of either a command manager or a panel manager as a tree, with a property grid
 * for the selected layout and buttons and toolbar actions that change the layout set. Every method
 * picks the manager by testing commandManager for null; when it is null, the panel manager is
 * used. Setting a manager through the IManagerEditorPage interface rebuilds the tree. Each button handler edits
 * the layout objects in place, rebuilds the tree with RefreshLayoutNodes, then reports the edit
 * through the designer's IComponentChangeService, the DataChanged event, or both. Tree nodes carry
 * their layout object in Tag, which FindNode uses to reselect a layout after a rebuild.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Janus.Web.UI.Dock;
using Janus.Web.UI.CommandBars;
using Janus.Web.UI.Design;

namespace Janus.Web.UI.Designer.Design
{
	internal partial class JNSD : System.Windows.Forms.UserControl, IManagerEditorPage
	{
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.ToolBarButton toolBarLoadLayout;
		private System.Windows.Forms.ToolBarButton toolBarSaveLayout;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		/// <summary>
		/// Each node's Tag holds the UICommandBarsLayout or UIPanelLayout it shows, and most
		/// handlers cast SelectedNode.Tag back to that type.
		/// </summary>
		private System.Windows.Forms.TreeView layoutNodes;
		private System.Windows.Forms.Splitter splitter;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnCreateChildLayout;
		private PropertyGrid propertyGrid;
		private System.Windows.Forms.Button btnCreateLayout;
		/// <summary>
		/// Its Click handler stores a new layout under a key from a dialog. It starts disabled, and
		/// only RefreshLayoutNodes enables it, when the manager has no current layout.
		/// </summary>
		private System.Windows.Forms.Button btnRemoveLayout;
		private System.Windows.Forms.Button btnRenameLayout;
		private System.Windows.Forms.Button btnDuplicateLayout;
		private System.Windows.Forms.Button btnSetCurrent;
		private System.ComponentModel.IContainer components;

		internal JNSD()
		{
			this.InitializeComponent();
		}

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
		/// The image list's indexes are used by position: 0 and 1 are the load and save toolbar
		/// images, 2 marks an ordinary layout node and 3 marks the current or unsaved layout.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JNSD));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.toolBarLoadLayout = new System.Windows.Forms.ToolBarButton();
			this.toolBarSaveLayout = new System.Windows.Forms.ToolBarButton();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.layoutNodes = new System.Windows.Forms.TreeView();
			this.splitter = new System.Windows.Forms.Splitter();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnCreateChildLayout = new System.Windows.Forms.Button();
			this.propertyGrid = new PropertyGrid();
			this.btnCreateLayout = new System.Windows.Forms.Button();
			this.btnRemoveLayout = new System.Windows.Forms.Button();
			this.btnRenameLayout = new System.Windows.Forms.Button();
			this.btnDuplicateLayout = new System.Windows.Forms.Button();
			this.btnSetCurrent = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.CreatePrompt = true;
			this.saveFileDialog.DefaultExt = "xml";
			this.saveFileDialog.Filter = "XML Layout (*.xml|*.xml|All Files (*.*)|*.*";
			this.saveFileDialog.Title = "Save layout file";
			// 
			// toolBar
			// 
			this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																				  this.toolBarLoadLayout,
																				  this.toolBarSaveLayout});
			this.toolBar.Divider = false;
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.imageList;
			this.toolBar.Location = new System.Drawing.Point(2, 2);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(645, 23);
			this.toolBar.TabIndex = 13;
			this.toolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBar.Wrappable = false;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// toolBarLoadLayout
			// 
			this.toolBarLoadLayout.ImageIndex = 0;
			this.toolBarLoadLayout.Text = "Load layout file...";
			// 
			// toolBarSaveLayout
			// 
			this.toolBarSaveLayout.ImageIndex = 1;
			this.toolBarSaveLayout.Text = "Save layout file...";
			// 
			// openFileDialog
			// 
			this.openFileDialog.AddExtension = false;
			this.openFileDialog.Filter = "XML Layout (*.xml|*.xml|All Files (*.*)|*.*";
			// 
			// LayoutNodes
			// 
			this.layoutNodes.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.layoutNodes.Dock = System.Windows.Forms.DockStyle.Left;
			this.layoutNodes.FullRowSelect = true;
			this.layoutNodes.HideSelection = false;
			this.layoutNodes.ImageList = this.imageList;
			this.layoutNodes.Location = new System.Drawing.Point(2, 25);
			this.layoutNodes.Name = "LayoutNodes";
			this.layoutNodes.Size = new System.Drawing.Size(272, 290);
			this.layoutNodes.TabIndex = 14;
			this.layoutNodes.DoubleClick += new System.EventHandler(this.layoutNodes_DoubleClick);
			this.layoutNodes.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.layoutNodes_AfterSelect);
			// 
			// splitter
			// 
			this.splitter.Location = new System.Drawing.Point(274, 25);
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size(4, 290);
			this.splitter.TabIndex = 23;
			this.splitter.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																			 this.btnCreateChildLayout,
																			 this.propertyGrid,
																			 this.btnCreateLayout,
																			 this.btnRemoveLayout,
																			 this.btnRenameLayout,
																			 this.btnDuplicateLayout,
																			 this.btnSetCurrent});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(278, 25);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(369, 290);
			this.panel1.TabIndex = 24;
			// 
			// btnCreateChildLayout
			// 
			this.btnCreateChildLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCreateChildLayout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCreateChildLayout.Location = new System.Drawing.Point(240, 60);
			this.btnCreateChildLayout.Name = "btnCreateChildLayout";
			this.btnCreateChildLayout.Size = new System.Drawing.Size(124, 24);
			this.btnCreateChildLayout.TabIndex = 29;
			this.btnCreateChildLayout.Text = "Create child layout";
			this.btnCreateChildLayout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnCreateChildLayout.Click += new System.EventHandler(this.btnCreateChildLayout_Click);
			// 
			// propertyGrid
			// 
			this.propertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.propertyGrid.CommandsVisibleIfAvailable = true;
			this.propertyGrid.HelpVisible = false;
			this.propertyGrid.LargeButtons = false;
			this.propertyGrid.LineColor = System.Drawing.SystemColors.ControlLight;
			this.propertyGrid.Location = new System.Drawing.Point(2, 0);
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.propertyGrid.Size = new System.Drawing.Size(233, 296);
			this.propertyGrid.TabIndex = 28;
			this.propertyGrid.Text = "PropertyGrid";
			this.propertyGrid.ToolbarVisible = false;
			this.propertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			// 
			// btnCreateLayout
			// 
			this.btnCreateLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCreateLayout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCreateLayout.Location = new System.Drawing.Point(240, 112);
			this.btnCreateLayout.Name = "btnCreateLayout";
			this.btnCreateLayout.Size = new System.Drawing.Size(124, 24);
			this.btnCreateLayout.TabIndex = 26;
			this.btnCreateLayout.Text = "Create layout";
			this.btnCreateLayout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnCreateLayout.Click += new System.EventHandler(this.btnCreateLayout_Click);
			// 
			// btnRemoveLayout
			// 
			this.btnRemoveLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemoveLayout.Enabled = false;
			this.btnRemoveLayout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnRemoveLayout.Location = new System.Drawing.Point(240, 8);
			this.btnRemoveLayout.Name = "btnRemoveLayout";
			this.btnRemoveLayout.Size = new System.Drawing.Size(124, 24);
			this.btnRemoveLayout.TabIndex = 25;
			this.btnRemoveLayout.Text = "Remove layout";
			this.btnRemoveLayout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnRemoveLayout.Click += new System.EventHandler(this.btnRemoveLayout_Click);
			// 
			// btnRenameLayout
			// 
			this.btnRenameLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRenameLayout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnRenameLayout.Location = new System.Drawing.Point(240, 86);
			this.btnRenameLayout.Name = "btnRenameLayout";
			this.btnRenameLayout.Size = new System.Drawing.Size(124, 24);
			this.btnRenameLayout.TabIndex = 24;
			this.btnRenameLayout.Text = "Rename layout...";
			this.btnRenameLayout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnRenameLayout.Click += new System.EventHandler(this.btnRenameLayout_Click);
			// 
			// btnDuplicateLayout
			// 
			this.btnDuplicateLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDuplicateLayout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDuplicateLayout.Location = new System.Drawing.Point(240, 34);
			this.btnDuplicateLayout.Name = "btnDuplicateLayout";
			this.btnDuplicateLayout.Size = new System.Drawing.Size(124, 24);
			this.btnDuplicateLayout.TabIndex = 23;
			this.btnDuplicateLayout.Text = "Duplicate layout";
			this.btnDuplicateLayout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnDuplicateLayout.Click += new System.EventHandler(this.btnDuplicateLayout_Click);
			// 
			// btnSetCurrent
			// 
			this.btnSetCurrent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSetCurrent.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSetCurrent.Location = new System.Drawing.Point(240, 138);
			this.btnSetCurrent.Name = "btnSetCurrent";
			this.btnSetCurrent.Size = new System.Drawing.Size(124, 24);
			this.btnSetCurrent.TabIndex = 27;
			this.btnSetCurrent.Text = "Set current";
			this.btnSetCurrent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSetCurrent.Click += new System.EventHandler(this.btnSetCurrent_Click);
			// 
			// JNSD
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel1,
																		  this.splitter,
																		  this.layoutNodes,
																		  this.toolBar});
			this.DockPadding.All = 2;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "UIDialogLayouts";
			this.Size = new System.Drawing.Size(649, 317);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#region Variables

		private UICommandManager commandManager;
		private UICommandManagerDesigner commandManagerDesigner;
		private UIPanelManager panelManager;
		private UIPanelManagerDesigner panelManagerDesigner;

		/// <summary>
		/// Assigning a different manager rebuilds the tree at once. Assigning the same reference
		/// again does nothing.
		/// </summary>
		UICommandManager IManagerEditorPage.CommandManager
		{
			get
			{
				return commandManager;
			}
			set
			{
				if (value != commandManager)
				{
					commandManager = value;
					this.RefreshLayoutNodes();
				}
			}
		}

		UICommandManagerDesigner IManagerEditorPage.CommandManagerDesigner
		{
			get
			{
				return commandManagerDesigner;
			}
			set
			{
				commandManagerDesigner = value;
			}
		}

		UIPanelManager IManagerEditorPage.PanelManager
		{
			get
			{
				return panelManager;
			}
			set
			{
				if (value != panelManager)
				{
					panelManager = value;
					this.RefreshLayoutNodes();
				}
			}
		}

		UIPanelManagerDesigner IManagerEditorPage.PanelManagerDesigner
		{
			get
			{
				return panelManagerDesigner;
			}
			set
			{
				panelManagerDesigner = value;
			}
		}

		#endregion

		/// <summary>
		/// Edits are applied straight to the layout objects as they happen, so nothing is held back
		/// here and success is always reported.
		/// </summary>
		bool IManagerEditorPage.CommitChanges()
		{
			return true;
		}
		
		/// <summary>
		/// Rebuilds the whole tree from the active manager, so every handler that changes layouts
		/// calls this afterwards. Any exception is caught here and its stack trace is shown in a
		/// message box.
		/// </summary>
		private void RefreshLayoutNodes()
		{
			try
			{
				// clear all nodes
				layoutNodes.Nodes.Clear();

				// customize the nodes
				if (commandManager != null)
				{
					// CommandBars
					UICommandBarsLayout layout = commandManager.CurrentLayout;
					// The manager has no current layout, so the layout returned by GetLayout is
					// shown as an extra top node with the current image. The remove button is
					// enabled so that this layout can be stored.
					if (layout == null)
					{
						layout = commandManager.GetLayout();
						
						TreeNode node = this.CreateLayoutNode(layout);
						node.ImageIndex = 3;
						node.SelectedImageIndex = 3;
						layoutNodes.Nodes.Add(node);

						btnRemoveLayout.Enabled = true;
						layoutNodes.SelectedNode = node;		
					}
					else
					{
						btnRemoveLayout.Enabled = false;
					}

					// Top-level layouts follow in collection order, and CreateLayoutNode adds
					// their children recursively.
					foreach (UICommandBarsLayout item in commandManager.Layouts)
					{
						layoutNodes.Nodes.Add(this.CreateLayoutNode(item));
					}

					if (commandManager.CurrentLayout != null)
						this.SelectLayoutNode(commandManager.CurrentLayout);
				}
				else
				{
					// Panels
					UIPanelLayout layout = panelManager.CurrentLayout;
					if (layout == null)
					{
						layout = panelManager.GetLayout();
						
						TreeNode node = this.CreateLayoutNode(layout);
						node.ImageIndex = 3;
						node.SelectedImageIndex = 3;
						layoutNodes.Nodes.Add(node);

						btnRemoveLayout.Enabled = true;
						layoutNodes.SelectedNode = node;		
					}
					else
					{
						btnRemoveLayout.Enabled = false;
					}

					foreach (UIPanelLayout item in panelManager.Layouts)
					{
						layoutNodes.Nodes.Add(this.CreateLayoutNode(item));
					}

					if (panelManager.CurrentLayout != null)
						this.SelectLayoutNode(panelManager.CurrentLayout);
				}
				// UpdateButtons must run after the selection has been set above, because it reads
				// SelectedNode.Tag.
				layoutNodes.Focus();
				this.UpdateButtons();
			}
			catch (Exception E)
			{
				MessageBox.Show(E.StackTrace);
			}
		}

		/// <summary>
		/// Builds the node for one command-bar layout and, recursively, its whole subtree. The
		/// caption is "(Root layout)" when the layout belongs to no collection. Otherwise it is its
		/// position and key: a layout at index 2 with key "Main" gives "[2] Main".
		/// </summary>
		private TreeNode CreateLayoutNode(UICommandBarsLayout layout)
		{
			string text = "";

			if (layout.LayoutCollection == null)
			{
				text = "(Root layout)";
			}
			else
			{
				text = "[" + layout.LayoutCollection.IndexOf(layout) + "] " + layout.Key + "";
			}

			// caption
			TreeNode node = new TreeNode(text, 2, 2);
			
			if (layout.IsCurrentLayout)
			{
				node.SelectedImageIndex = 3;
				node.ImageIndex = 3;
			}

			node.Tag = layout;

			// populate child nodes
			foreach (UICommandBarsLayout childLayout in layout.ChildLayouts)
			{
                node.Nodes.Add(CreateLayoutNode(childLayout));
			}

			node.Expand();

			return node;
		}

		/// <summary>
		/// Same as the command-bar overload, for panel layouts: the caption rules, the image 3 for
		/// the current layout and the recursive, expanded children all match.
		/// </summary>
		private TreeNode CreateLayoutNode(UIPanelLayout layout)
		{
			string text = "";

			if (layout.LayoutCollection == null)
			{
				text = "(Root layout)";
			}
			else
			{
				text = "[" + layout.LayoutCollection.IndexOf(layout) + "] " + layout.Key + "";
			}

			// caption
			TreeNode node = new TreeNode(text, 2, 2);
			
			if (layout.IsCurrentLayout)
			{
				node.SelectedImageIndex = 3;
				node.ImageIndex = 3;
			}

			node.Tag = layout;

			// populate child nodes
			foreach (UIPanelLayout childLayout in layout.ChildLayouts)
			{
				node.Nodes.Add(CreateLayoutNode(childLayout));
			}

			node.Expand();

			return node;
		}

		/// <summary>
		/// The change service is fetched through the Site of the manager being edited.
		/// OnComponentChanged is called with a null member and null values, which marks the whole
		/// manager as changed. The design-time HTML is rebuilt only when asked, which is when the
		/// current layout changed.
		/// </summary>
		private void NotifyComponentChanged(bool updateDesignTimeHtml)
		{
			System.ComponentModel.Design.IComponentChangeService eventService =
				(System.ComponentModel.Design.IComponentChangeService)
				(commandManager != null ? (System.Web.UI.Control)commandManager : panelManager).Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService));

			if (eventService != null)
			{
				if (commandManager != null)
				{
					eventService.OnComponentChanged(commandManager, null, null, null);
				}
				else
				{
					eventService.OnComponentChanged(panelManager, null, null, null);
				}

				if (updateDesignTimeHtml)
				{
					if (commandManagerDesigner != null)
					{
						commandManagerDesigner.UpdateDesignTimeHtml();
					}
					else
					{
						panelManagerDesigner.UpdateDesignTimeHtml();
					}
				}
			}
		}

		/// <summary>
		/// Removes the selected layout from the collection that holds it, together with its
		/// subtree. A root node has no collection, so nothing is removed, but the tree is still
		/// rebuilt and the change is still reported.
		/// </summary>
		private void btnCreateLayout_Click(object sender, System.EventArgs e)
		{
			if (layoutNodes.SelectedNode == null) return;

			TreeNode node1 = layoutNodes.SelectedNode;
			if (commandManager != null)
			{
				UICommandBarsLayout layout = (UICommandBarsLayout)node1.Tag;
				if (layout.LayoutCollection != null)
				{
					layout.LayoutCollection.Remove(layout);
				}
			}
			else
			{
				UIPanelLayout layout = (UIPanelLayout)node1.Tag;
				if (layout.LayoutCollection != null)
				{
					layout.LayoutCollection.Remove(layout);
				}
			}

			this.RefreshLayoutNodes();
			this.UpdateButtons();

			this.NotifyComponentChanged(false);
			this.OnDataChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Stores the layout returned by GetLayout as a new top-level layout and makes it current.
		/// It is added to Layouts before its key is set. If setting the key to dlg.InputText throws, the
		/// first unused "LayoutN" is used instead: with Layout1 and Layout2 taken, it gets Layout3.
		/// </summary>
		private void btnRemoveLayout_Click(object sender, System.EventArgs e)
		{
			InsertTextForm dlg = new InsertTextForm();
			dlg.InputText = "";
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				if (commandManager != null)
				{
					UICommandBarsLayout layout = commandManager.GetLayout();	
					commandManager.Layouts.Add(layout);
					try
					{
						layout.Key = dlg.InputText;
					}
					catch
					{
						int i = 1;
						while (commandManager.Layouts.Contains("Layout" + i))
							i++;

						layout.Key = "Layout" + i;
					}

					commandManager.CurrentLayout = layout;
				}
				else
				{
					UIPanelLayout layout = panelManager.GetLayout();
					panelManager.Layouts.Add(layout);
					try
					{
						layout.Key = dlg.InputText;
					}
					catch
					{
						int i = 1;
						while (panelManager.Layouts.Contains("Layout" + i))
							i++;

						layout.Key = "Layout" + i;
					}

					panelManager.CurrentLayout = layout;
				}

				this.RefreshLayoutNodes();
				this.OnDataChanged(EventArgs.Empty);
			}

			dlg.Dispose();
		}

		/// <summary>
		/// The Delete key runs the same removal as btnCreateLayout_Click.
		/// </summary>
		private void layoutNodes_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete) 
				this.btnCreateLayout_Click(null, EventArgs.Empty);
		}

		/// <summary>
		/// Copies the selected layout into the same collection under the key "Copy of " plus the
		/// original key, then makes the copy current. If that key is taken, the first free number
		/// is appended with no space: "Copy of Main", then "Copy of Main1", and so on.
		/// </summary>
		private void btnRenameLayout_Click(object sender, System.EventArgs e)
		{
			try
			{
				TreeNode node = layoutNodes.SelectedNode;
				if (node != null)
				{
					if (commandManager != null)
					{
						UICommandBarsLayout layout = (UICommandBarsLayout)node.Tag;
						// When the selected layout is the current one, Update is called on it
						// before CloneLayout, so the copy is made after that update.
						if (layout == commandManager.CurrentLayout)
						{
							layout.Update();
						}

						UICommandBarsLayout newLayout = layout.CloneLayout(true);
						newLayout.Key = "Copy of " + layout.Key;

						// A layout with no collection, the root, is cloned and made current
						// without being added to any collection.
						if (layout.LayoutCollection != null)
						{
							if (layout.LayoutCollection.Contains(newLayout.Key))
							{
								int i = 1;
								while (layout.LayoutCollection.Contains(newLayout.Key + i)) i++;
								newLayout.Key = newLayout.Key + i;
							}

							layout.LayoutCollection.Add(newLayout);
						}

						commandManager.CurrentLayout = newLayout;
					}
					else
					{
						UIPanelLayout layout = (UIPanelLayout)node.Tag;
						if (layout == panelManager.CurrentLayout)
						{
							layout.Update();
						}

						UIPanelLayout newLayout = layout.CloneLayout(true);
						newLayout.Key = "Copy of " + layout.Key;

						if (layout.LayoutCollection != null)
						{
							if (layout.LayoutCollection.Contains(newLayout.Key))
							{
								int i = 1;
								while (layout.LayoutCollection.Contains(newLayout.Key + i)) i++;
								newLayout.Key = newLayout.Key + i;
							}

							layout.LayoutCollection.Add(newLayout);
						}

						panelManager.CurrentLayout = newLayout;
					}
					
					this.RefreshLayoutNodes();
					this.OnDataChanged(EventArgs.Empty);
				}
			}
			catch (Exception E)
			{
				MessageBox.Show(E.ToString());
			}
		}

		/// <summary>
		/// Makes the selected layout current. Selecting the root node only raises SelectTab. If the
		/// manager has no current layout, the user is warned: Cancel aborts, and OK goes on and
		/// raises DataChanged. Otherwise Update is called on the outgoing current layout before the
		/// switch.
		/// </summary>
		private void btnSetCurrent_Click(object sender, System.EventArgs e)
		{
			try
			{
				TreeNode node = layoutNodes.SelectedNode;
				if (node != null)
				{
					bool layoutChanged = false;

					if (commandManager != null)
					{
						UICommandBarsLayout layout = (UICommandBarsLayout)node.Tag;
						if (layout.LayoutCollection == null)
						{
							this.OnSelectTab(EventArgs.Empty);
						}
						else
						{
							if (commandManager.CurrentLayout == null)
							{
								if (MessageBox.Show("The current layout has been created inside this design-mode session, but has" +
									" not been stored yet. Star.Web.UI will use the layout definition that has been created" +
									" by the collections editors.\n" +
									"Select OK to use the current layout (and discard any changes) or Cancel to save" +
									" the current layout.", "Janus.Web.UI.Designer Warning", 
									MessageBoxButtons.OKCancel,
									MessageBoxIcon.Warning) == DialogResult.Cancel)
								{
									return;
								}
								else
								{
									this.OnDataChanged(EventArgs.Empty);
								}
							}
							else
							{
								commandManager.CurrentLayout.Update();
							}

							// The design-time HTML is rebuilt only when the current layout really
							// changes. Choosing the layout that is already current still updates
							// it and reports it, but does not redraw.
							layoutChanged = false;
							if (commandManager.CurrentLayout != layout)
							{
								this.OnDataChanged(EventArgs.Empty);
								layoutChanged = true;
							}

							commandManager.CurrentLayout = layout;
						}
					}
					else
					{
						UIPanelLayout layout = (UIPanelLayout)node.Tag;
						if (layout.LayoutCollection == null)
						{
							this.OnSelectTab(EventArgs.Empty);
						}
						else
						{
							if (panelManager.CurrentLayout == null)
							{
								if (MessageBox.Show("The current layout has been created inside this design-mode session, but has" +
									" not been stored yet. Star.Web.UI will use the layout definition that has been created" +
									" by the collections editors.\n" +
									"Select OK to use the current layout (and discard any changes) or Cancel to save" +
									" the current layout.", "Janus.Web.UI.Designer Warning", 
									MessageBoxButtons.OKCancel,
									MessageBoxIcon.Warning) == DialogResult.Cancel)
								{
									return;
								}
								else
								{
									this.OnDataChanged(EventArgs.Empty);
								}
							}
							else
							{
								panelManager.CurrentLayout.Update();
							}

							layoutChanged = false;
							if (panelManager.CurrentLayout != layout)
							{
								this.OnDataChanged(EventArgs.Empty);
								layoutChanged = true;
							}

							panelManager.CurrentLayout = layout;
						}
					}

					// Reached for both managers, including the root-node case, which therefore
					// also reports a component change.
					this.NotifyComponentChanged(layoutChanged);
					this.OnSelectTab(EventArgs.Empty);
				}
			}
			catch (Exception E)
			{
				MessageBox.Show(E.ToString());
			}
		}

		/// <summary>
		/// Double-clicking a node does the same as the Set current button, but only while that
		/// button is enabled, that is, while a node is selected.
		/// </summary>
		private void layoutNodes_DoubleClick(object sender, EventArgs e)
		{
			if (btnSetCurrent.Enabled)
				this.btnSetCurrent_Click(btnSetCurrent, EventArgs.Empty);
		}

		/// <summary>
		/// Load replaces the manager's layouts from the chosen file and rebuilds the tree. Errors
		/// while loading are not caught here. Save writes the manager's layouts to the chosen file,
		/// and any exception is shown by its message.
		/// </summary>
		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == toolBarLoadLayout)
			{
				if (openFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					Stream s = openFileDialog.OpenFile();
					if (commandManager != null)
					{
						commandManager.LoadLayoutFile(s);
					}
					else
					{
						panelManager.LoadLayoutFile(s);
					}

					this.RefreshLayoutNodes();
					this.OnDataChanged(EventArgs.Empty); 
					return;
				}
			}
			else if (e.Button == toolBarSaveLayout)
			{
				try
				{
					if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
					{
						Stream s = saveFileDialog.OpenFile();
						if (commandManager != null)
						{
							commandManager.SaveLayoutFile(s);
						}
						else
						{
							panelManager.SaveLayoutFile(s);
						}

						s.Flush();
						s.Position = 0;
						s.Close();
						this.OnDataChanged(EventArgs.Empty);
					}
				}
				catch (Exception E)
				{
					MessageBox.Show(E.Message);
				}
			}
		}

		/// <summary>
		/// Adds a new empty top-level layout named with the first free "LayoutN", checked only
		/// against the manager's top-level Layouts. Adding it before RefreshLayoutNodes lets the
		/// rebuilt tree contain its node, so it can then be selected.
		/// </summary>
		private void btnDuplicateLayout_Click(object sender, System.EventArgs e)
		{
			int index = 1;

			if (commandManager != null)
			{
				UICommandBarsLayout layout = new UICommandBarsLayout();

				while (commandManager.Layouts.Contains("Layout" + index)) index++;

				layout.Key = "Layout" + index;

				commandManager.Layouts.Add(layout);

				this.RefreshLayoutNodes();
				this.SelectLayoutNode(layout);
			}
			else
			{
				UIPanelLayout layout = new UIPanelLayout();

				while (panelManager.Layouts.Contains("Layout" + index)) index++;

				layout.Key = "Layout" + index;

				panelManager.Layouts.Add(layout);

				this.RefreshLayoutNodes();
				this.SelectLayoutNode(layout);
			}

			this.NotifyComponentChanged(false);
			this.OnDataChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Key for SelectTab in the control's Events list, which stores the handlers there rather
		/// than in a delegate field.
		/// </summary>
		private static readonly object selectTabEvent = new object();     // Event SelectTab

		event System.EventHandler IManagerEditorPage.SelectTab
		{
			add
			{
				Events.AddHandler(selectTabEvent, value);
			}
			remove
			{
				Events.RemoveHandler(selectTabEvent, value);
			}
		}

		/// <summary>
		/// Raises the SelectTab event. This tells the caller
		/// to change its page/tab.
		/// </summary>
		private void OnSelectTab(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[selectTabEvent];
			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// In panel mode the root layout is hidden from the property grid. In command-bar mode
		/// every selected layout, the root included, is shown.
		/// </summary>
		private void layoutNodes_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (layoutNodes.SelectedNode != null)
			{
				if (panelManager != null && ((UIPanelLayout)layoutNodes.SelectedNode.Tag).LayoutCollection == null)
				{
					propertyGrid.SelectedObject = null;
				}
				else
				{
					propertyGrid.SelectedObject = layoutNodes.SelectedNode.Tag;
				}
			}
			else
			{
				propertyGrid.SelectedObject = null;
			}
			this.UpdateButtons();
		}

		/// <summary>
		/// Set current needs only a selection. The three other buttons also need the selected
		/// layout to belong to a collection, so they are disabled on the root node. The &amp;&amp;
		/// stops the cast of Tag when nothing is selected. btnRemoveLayout is left to
		/// RefreshLayoutNodes.
		/// </summary>
		private void UpdateButtons()
		{
			bool flag = (layoutNodes.SelectedNode != null);
			btnSetCurrent.Enabled = flag;
			
			if (commandManager != null)
			{
				btnRenameLayout.Enabled = flag && ((UICommandBarsLayout)layoutNodes.SelectedNode.Tag).LayoutCollection != null;
				btnCreateLayout.Enabled = flag && ((UICommandBarsLayout)layoutNodes.SelectedNode.Tag).LayoutCollection != null;
				btnCreateChildLayout.Enabled = flag && ((UICommandBarsLayout)layoutNodes.SelectedNode.Tag).LayoutCollection != null;
			}
			else
			{
				btnRenameLayout.Enabled = flag && ((UIPanelLayout)layoutNodes.SelectedNode.Tag).LayoutCollection != null;
				btnCreateLayout.Enabled = flag && ((UIPanelLayout)layoutNodes.SelectedNode.Tag).LayoutCollection != null;
				btnCreateChildLayout.Enabled = flag && ((UIPanelLayout)layoutNodes.SelectedNode.Tag).LayoutCollection != null;
			}
		}

		/// <summary>
		/// Adds a new empty layout under the selected one. Its "LayoutN" name is made unique among
		/// that parent's children only, so Layout1 can occur under several parents.
		/// </summary>
		private void btnCreateChildLayout_Click(object sender, System.EventArgs e)
		{
			if (layoutNodes.SelectedNode != null)
			{
				if (commandManager != null)
				{
					UICommandBarsLayout parentLayout = (UICommandBarsLayout)layoutNodes.SelectedNode.Tag;
					UICommandBarsLayout newLayout = new UICommandBarsLayout();
					int index = 1;

					while (parentLayout.ChildLayouts.Contains("Layout" + index)) index++;

					newLayout.Key = "Layout" + index;

					parentLayout.ChildLayouts.Add(newLayout);

					this.RefreshLayoutNodes();
					this.SelectLayoutNode(newLayout);
				}
				else
				{
					UIPanelLayout parentLayout = (UIPanelLayout)layoutNodes.SelectedNode.Tag;
					UIPanelLayout newLayout = new UIPanelLayout();
					int index = 1;

					while (parentLayout.ChildLayouts.Contains("Layout" + index)) index++;

					newLayout.Key = "Layout" + index;

					parentLayout.ChildLayouts.Add(newLayout);

					this.RefreshLayoutNodes();
					this.SelectLayoutNode(newLayout);
				}

				this.NotifyComponentChanged(false);
				this.OnDataChanged(EventArgs.Empty);
			}
		}

		private void SelectLayoutNode(object layoutOrManager)
		{
			layoutNodes.SelectedNode = FindNode(layoutNodes.Nodes, layoutOrManager);
		}

		/// <summary>
		/// Searches depth-first, checking a node before its children, and returns the first node
		/// whose Tag is the same object reference. It returns null when none matches, which clears
		/// the tree's selection.
		/// </summary>
		private TreeNode FindNode(TreeNodeCollection nodes, object tag)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Tag == tag)
					return node;

				TreeNode newNode = FindNode(node.Nodes, tag);
				if (newNode != null)
					return newNode;
			}
			return null;
		}

		/// <summary>
		/// Any edit made in the grid counts as a data change, even though the tree captions are not
		/// rebuilt.
		/// </summary>
		private void propertyGrid_PropertyValueChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			this.OnDataChanged(EventArgs.Empty);
		}

		#region Events

		/// <summary>
		/// Raised after every edit that changes layouts, a successful save included.
		/// </summary>
		public event EventHandler DataChanged;
		
		protected virtual void OnDataChanged(EventArgs e)
		{
			if (DataChanged != null)
				DataChanged(this, e);
		}

		public event EventHandler DisableCancel;
		
		protected virtual void OnDisableCancel(EventArgs e)
		{
			if (DisableCancel != null)
				DisableCancel(this, e);
		}

		#endregion
	}
}
