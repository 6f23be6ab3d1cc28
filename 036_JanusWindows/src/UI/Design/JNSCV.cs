/*
 * A layout editor control that shows the saved layouts of a command manager or a panel manager as
 * a tree. Through buttons and a file toolbar it adds, nests, copies, removes, commits, applies,
 * loads and saves layouts, and a property grid edits the selected layout. Setting either manager
 * through JNSAF rebuilds the tree with FillTree. Every handler checks commandManager first, so the
 * panel manager path runs only while commandManager is null. After a change, the handlers rebuild
 * the tree, reselect the affected layout by its node Tag and raise DataChanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Resources;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;

namespace Janus.Windows.UI.Design
{
	internal class JNSCV : System.Windows.Forms.UserControl, JNSAF
	{
		/// <summary>
		/// Key under which SelectTab handlers are stored in the control's Events list, so the
		/// interface event needs no backing delegate field.
		/// </summary>
		private static readonly object SelectTabEvent = new object();

		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.ToolBar toolBarFile;
		private System.Windows.Forms.ToolBarButton buttonLoad;
		private System.Windows.Forms.ToolBarButton buttonSaveAs;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.TreeView treeLayouts;
		private System.Windows.Forms.Splitter splitter;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button buttonAddChild;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonSaveCurrent;
		private System.Windows.Forms.Button buttonCopy;
		private System.Windows.Forms.Button buttonNewLayout;
		private System.Windows.Forms.Button buttonApply;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// While this is non-null, every handler works on command bar layouts and panelManager is
		/// ignored.
		/// </summary>
		private UICommandManager commandManager;
		private UIPanelManager panelManager;

		internal JNSCV()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JNSCV));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.toolBarFile = new System.Windows.Forms.ToolBar();
            this.buttonLoad = new System.Windows.Forms.ToolBarButton();
            this.buttonSaveAs = new System.Windows.Forms.ToolBarButton();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.treeLayouts = new System.Windows.Forms.TreeView();
            this.splitter = new System.Windows.Forms.Splitter();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonAddChild = new System.Windows.Forms.Button();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonSaveCurrent = new System.Windows.Forms.Button();
            this.buttonCopy = new System.Windows.Forms.Button();
            this.buttonNewLayout = new System.Windows.Forms.Button();
            this.buttonApply = new System.Windows.Forms.Button();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("Img8ba60afdc81f4272ad50276270b65612")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.CreatePrompt = true;
            this.saveFileDialog.DefaultExt = "xml";
            this.saveFileDialog.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
            this.saveFileDialog.Title = "Save As";
            // 
            // toolBarFile
            // 
            this.toolBarFile.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBarFile.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.buttonLoad,
            this.buttonSaveAs});
            this.toolBarFile.Divider = false;
            this.toolBarFile.DropDownArrows = true;
            this.toolBarFile.ImageList = this.imageList;
            this.toolBarFile.Location = new System.Drawing.Point(2, 2);
            this.toolBarFile.Name = "toolBarFile";
            this.toolBarFile.ShowToolTips = true;
            this.toolBarFile.Size = new System.Drawing.Size(645, 23);
            this.toolBarFile.TabIndex = 13;
            this.toolBarFile.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
            this.toolBarFile.Wrappable = false;
            this.toolBarFile.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarFile_ButtonClick);
            // 
            // buttonLoad
            // 
            this.buttonLoad.ImageIndex = 0;
            this.buttonLoad.Text = "Load layout from file...";
            // 
            // buttonSaveAs
            // 
            this.buttonSaveAs.ImageIndex = 1;
            this.buttonSaveAs.Text = "Save as...";
            // 
            // openFileDialog
            // 
            this.openFileDialog.AddExtension = false;
            this.openFileDialog.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
            // 
            // treeLayouts
            // 
            this.treeLayouts.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeLayouts.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeLayouts.FullRowSelect = true;
            this.treeLayouts.HideSelection = false;
            this.treeLayouts.ImageList = this.imageList;
            this.treeLayouts.Location = new System.Drawing.Point(2, 25);
            this.treeLayouts.Name = "treePanels";
            this.treeLayouts.Size = new System.Drawing.Size(272, 290);
            this.treeLayouts.TabIndex = 14;
            this.treeLayouts.DoubleClick += new System.EventHandler(this.treeLayouts_DoubleClick);
            this.treeLayouts.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeLayouts_AfterSelect);
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(274, 25);
            this.splitter.Name = "splitter1";
            this.splitter.Size = new System.Drawing.Size(4, 290);
            this.splitter.TabIndex = 23;
            this.splitter.TabStop = false;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.buttonAddChild,
            this.propertyGrid,
            this.buttonDelete,
            this.buttonSaveCurrent,
            this.buttonCopy,
            this.buttonNewLayout,
            this.buttonApply});
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelButtons.Location = new System.Drawing.Point(278, 25);
            this.panelButtons.Name = "panel1";
            this.panelButtons.Size = new System.Drawing.Size(369, 290);
            this.panelButtons.TabIndex = 24;
            // 
            // buttonAddChild
            // 
            this.buttonAddChild.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAddChild.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonAddChild.Location = new System.Drawing.Point(240, 60);
            this.buttonAddChild.Name = "buttonNew";
            this.buttonAddChild.Size = new System.Drawing.Size(124, 24);
            this.buttonAddChild.TabIndex = 29;
            this.buttonAddChild.Text = "New Layout";
            this.buttonAddChild.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonAddChild.Click += new System.EventHandler(this.buttonAddChild_Click);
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
            this.propertyGrid.Name = "PropertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.propertyGrid.Size = new System.Drawing.Size(233, 296);
            this.propertyGrid.TabIndex = 28;
            this.propertyGrid.Text = "PropertyGrid";
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
            this.propertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonDelete.Location = new System.Drawing.Point(240, 112);
            this.buttonDelete.Name = "buttonRemove";
            this.buttonDelete.Size = new System.Drawing.Size(124, 24);
            this.buttonDelete.TabIndex = 26;
            this.buttonDelete.Text = "Remove Layout";
            this.buttonDelete.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonSaveCurrent
            // 
            this.buttonSaveCurrent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSaveCurrent.Enabled = false;
            this.buttonSaveCurrent.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSaveCurrent.Location = new System.Drawing.Point(240, 8);
            this.buttonSaveCurrent.Name = "buttonCommit";
            this.buttonSaveCurrent.Size = new System.Drawing.Size(124, 24);
            this.buttonSaveCurrent.TabIndex = 25;
            this.buttonSaveCurrent.Text = "Commit Changes";
            this.buttonSaveCurrent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonSaveCurrent.Click += new System.EventHandler(this.buttonSaveCurrent_Click);
            // 
            // buttonCopy
            // 
            this.buttonCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCopy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCopy.Location = new System.Drawing.Point(240, 86);
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.Size = new System.Drawing.Size(124, 24);
            this.buttonCopy.TabIndex = 24;
            this.buttonCopy.Text = "Copy Layout";
            this.buttonCopy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
            // 
            // buttonNewLayout
            // 
            this.buttonNewLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNewLayout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonNewLayout.Location = new System.Drawing.Point(240, 34);
            this.buttonNewLayout.Name = "buttonAdd";
            this.buttonNewLayout.Size = new System.Drawing.Size(124, 24);
            this.buttonNewLayout.TabIndex = 23;
            this.buttonNewLayout.Text = "Add Layout";
            this.buttonNewLayout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonNewLayout.Click += new System.EventHandler(this.buttonNewLayout_Click);
            // 
            // buttonApply
            // 
            this.buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonApply.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonApply.Location = new System.Drawing.Point(240, 138);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(124, 24);
            this.buttonApply.TabIndex = 27;
            this.buttonApply.Text = "Apply Layout";
            this.buttonApply.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // JNSCV
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.panelButtons,
            this.splitter,
            this.treeLayouts,
            this.toolBarFile});
            this.DockPadding.All = 2;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "LayoutEditor";
            this.Size = new System.Drawing.Size(649, 317);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region JNSAF Members

		/// <summary>
		/// The setter rebuilds the tree only when a different manager is assigned, so setting the
		/// same instance again does nothing.
		/// </summary>
		UIPanelManager JNSAF.PanelManager
		{
			get
			{
				return panelManager;
			}
			set
			{
				if(value != panelManager)
				{
					panelManager = value;
					if(value != null)
					{
						this.saveFileDialog.Filter	= "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
					}
					
					FillTree();
				}
			}
		}

		UICommandManager JNSAF.CommandManager
		{
			get
			{
				return commandManager;
			}
			set
			{
				if(value != commandManager)
				{
					commandManager = value;
					if(value != null)
					{
						this.saveFileDialog.Filter	= "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
					}
					FillTree();
				}
			}
		}

		/// <summary>
		/// Nothing is held that needs releasing here.
		/// </summary>
		void JNSAF.Unload()
		{
		}

		/// <summary>
		/// Always reports success, because the handlers write layout changes straight into the
		/// manager collections as they happen.
		/// </summary>
		bool JNSAF.CommitChanges()
		{
			return true;
		}

		#endregion

		#region Setup
		
		/// <summary>
		/// Rebuilds the whole tree from the active manager. When there is no current layout, a
		/// snapshot of the live state from GetLayout is shown first with image 3 and selected, and
		/// Commit is enabled so it can be stored. Saved layouts follow, and the current layout, if
		/// any, is reselected.
		/// </summary>
		private void FillTree()
		{
			treeLayouts.Nodes.Clear();

			if(commandManager != null)
			{
				UICommandBarsLayout layout = commandManager.CurrentLayout;
				if(layout == null)
				{
					layout = commandManager.GetLayout();
					TreeNode node = CreateNode(layout);
					node.ImageIndex = 3;
					node.SelectedImageIndex = 3;
					treeLayouts.Nodes.Add(node);
					
					buttonSaveCurrent.Enabled = true;
					treeLayouts.SelectedNode = node;
				}
				else
				{
					buttonSaveCurrent.Enabled = false;
				}

				// Only top-level layouts are added here; CreateNode adds their child layouts
				// recursively.
				foreach(Janus.Windows.UI.CommandBars.UICommandBarsLayout l in commandManager.Layouts)
				{
					treeLayouts.Nodes.Add(CreateNode(l));
				}

				if(commandManager.CurrentLayout != null)
				{
					SelectNode(commandManager.CurrentLayout);
				}
			}
			else
			{
				UIPanelLayout layout = panelManager.CurrentLayout;
				if(layout == null)
				{
					layout = panelManager.GetLayout();
					TreeNode node = CreateNode(layout);
					node.ImageIndex = 3;
					node.SelectedImageIndex = 3;
					treeLayouts.Nodes.Add(node);
					
					buttonSaveCurrent.Enabled = true;
					treeLayouts.SelectedNode = node;
				}
				else
				{
					buttonSaveCurrent.Enabled = false;
				}

				foreach(Janus.Windows.UI.Dock.UIPanelLayout l in panelManager.Layouts)
				{
					treeLayouts.Nodes.Add(CreateNode(l));
				}

				if(panelManager.CurrentLayout != null)
				{
					SelectNode(panelManager.CurrentLayout);
				}
			}
			
			// UpdateButtons runs last so the enabled state matches whatever node ended up
			// selected.
			treeLayouts.Focus();
			UpdateButtons();
		}
		
		/// <summary>
		/// Builds a node, tagged with the layout, for the layout and all its descendants. A
		/// parentless layout is labelled "Panel". Otherwise the label uses the index in its parent:
		/// key "Main" at index 0 gives "Layout 0 - Main -". Image 2 is used, or 3 while the layout
		/// is changing.
		/// </summary>
		private TreeNode CreateNode(UIPanelLayout layout)
		{
			string layoutName = "";
            if (layout.Parent == null)
            {
                layoutName = "Panel";
            }
			else
			{
				layoutName += "Layout " + layout.Parent.IndexOf(layout) 
					+ " - " + layout.Key + " -";
			}
			TreeNode node = new TreeNode(layoutName,2,2);
			
			if(layout.IsChanging)
			{
				node.SelectedImageIndex = 3;
				node.ImageIndex = 3;
			}
			node.Tag = layout;
			
			foreach(Janus.Windows.UI.Dock.UIPanelLayout child in layout.ChildLayouts)
			{
				node.Nodes.Add(CreateNode(child));
			}
			
			node.Expand();

			return node;
		}

		/// <summary>
		/// Same as the panel overload, but parentless layouts are labelled "CommandBars", and image
		/// 3 marks the current layout instead of a changing one.
		/// </summary>
		private TreeNode CreateNode(UICommandBarsLayout layout)
		{
			string layoutName = "";
			if(layout.GetParentCollection() == null)
			{
				layoutName = "CommandBars";
			}
			else
			{
				layoutName += "Layout " + layout.GetParentCollection().IndexOf(layout) + " - " + layout.Key + " -";
			}
			TreeNode node = new TreeNode(layoutName,2,2);
			
			if(layout.IsCurrentLayout)
			{
				node.SelectedImageIndex = 3;
				node.ImageIndex = 3;
			}
			node.Tag = layout;
			
			foreach(Janus.Windows.UI.CommandBars.UICommandBarsLayout child in layout.ChildLayouts)
			{
				node.Nodes.Add(CreateNode(child));
			}
			
			node.Expand();

			return node;
		}
		#endregion

		#region Events
		
		/// <summary>
		/// Removes the selected layout from its parent collection. Parentless layouts are left
		/// alone, but the tree is still rebuilt and DataChanged still raised.
		/// </summary>
		private void buttonDelete_Click(object sender, EventArgs e)
		{
			if(treeLayouts.SelectedNode != null)
			{
				TreeNode selNode = treeLayouts.SelectedNode;
				if(selNode.Tag is Janus.Windows.UI.CommandBars.UICommandBarsLayout)
				{
					UICommandBarsLayout layout = (UICommandBarsLayout)selNode.Tag;
					if(layout.GetParentCollection() != null)
					{
						layout.GetParentCollection().Remove(layout);
					}
				}
				else if(selNode.Tag is Janus.Windows.UI.Tab.UITabLayout)
				{
					Janus.Windows.UI.Tab.UITabLayout layout = (Janus.Windows.UI.Tab.UITabLayout)selNode.Tag;
					if(layout.Parent != null)
					{
						layout.Parent.Remove(layout);
					}
				}
				else if(selNode.Tag is Janus.Windows.UI.Dock.UIPanelLayout)
				{
					Janus.Windows.UI.Dock.UIPanelLayout layout = (Janus.Windows.UI.Dock.UIPanelLayout)selNode.Tag;
					if(layout.Parent != null)
					{
						layout.Parent.Remove(layout);
					}
				}
				FillTree();
				UpdateButtons();
				this.OnDataChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Stores a snapshot of the live state as a new saved layout, named through the dialog, and
		/// makes it current. The dialog is disposed whether or not it was confirmed.
		/// </summary>
		private void buttonSaveCurrent_Click(object sender, EventArgs e)
		{
			frmLayoutName frm = new frmLayoutName();
			frm.LayoutName = "";
			if(frm.ShowDialog() == DialogResult.OK)
			{
				if(commandManager != null)
				{
					UICommandBarsLayout layout = commandManager.GetLayout();
					// The layout is added before its key is set, so a name that the key setter
					// rejects falls through to the catch while the layout is already in the
					// collection.
					commandManager.Layouts.Add(layout);
					try
					{
						layout.Key = frm.LayoutName;
					}
					catch
					{
						// Falls back to the first free "LayoutN" name: with Layout1 and Layout2
						// taken, the loop stops at 3 and the key becomes "Layout3".
						int index = 1;
						while(commandManager.Layouts.Contains("Layout" + index))
							index++;
						layout.Key = "Layout" + index;
					}
					commandManager.CurrentLayout = layout;
				}
				else
				{
					UIPanelLayout layout = panelManager.GetLayout();
					panelManager.Layouts.Add(layout);
					try
					{
						layout.Key = frm.LayoutName;
					}
					catch
					{
						int index = 1;
						while(panelManager.Layouts.Contains("Layout" + index))
							index++;
						layout.Key = "Layout" + index;
					}
					panelManager.CurrentLayout = layout;
				}
				FillTree();
				OnDataChanged(EventArgs.Empty);
			}
			frm.Dispose();
		}
		
		/// <summary>
		/// The Delete key does the same as the Remove Layout button.
		/// </summary>
		private void treeLayouts_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Delete)
				this.buttonDelete_Click(null, EventArgs.Empty);
		}
		
		/// <summary>
		/// Clones the selected layout with its children into the same parent collection and makes
		/// the clone current. Any exception is shown in a message box instead of propagating.
		/// </summary>
		private void buttonCopy_Click(object sender, EventArgs e)
		{
			try
			{
				TreeNode selNode = treeLayouts.SelectedNode;
				if(selNode != null)
				{
					if(commandManager != null)
					{
						UICommandBarsLayout layout = (UICommandBarsLayout)selNode.Tag;
						// The current layout gets Update before it is cloned, so the copy reflects
						// its state after Update.
						if(layout == commandManager.CurrentLayout)
							layout.Update();

						UICommandBarsLayout clone = layout.CloneLayout(true);
						clone.Key = "Copy of " + layout.Key;
						if(layout.GetParentCollection() != null)
						{
							if(layout.GetParentCollection().Contains(clone.Key))
							{
								// The number is appended with no space: if "Copy of Main" and
								// "Copy of Main1" exist, the clone becomes "Copy of Main2".
								int i=1;
								while(layout.GetParentCollection().Contains(clone.Key + i))
									i++;
								clone.Key = clone.Key + i;
							}
							layout.GetParentCollection().Add(clone);
						}
						// The clone becomes current even when the source had no parent collection
						// and the clone was not added anywhere.
						commandManager.CurrentLayout = clone;
					}
					else
					{
						UIPanelLayout layout = (UIPanelLayout)selNode.Tag;
						if(layout == panelManager.CurrentLayout)
							layout.Update();

						UIPanelLayout clone = layout.CloneLayout(true);
						clone.Key = "Copy of " + layout.Key;
						if(layout.Parent != null)
						{
							if(layout.Parent.Contains(clone.Key))
							{
								int i=1;
								while(layout.Parent.Contains(clone.Key + i))
									i++;
								clone.Key = clone.Key + i;
							}
							layout.Parent.Add(clone);
						}
						panelManager.CurrentLayout = clone;
					}
					FillTree();
					OnDataChanged(EventArgs.Empty);
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Makes the selected layout current. Selecting a parentless layout raises SelectTab
		/// instead. With no current layout, the uncommitted live state would be lost, so the user
		/// must confirm first; Cancel returns without changes.
		/// </summary>
		private void buttonApply_Click(object sender, EventArgs e)
		{
			try
			{
				TreeNode selNode = treeLayouts.SelectedNode;
				if(selNode != null)
				{
					if(commandManager != null)
					{
						Janus.Windows.UI.CommandBars.UICommandBarsLayout layout = (Janus.Windows.UI.CommandBars.UICommandBarsLayout)selNode.Tag;
						if(layout.GetParentCollection() == null)
						{
							this.OnSelectTab(EventArgs.Empty);
						}
						else
						{
							if(commandManager.CurrentLayout == null)
							{
								if(MessageBox.Show(
									"Applying layout \"" + layout.Key + "\" will apply default " +
									"settings to command bars." + 
									"\nWarning: All layout changes not commited will be lost." +
									"\n\nDo you want to proceed with apply layout?" ,
									Application.ProductName,MessageBoxButtons.OKCancel,
									MessageBoxIcon.Warning) == DialogResult.Cancel)
								{
									return;
								}
								this.OnDataChanged(EventArgs.Empty);
							}
							else
							{
								// The outgoing current layout gets Update before the switch, so it
								// keeps its state.
								commandManager.CurrentLayout.Update();
							}
							if(commandManager.CurrentLayout != layout)
								this.OnDataChanged(EventArgs.Empty);
							commandManager.CurrentLayout = layout;
						}
					}
					else
					{
						Janus.Windows.UI.Dock.UIPanelLayout layout = (Janus.Windows.UI.Dock.UIPanelLayout)selNode.Tag;
						if(layout.Parent == null)
						{
							this.OnSelectTab(EventArgs.Empty);
						}
						else
						{						
							if(panelManager.CurrentLayout == null)
							{
								if(MessageBox.Show(
									"Applying layout \"" + layout.Key + "\" will create "+
									"updated panels." +
									"\nWarning: All layout changes not commited will be lost." +
									"\n\nDo you want to proceed with apply layout?" ,
									Application.ProductName,MessageBoxButtons.OKCancel,
									MessageBoxIcon.Warning) == DialogResult.Cancel)
								{
									return;
								}
								this.OnDataChanged(EventArgs.Empty);
							}
							else
							{
								panelManager.CurrentLayout.Update();
							}
							if(panelManager.CurrentLayout != layout)
							{
								// The panel path also asks before switching when panels that hold
								// controls are missing from the target layout. No is the default
								// button, and choosing it aborts.
								if(WillLoseContent(panelManager, layout) && MessageBox.Show("Applying layout \"" + layout.Key +
									"\" will cause panels not in layout to be removed and content in hidden" +
									" panels might be to be lost." +
									"\nWarning: All layout changes not commited will be lost." +
									"\n\nDo you want to proceed with apply layout?" ,
									Application.ProductName,MessageBoxButtons.YesNo,
									MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2) == DialogResult.No)
								{
									return;
								}
								this.OnDataChanged(EventArgs.Empty);
							}
							panelManager.CurrentLayout = layout;
						}
						OnSelectTab(EventArgs.Empty);
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Returns true if applying l would drop a panel that holds controls. For a null l, any
		/// panel with content counts. Otherwise l is loaded into a temporary manager, and each
		/// panel of p with content is looked up there by its Guid Id.
		/// </summary>
		private bool WillLoseContent(UIPanelManager p, UIPanelLayout l)
		{
			if(l == null)
			{
				ArrayList newPanels = p.GetPanelList();
				foreach(Janus.Windows.UI.Dock.UIPanelBase ele in newPanels)
				{
					if(HasContent(ele))
					{
						return true;
					}
				}
				return false;
			}

			UIPanelManager newMan = new UIPanelManager();
			newMan.LoadLayout(l);
			ArrayList panels = newMan.GetPanelList();
			ArrayList newPanels2 = p.GetPanelList();
			foreach(Janus.Windows.UI.Dock.UIPanelBase ele in newPanels2)
			{
				if(HasContent(ele) && FindPanel(panels, ele.Id) == null)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Only UIPanel instances can have content, and only through controls in their
		/// InnerContainer; other panel kinds always count as empty.
		/// </summary>
		private bool HasContent(UIPanelBase p)
		{
			if(p is UIPanel)
			{
				UIPanel pnl = (UIPanel)p;
				if(pnl.InnerContainer.Controls.Count > 0)
					return true;
				return false;
			}
			return false;
		}

		/// <summary>
		/// Linear search by Id; returns null when no panel matches.
		/// </summary>
		private UIPanelBase FindPanel(ArrayList panels, Guid id)
		{
			foreach(Janus.Windows.UI.Dock.UIPanelBase pnl in panels)
			{
				if(pnl.Id == id)
					return pnl;
			}
			return null;
		}

		/// <summary>
		/// Double-clicking a node applies it, but only while Apply is enabled.
		/// </summary>
		private void treeLayouts_DoubleClick(object sender, EventArgs e)
		{
			if(buttonApply.Enabled)
				this.buttonApply_Click(buttonApply, EventArgs.Empty);
		}

		/// <summary>
		/// The toolbar loads or saves the active manager's layouts as a file. The stream is closed
		/// in finally, including on the early return after a declined warning.
		/// </summary>
		private void toolBarFile_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if(e.Button == buttonLoad)
			{
				if(openFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					Stream stream = openFileDialog.OpenFile();
					try
					{
						if(commandManager != null)
						{
							commandManager.LoadLayoutFile(stream);
						}
						else
						{
							// Loading panel layouts asks first only when panels exist, since
							// loading destroys panels that are not in the loaded layout.
							if(panelManager.Panels.Count > 0 &&
								MessageBox.Show(
								"Caution: Loading layout from a file will destroy panels currently not in layout." + 
								"\nWarning: All layout changes not commited will be lost." +
								"\n\nDo you want to proceed with apply layout?" ,
								Application.ProductName,MessageBoxButtons.YesNo,
								MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2) == DialogResult.No)
							{
								return;
							}
							panelManager.LoadLayoutFile(stream);
						}
					}
					finally
					{
						stream.Close();
					}
					// The tree is rebuilt and DataChanged raised only after a load returns
					// normally.
					FillTree();
					OnDataChanged(EventArgs.Empty);
				}
			}
			else if(e.Button == buttonSaveAs)
			{
				if(saveFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					Stream stream;
					stream = saveFileDialog.OpenFile();
					try
					{
						if(commandManager != null)
						{
							commandManager.SaveLayoutFile(stream);
						}
						else
						{
							panelManager.SaveLayoutFile(stream);
						}
						stream.Flush();
						stream.Position = 0;
					}
					finally
					{
						stream.Close();
					}
					OnDataChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Adds an empty top-level layout named with the first free "LayoutN" and selects it once
		/// the tree is rebuilt.
		/// </summary>
		private void buttonNewLayout_Click(object sender, EventArgs e)
		{
			int index = 1;
			if(commandManager != null)
			{
				UICommandBarsLayout ptl = new UICommandBarsLayout();
				while(commandManager.Layouts.Contains("Layout" + index))
					index++;
				ptl.Key = "Layout" + index;
				commandManager.Layouts.Add(ptl);
				FillTree();
				SelectNode(ptl);
			}
			else
			{
				UIPanelLayout ptl = new UIPanelLayout();
				while(panelManager.Layouts.Contains("Layout" + index))
					index++;
				ptl.Key = "Layout" + index;
				panelManager.Layouts.Add(ptl);
				FillTree();
				SelectNode(ptl);
			}
			OnDataChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Handlers are stored in the Events list under SelectTabEvent, and OnSelectTab reads them
		/// back from there.
		/// </summary>
		event EventHandler JNSAF.SelectTab
		{
			add { this.Events.AddHandler(SelectTabEvent, value); }
			remove { this.Events.RemoveHandler(SelectTabEvent, value); }
		}
	
		private void OnSelectTab(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[SelectTabEvent];
			if(handler != null)
				handler(this,e);
		}

		/// <summary>
		/// Parentless layouts, the live snapshot and root nodes, are kept out of the property grid,
		/// so only stored layouts can be edited there.
		/// </summary>
		private void treeLayouts_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if(treeLayouts.SelectedNode != null)
			{
				if(commandManager != null && ((UICommandBarsLayout)treeLayouts.SelectedNode.Tag).GetParentCollection() == null)
				{
					propertyGrid.SelectedObject = null;
				}
				else if(panelManager != null && ((UIPanelLayout)treeLayouts.SelectedNode.Tag).Parent == null)
				{
					propertyGrid.SelectedObject = null;
				}
				else
				{
					propertyGrid.SelectedObject = treeLayouts.SelectedNode.Tag;
				}
			}
			else
			{
				propertyGrid.SelectedObject = null;
			}
			this.UpdateButtons();
		}

		/// <summary>
		/// Apply needs only a selection. Copy, Remove and Add Child also need a layout with a
		/// parent. The &amp;&amp; short-circuit skips the Tag cast when nothing is selected.
		/// </summary>
		private void UpdateButtons()
		{
			bool hasSelection = (treeLayouts.SelectedNode != null);
			buttonApply.Enabled = hasSelection;
			if(commandManager != null)
			{
				buttonCopy.Enabled = hasSelection && ((UICommandBarsLayout)treeLayouts.SelectedNode.Tag).GetParentCollection() != null;
				buttonDelete.Enabled = hasSelection && ((UICommandBarsLayout)treeLayouts.SelectedNode.Tag).GetParentCollection() != null;
				buttonAddChild.Enabled = hasSelection && ((UICommandBarsLayout)treeLayouts.SelectedNode.Tag).GetParentCollection() != null;
			}
			else
			{
				buttonCopy.Enabled = hasSelection && ((UIPanelLayout)treeLayouts.SelectedNode.Tag).Parent != null;
				buttonDelete.Enabled = hasSelection && ((UIPanelLayout)treeLayouts.SelectedNode.Tag).Parent != null;
				buttonAddChild.Enabled = hasSelection && ((UIPanelLayout)treeLayouts.SelectedNode.Tag).Parent != null;
			}
		}
		
		/// <summary>
		/// Adds an empty child under the selected layout. The "LayoutN" name only has to be unique
		/// among that layout's children, so "Layout1" can appear at several levels.
		/// </summary>
		private void buttonAddChild_Click(object sender, EventArgs e)
		{
			if(treeLayouts.SelectedNode != null)
			{
				if(commandManager != null)
				{
					UICommandBarsLayout layout = (UICommandBarsLayout)treeLayouts.SelectedNode.Tag;
					UICommandBarsLayout newLayout = new UICommandBarsLayout();
					int index = 1;
					while(layout.ChildLayouts.Contains("Layout" + index))
						index++;
					newLayout.Key = "Layout" + index;
					layout.ChildLayouts.Add(newLayout);
					FillTree();
					SelectNode(newLayout);
				}
				else
				{
					UIPanelLayout layout = (UIPanelLayout)treeLayouts.SelectedNode.Tag;
					UIPanelLayout newLayout = new UIPanelLayout();
					int index = 1;
					while(layout.ChildLayouts.Contains("Layout" + index))
						index++;
					newLayout.Key = "Layout" + index;
					layout.ChildLayouts.Add(newLayout);
					FillTree();
					SelectNode(newLayout);
				}
				OnDataChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// If no node carries the tag, FindNode returns null and the selection is cleared.
		/// </summary>
		private void SelectNode(object tag)
		{
			treeLayouts.SelectedNode = FindNode(treeLayouts.Nodes, tag);
		}

		/// <summary>
		/// Depth-first search that compares Tag by reference, so it finds the node built for that
		/// exact layout instance.
		/// </summary>
		private TreeNode FindNode(TreeNodeCollection nodes, object ele)
		{
			foreach(TreeNode node in nodes)
			{
				if(node.Tag == ele)
					return node;

				TreeNode found = FindNode(node.Nodes, ele);
				if(found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Any edit made in the grid counts as a data change.
		/// </summary>
		private void propertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
		{
			this.OnDataChanged(EventArgs.Empty);
		}

		#endregion
		
		#region Events
		
		/// <summary>
		/// Represents the method that will handle the DataChanged event.
		/// </summary>
		public event EventHandler DataChanged;
		
		/// <summary>
		/// Raises the <see cref="DataChanged"/> event.
		/// </summary>
		/// <param name="e">The data to display for the event.</param>
		protected virtual void OnDataChanged(EventArgs e)
		{
			// Raised only when a handler is attached; otherwise nothing happens.
			if(DataChanged != null)
			{
				DataChanged(this, e);
			}
		}


		/// <summary>
		/// Represents the method that will handle the DisableCancel event.
		/// </summary>
		public event EventHandler DisableCancel;
		
		/// <summary>
		/// Raises the <see cref="DisableCancel"/> event.
		/// </summary>
		/// <param name="e">The data to display for the event.</param>
		protected virtual void OnDisableCancel(EventArgs e)
		{
			// Raised only when a handler is attached.
			if(DisableCancel != null)
			{
				DisableCancel(this, e);
			}
		}


		#endregion
	}
}
