/*
 * A designer page that shows a ribbon's layouts as a tree and lets the user inspect, add, clone,
 * remove, switch to, load and save layouts. Load rebuilds the whole tree from the ribbon, and each
 * node's Tag holds its RibbonLayout, which the handlers read back from the selected node. Handlers
 * that change layouts edit the ribbon's collections directly, then call Load to rebuild the tree,
 * re-select the affected layout and raise DataChanged. UpdateButtons keeps the buttons in step
 * with the selected node, and setting Ribbon or StatusBar through the interface triggers a reload.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace Janus.Windows.Ribbon.Design
{
	/// <summary>
	/// The interface members are implemented explicitly, so a host reaches Ribbon, StatusBar,
	/// Unload, CommitChanges and SelectTab only through an IRibbonDesignerPage reference.
	/// </summary>
	internal class JNSCX : UserControl, IRibbonDesignerPage
	{
		private ImageList imageList1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private ToolBar toolBar2;
		private ToolBarButton toolBarButton2;
		private ToolBarButton toolBarButton3;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private TreeView treeView1;
		private Splitter splitter1;
		private Panel panel1;
		private Button btnAddChildLayout;
		private PropertyGrid propertyGrid1;
		private Button btnRemoveLayout;
		private Button btnAddRootLayout;
		private Button btnCloneLayout;
		private Button btnNewLayout;
		private Button btnLoadLayout;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// This is the ribbon whose layouts are shown. While it is null the tree stays empty and
		/// most handlers skip their work.
		/// </summary>
		private Ribbon ribbon;
		private RibbonStatusBar statusBar;
		/// <summary>
		/// This is the key under which SelectTab handlers are stored in Control.Events. It is
		/// static, so every instance shares one key object.
		/// </summary>
		private static object EventSelectTab = new object();

		internal JNSCX()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JNSCX));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.toolBar2 = new System.Windows.Forms.ToolBar();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnAddChildLayout = new System.Windows.Forms.Button();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.btnRemoveLayout = new System.Windows.Forms.Button();
			this.btnAddRootLayout = new System.Windows.Forms.Button();
			this.btnCloneLayout = new System.Windows.Forms.Button();
			this.btnNewLayout = new System.Windows.Forms.Button();
			this.btnLoadLayout = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.CreatePrompt = true;
			this.saveFileDialog1.DefaultExt = "rbn";
			this.saveFileDialog1.Filter = "Ribbon layouts (*.rbn)|*.rbn|All files|*.*";
			this.saveFileDialog1.Title = "Save Layout";
			// 
			// toolBar2
			// 
			this.toolBar2.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar2.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																				   this.toolBarButton2,
																				   this.toolBarButton3});
			this.toolBar2.Divider = false;
			this.toolBar2.DropDownArrows = true;
			this.toolBar2.ImageList = this.imageList1;
			this.toolBar2.Location = new System.Drawing.Point(2, 2);
			this.toolBar2.Name = "toolBar2";
			this.toolBar2.ShowToolTips = true;
			this.toolBar2.Size = new System.Drawing.Size(645, 23);
			this.toolBar2.TabIndex = 13;
			this.toolBar2.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBar2.Wrappable = false;
			this.toolBar2.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar2_ButtonClick);
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.ImageIndex = 0;
			this.toolBarButton2.Text = "Retrieve &Available Ribbons";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.ImageIndex = 1;
			this.toolBarButton3.Text = "&Save As Ribbon";
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.AddExtension = false;
			this.openFileDialog1.Filter = "Ribbon layouts (*.rbn)|*.rbn|All files|*.*";
			// 
			// treeView1
			// 
			this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Left;
			this.treeView1.FullRowSelect = true;
			this.treeView1.HideSelection = false;
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.Location = new System.Drawing.Point(2, 25);
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(272, 290);
			this.treeView1.TabIndex = 14;
			this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(274, 25);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(4, 290);
			this.splitter1.TabIndex = 23;
			this.splitter1.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																			  this.btnAddChildLayout,
																			  this.propertyGrid1,
																			  this.btnRemoveLayout,
																			  this.btnAddRootLayout,
																			  this.btnCloneLayout,
																			  this.btnNewLayout,
																			  this.btnLoadLayout});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(278, 25);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(369, 290);
			this.panel1.TabIndex = 24;
			// 
			// btnAddChildLayout
			// 
			this.btnAddChildLayout.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnAddChildLayout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAddChildLayout.Location = new System.Drawing.Point(240, 60);
			this.btnAddChildLayout.Name = "btnDeleteRibbon";
			this.btnAddChildLayout.Size = new System.Drawing.Size(124, 24);
			this.btnAddChildLayout.TabIndex = 29;
			this.btnAddChildLayout.Text = "Remove &Child Ribbon";
			this.btnAddChildLayout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnAddChildLayout.Click += new System.EventHandler(this.btnAddChildLayout_Click);
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.propertyGrid1.CommandsVisibleIfAvailable = true;
			this.propertyGrid1.HelpVisible = false;
			this.propertyGrid1.LargeButtons = false;
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.ControlLight;
			this.propertyGrid1.Location = new System.Drawing.Point(2, 0);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.propertyGrid1.Size = new System.Drawing.Size(233, 296);
			this.propertyGrid1.TabIndex = 28;
			this.propertyGrid1.Text = "propertyGrid1";
			this.propertyGrid1.ToolbarVisible = false;
			this.propertyGrid1.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
			// 
			// btnRemoveLayout
			// 
			this.btnRemoveLayout.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnRemoveLayout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnRemoveLayout.Location = new System.Drawing.Point(240, 112);
			this.btnRemoveLayout.Name = "btnLoadRibbon";
			this.btnRemoveLayout.Size = new System.Drawing.Size(124, 24);
			this.btnRemoveLayout.TabIndex = 26;
			this.btnRemoveLayout.Text = "&Load Ribbon";
			this.btnRemoveLayout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnRemoveLayout.Click += new System.EventHandler(this.btnRemoveLayout_Click);
			// 
			// btnAddRootLayout
			// 
			this.btnAddRootLayout.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnAddRootLayout.Enabled = false;
			this.btnAddRootLayout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAddRootLayout.Location = new System.Drawing.Point(240, 8);
			this.btnAddRootLayout.Name = "btnAddNewRootRibbon";
			this.btnAddRootLayout.Size = new System.Drawing.Size(124, 24);
			this.btnAddRootLayout.TabIndex = 25;
			this.btnAddRootLayout.Text = "Add &Root Ribbon";
			this.btnAddRootLayout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnAddRootLayout.Click += new System.EventHandler(this.btnAddRootLayout_Click);
			// 
			// btnCloneLayout
			// 
			this.btnCloneLayout.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnCloneLayout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCloneLayout.Location = new System.Drawing.Point(240, 86);
			this.btnCloneLayout.Name = "btnCloneRibbon";
			this.btnCloneLayout.Size = new System.Drawing.Size(124, 24);
			this.btnCloneLayout.TabIndex = 24;
			this.btnCloneLayout.Text = "Clo&ne Ribbon";
			this.btnCloneLayout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnCloneLayout.Click += new System.EventHandler(this.btnCloneLayout_Click);
			// 
			// btnNewLayout
			// 
			this.btnNewLayout.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnNewLayout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnNewLayout.Location = new System.Drawing.Point(240, 34);
			this.btnNewLayout.Name = "btnChildRibbon";
			this.btnNewLayout.Size = new System.Drawing.Size(124, 24);
			this.btnNewLayout.TabIndex = 23;
			this.btnNewLayout.Text = "Add &Child Ribbon";
			this.btnNewLayout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnNewLayout.Click += new System.EventHandler(this.btnNewLayout_Click);
			// 
			// btnLoadLayout
			// 
			this.btnLoadLayout.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnLoadLayout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnLoadLayout.Location = new System.Drawing.Point(240, 138);
			this.btnLoadLayout.Name = "btnSaveRibbon";
			this.btnLoadLayout.Size = new System.Drawing.Size(124, 24);
			this.btnLoadLayout.TabIndex = 27;
			this.btnLoadLayout.Text = "&Save Ribbon";
			this.btnLoadLayout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnLoadLayout.Click += new System.EventHandler(this.btnLoadLayout_Click);
			// 
			// JNSCX
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel1,
																		  this.splitter1,
																		  this.treeView1,
																		  this.toolBar2});
			this.DockPadding.All = 2;
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "RibbonDesignerSurface";
			this.Size = new System.Drawing.Size(649, 317);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		Ribbon IRibbonDesignerPage.Ribbon
		{
			get { return ribbon; }
			// The setter acts only when a different instance is assigned. Assigning the same
			// ribbon again neither swaps the save filter nor reloads the tree.
			set
			{
				if (value != ribbon)
				{
					ribbon = value;
					if (value != null)
					{
						saveFileDialog1.Filter = "Ribbon designs (*.rd)|*.rd|C# Documents (*.cs)|*.cs|CaptionGroup layouts (*.rbn)|*.rbn|All Files (*.*)|*.*";
					}
					Load();
				}
			}
		}
		RibbonStatusBar IRibbonDesignerPage.StatusBar
		{
			get { return statusBar; }
			set
			{
				// Load reads only the ribbon field, so assigning a new status bar rebuilds the
				// tree from whatever ribbon is already set.
				if (value != statusBar)
				{
					statusBar = value;
					if (value != null)
					{
						saveFileDialog1.Filter = "Caption design files (*.cd)|*.cd|Caption designer documents (*.cs)|*.cs|CaptionGroup layouts (*.rbn)|*.rbn|All Files (*.*)|*.*";
					}
					Load();
				}
			}
		}
		void IRibbonDesignerPage.Unload()
		{
		}

		bool IRibbonDesignerPage.CommitChanges()
		{
			// Layout edits are applied straight to the ribbon's objects as they are made, so
			// nothing is held back here to commit.
			return true;
		}
		private void Load()
		{
			// The tree is cleared first so that repeated calls do not duplicate nodes.
			treeView1.Nodes.Clear();
			if (this.ribbon != null)
			{
				RibbonLayout layout = ribbon.CurrentLayout;
				// With no current layout, a node built from ribbon.GetLayout() is shown first and
				// selected. It gets image 3, and the root button is enabled.
				if (layout == null)
				{
					layout = ribbon.GetLayout();
					TreeNode node = this.CreateRibbonNode(layout);
					node.ImageIndex = 3;
					node.SelectedImageIndex = 3;
					treeView1.Nodes.Add(node);
					this.btnAddRootLayout.Enabled = true;
					this.treeView1.SelectedNode = node;
				}
				else
				{
					this.btnAddRootLayout.Enabled = false;
				}
				// Each entry in ribbon.Layouts becomes a top-level node. CreateRibbonNode adds the
				// nested child layouts.
				foreach (RibbonLayout lay in ribbon.Layouts)
				{
					treeView1.Nodes.Add(this.CreateRibbonNode(lay));
				}
				if (this.ribbon.CurrentLayout != null)
				{
					// FindNode matches by reference on Tag, so the current layout must be the same
					// object that is stored in the tree.
					this.SelectNode(this.ribbon.CurrentLayout);
				}
			}
			treeView1.Focus();
			this.UpdateButtons();
		}
		/// <summary>
		/// The label is "RootRibbon" for a layout without a parent collection, or else its index
		/// and key. For example, key "Main" at index 2 gives "[ 2 ] Main ]". The node uses image 2,
		/// or image 3 for the current layout. Children are built recursively and every node is
		/// expanded.
		/// </summary>
		private TreeNode CreateRibbonNode(RibbonLayout lay)
		{
			string text = "";
			if (lay.ParentCollection == null)
			{
				text = "RootRibbon";
			}
			else
			{
				text = "[ " + lay.ParentCollection.IndexOf(lay) + " ] " + lay.Key + " ]";
			}
			TreeNode node = new TreeNode(text, 2, 2);
			if (lay.IsCurrentLayout)
			{
				node.SelectedImageIndex = 3;
				node.ImageIndex = 3;
			}

			node.Tag = lay;
			foreach (RibbonLayout sublay in lay.ChildLayouts)
			{
				node.Nodes.Add(this.CreateRibbonNode(sublay));
			}
			node.Expand();
			return node;
		}
		void btnRemoveLayout_Click(object sender, System.EventArgs e)
		{
			if (this.treeView1.SelectedNode != null)
			{
				TreeNode node = treeView1.SelectedNode;
				RibbonLayout lay = (RibbonLayout)node.Tag;
				// A layout without a parent collection is not removed, but the tree is still
				// rebuilt and DataChanged is still raised.
				if (lay.ParentCollection != null)
				{
					lay.ParentCollection.Remove(lay);
				}
				Load();
				this.UpdateButtons();
				this.OnDataChanged(EventArgs.Empty);
			}
		}

		void btnAddRootLayout_Click(object sender, EventArgs e)
		{
			LayoutNameDialog dlg = new LayoutNameDialog();
			dlg.FileName = "";
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				if (ribbon != null)
				{
					// The layout is added before its key is set. If assigning the entered name
					// throws, the first free "RibbonN" is used instead; with Ribbon1 and Ribbon2
					// taken, that gives Ribbon3.
					RibbonLayout layout = ribbon.GetLayout();					
					ribbon.Layouts.Add(layout);
					try
					{
						layout.Key = dlg.FileName;	
					}
					catch
					{
						int index = 1;
						while (this.ribbon.Layouts.Contains("Ribbon" + index))
							index++;
						layout.Key = "Ribbon" + index;	
					}
					this.ribbon.CurrentLayout = layout;
				}
				Load();
				this.OnDataChanged(EventArgs.Empty);
			}
			// The dialog is disposed whether the user confirmed or cancelled.
			dlg.Dispose();
		}

		void treeView1_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
				this.btnRemoveLayout_Click(null, EventArgs.Empty);
		}

		void btnCloneLayout_Click(object sender, EventArgs e)
		{
			try
			{
				TreeNode node = treeView1.SelectedNode;
				if (node != null)
				{
					if (ribbon != null)
					{
						RibbonLayout lay = (RibbonLayout)node.Tag;
						// Update is called on the current layout before cloning it, just as the
						// switch handler does before leaving it.
						if (lay == this.ribbon.CurrentLayout)
							lay.Update();
						RibbonLayout lay2 = lay.CloneLayout(true);
						// The clone's key is "Copy of " plus the source key, with the first free
						// number appended on a clash. With "Copy of A" taken, the clone becomes
						// "Copy of A1", then "Copy of A2". A clone of a layout without a parent is
						// not added anywhere, yet it still becomes current.
						lay2.Key = "Copy of " + lay.Key;
                        if (lay.ParentCollection != null)
						{
                            if (lay.ParentCollection.Contains(lay2.Key))
							{
								int index = 1;
                                while (lay.ParentCollection.Contains(lay2.Key + index))
									index++;
								lay2.Key = lay2.Key + index;
							}
							lay.ParentCollection.Add(lay2);
						}
						ribbon.CurrentLayout = lay2;
					}
					Load();
					this.OnDataChanged(EventArgs.Empty);
				}
			}
			catch (Exception ex)
			{
				// Any failure is reported in a message box with the full exception text, and no
				// rethrow follows.
				MessageBox.Show(ex.ToString());
			}
		}
		private void btnLoadLayout_Click(object sender, EventArgs e)
		{					
			try
			{
				TreeNode node = treeView1.SelectedNode;
				if (node != null && this.ribbon != null)
				{
					RibbonLayout lay = (RibbonLayout)node.Tag;
					// Selecting a layout without a parent collection raises SelectTab instead of
					// switching layouts.
					if (lay.ParentCollection == null)
					{
						this.OnSelectTab(EventArgs.Empty);
						return;
					}

					// With no current layout, switching would discard the ribbon's live state, so
					// the user must confirm. Cancel leaves everything unchanged.
					if (this.ribbon.CurrentLayout == null)
					{
						if (MessageBox.Show("Loading this ribbon will result all changes in current ribbon to be discarded.\n\nAre you sure you want to continue?", "Ribbon Designer", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
						{
							return;
						}
						this.OnDataChanged(EventArgs.Empty);
					}
					else
					{
						this.ribbon.CurrentLayout.Update();
					}
					// In the confirm path DataChanged can be raised twice: once after the
					// confirmation and once here.
					if (this.ribbon.CurrentLayout != lay)
						this.OnDataChanged(EventArgs.Empty);
					this.ribbon.CurrentLayout = lay;
				}
			}
			catch (Exception ex)
			{
                MessageBox.Show(ex.ToString());
			}
		}
		private void treeView1_DoubleClick(object sender, EventArgs e)
		{
			// A double-click runs the same handler as btnLoadLayout, but only while that button is
			// enabled.
			if (this.btnLoadLayout.Enabled)
				this.btnLoadLayout_Click(this.btnLoadLayout, EventArgs.Empty);
		}

		void toolBar2_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// The first toolbar button passes the opened stream to LoadLayoutFile and rebuilds the
			// tree. The second writes through SaveLayoutFile and then closes the stream.
			if (e.Button == this.toolBarButton2)
			{
				if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
				{
					Stream stream = openFileDialog1.OpenFile();
					this.ribbon.LoadLayoutFile(stream);
					this.Load();
					this.OnDataChanged(EventArgs.Empty);
				}
			}
			else if (e.Button == this.toolBarButton3)
			{
				if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
				{
					Stream stream = saveFileDialog1.OpenFile();
					this.ribbon.SaveLayoutFile(stream);
					stream.Flush();
					stream.Position = 0;
					stream.Close();
					this.OnDataChanged(EventArgs.Empty);
				}
			}
		}

		void btnNewLayout_Click(object sender, EventArgs e)
		{
			int index = 1;
			if (ribbon != null)
			{
				RibbonLayout layout = new RibbonLayout();					
				// The new top-level layout gets the first "RibbonN" key not yet in ribbon.Layouts.
				// If Ribbon1 exists, the key is Ribbon2.
				while (this.ribbon.Layouts.Contains("Ribbon" + index))
					index++;

				layout.Key = "Ribbon" + index;
				this.ribbon.Layouts.Add(layout);
				this.Load();
				this.SelectNode(layout);
			}
			// DataChanged is raised even when no ribbon is set.
			this.OnDataChanged(EventArgs.Empty);
		}
		event System.EventHandler IRibbonDesignerPage.SelectTab
		{
			add
			{
				// Handlers live in the control's Events list under EventSelectTab, and OnSelectTab
				// looks them up there.
				this.Events.AddHandler(EventSelectTab, value);
			}
			remove
			{
				this.Events.RemoveHandler(EventSelectTab, value);
			}
		}
        
        private void OnSelectTab(EventArgs e)
        {
            System.EventHandler handler = this.Events[EventSelectTab] as System.EventHandler;

            if (handler != null)
                handler(this, e);
        }

		void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (treeView1.SelectedNode == null)
			{
				if (this.ribbon != null && ((RibbonLayout)treeView1.SelectedNode.Tag).ParentCollection == null)
				{
					propertyGrid1.SelectedObject = null;
				}
				else
					propertyGrid1.SelectedObject = treeView1.SelectedNode.Tag;
			}
			else
			{
				propertyGrid1.SelectedObject = treeView1.SelectedNode.Tag;
			}
			this.UpdateButtons();
		}
		/// <summary>
		/// The load button follows selection alone. The clone, remove and child buttons also
		/// require the selected layout to have a parent collection. Without a ribbon, those three
		/// keep their previous state.
		/// </summary>
		private void UpdateButtons()
		{
			bool isRibbonSelected = treeView1.SelectedNode != null;
			this.btnLoadLayout.Enabled = isRibbonSelected;

			if (this.ribbon != null)
			{
				this.btnCloneLayout.Enabled = isRibbonSelected && ((RibbonLayout)treeView1.SelectedNode.Tag).ParentCollection != null;
				this.btnRemoveLayout.Enabled = isRibbonSelected && ((RibbonLayout)treeView1.SelectedNode.Tag).ParentCollection != null;
				this.btnAddChildLayout.Enabled = isRibbonSelected && ((RibbonLayout)treeView1.SelectedNode.Tag).ParentCollection != null;
			}
		}
		void btnAddChildLayout_Click(object sender, EventArgs e)
		{
			if (this.treeView1.SelectedNode != null)
			{

				if (this.ribbon != null)
				{
					RibbonLayout lay = (RibbonLayout)treeView1.SelectedNode.Tag;
					RibbonLayout layChild = new RibbonLayout();					
					int index = 1;
					// Numbering is per parent, so two different layouts can each have a child
					// named Ribbon1.
					while (lay.ChildLayouts.Contains("Ribbon" + index))
						index++;
					layChild.Key = "Ribbon" + index;
                    lay.ChildLayouts.Add(layChild);
					this.Load();
					this.SelectNode(layChild);
				}
				this.OnDataChanged(EventArgs.Empty);
			}
		}
		private void SelectNode(object obj)
		{			
			// If no node holds the object, the selection is cleared.
			treeView1.SelectedNode = this.FindNode(treeView1.Nodes, obj);
		}
		/// <summary>
		/// The search is depth-first, checking each node before its children. The first node whose
		/// Tag is the same reference wins.
		/// </summary>
		private TreeNode FindNode(TreeNodeCollection pc, object obj)
		{
			foreach (TreeNode tn in pc)
			{
				if (tn.Tag == obj)
				{
					return tn;
				}
				TreeNode tnr = this.FindNode(tn.Nodes, obj);
				if (tnr != null)
				{
					return tnr;
				}
			}
			return null;

		}

		private void propertyGrid1_PropertyValueChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// Any edit made in the property grid counts as a data change.
			this.OnDataChanged(EventArgs.Empty);

		}
        
		public event System.EventHandler DataChanged;

		protected virtual void OnDataChanged(EventArgs e)
		{
			if (DataChanged != null)
			{
				DataChanged(this, e);
			}
		}

		public event System.EventHandler DisableCancel;

		protected virtual void OnDisableCancel(EventArgs e)
		{
			if (DisableCancel != null)
			{
				DisableCancel(this, e);
			}
		}
	}
}
