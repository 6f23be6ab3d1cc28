/*
 * Provides a designer page for editing a button bar's saved layouts, plus a small dialog that asks
 * for a layout key. Each change of the edited bar rebuilds a tree of layouts through Fill and the
 * recursive FillNode, and each tree node's Tag holds its layout object. Selecting a node feeds the
 * property grid and UpdateCommands, which enable only the commands that make sense for that node.
 * The add, new, copy, save and load handlers change the bar's layout collections, then call Fill
 * again and reselect the affected layout through FindNode. Choosing a layout makes it the bar's
 * current one and raises SelectTab so the host can switch pages.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.ButtonBar;

namespace Janus.Windows.ButtonBar.Design
{
	internal class LayoutEditorPage : System.Windows.Forms.UserControl, IDesignerPage
	{
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton loadButton;
		private System.Windows.Forms.ToolBarButton saveButton;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button addChildButton;
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.Windows.Forms.Button deleteButton;
		private System.Windows.Forms.Button saveCurrentButton;
		private System.Windows.Forms.Button copyButton;
		private System.Windows.Forms.Button newButton;
		private System.Windows.Forms.Button selectButton;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The bar whose layouts are edited; it is set only through the IDesignerPage.ButtonBar
		/// setter, which rebuilds the tree.
		/// </summary>
		private ButtonBar buttonBar; // current object;
		
		internal LayoutEditorPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container owns the image list, so disposing it releases those images.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LayoutEditorPage));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.loadButton = new System.Windows.Forms.ToolBarButton();
			this.saveButton = new System.Windows.Forms.ToolBarButton();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel1 = new System.Windows.Forms.Panel();
			this.addChildButton = new System.Windows.Forms.Button();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.deleteButton = new System.Windows.Forms.Button();
			this.saveCurrentButton = new System.Windows.Forms.Button();
			this.copyButton = new System.Windows.Forms.Button();
			this.newButton = new System.Windows.Forms.Button();
			this.selectButton = new System.Windows.Forms.Button();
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
			this.saveFileDialog1.DefaultExt = "bxml";
			this.saveFileDialog1.Filter = Strings.GetString("ojoio");
			this.saveFileDialog1.Title = Strings.GetString("sohjkop");
			// 
			// toolBar1
			// 
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																																					this.loadButton,
																																					this.saveButton});
			this.toolBar1.Divider = false;
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Location = new System.Drawing.Point(2, 2);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(645, 23);
			this.toolBar1.TabIndex = 13;
			this.toolBar1.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBar1.Wrappable = false;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// toolBarButton1
			// 
			this.loadButton.ImageIndex = 0;
			this.loadButton.Text = Strings.GetString("ojioocf");
			// 
			// toolBarButton2
			// 
			this.saveButton.ImageIndex = 1;
			this.saveButton.Text = Strings.GetString("sohjophmhdhqe");
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.AddExtension = false;
			this.openFileDialog1.Filter = Strings.GetString("ojoiomddhmhrhhjoiohsphrhhojoio");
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
																																			 this.addChildButton,
																																			 this.propertyGrid1,
																																			 this.deleteButton,
																																			 this.saveCurrentButton,
																																			 this.copyButton,
																																			 this.newButton,
																																			 this.selectButton});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(278, 25);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(369, 290);
			this.panel1.TabIndex = 24;
			// 
			// button6
			// 
			this.addChildButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.addChildButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.addChildButton.Location = new System.Drawing.Point(240, 60);
			this.addChildButton.Name = "button6";
			this.addChildButton.Size = new System.Drawing.Size(124, 24);
			this.addChildButton.TabIndex = 29;
			this.addChildButton.Text = Strings.GetString("ojskfhpjrhsuhgshmhanffbea");
			this.addChildButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.addChildButton.Click += new System.EventHandler(this.addChildButton_Click);
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.propertyGrid1.CommandsVisibleIfAvailable = true;
			this.propertyGrid1.HelpVisible = false;
			this.propertyGrid1.LargeButtons = false;
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.ControlLight;
			this.propertyGrid1.Location = new System.Drawing.Point(2, 2);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.propertyGrid1.Size = new System.Drawing.Size(233, 287);
			this.propertyGrid1.TabIndex = 28;
			this.propertyGrid1.Text = Strings.GetString("uhsuhshqhekejk");
			this.propertyGrid1.ToolbarVisible = false;
			this.propertyGrid1.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// button1
			// 
			this.deleteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.deleteButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.deleteButton.Location = new System.Drawing.Point(240, 112);
			this.deleteButton.Name = "button1";
			this.deleteButton.Size = new System.Drawing.Size(124, 24);
			this.deleteButton.TabIndex = 26;
			this.deleteButton.Text = Strings.GetString("ikhjjkhjssgejmesa");
			this.deleteButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// button4
			// 
			this.saveCurrentButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.saveCurrentButton.Enabled = false;
			this.saveCurrentButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.saveCurrentButton.Location = new System.Drawing.Point(240, 8);
			this.saveCurrentButton.Name = "button4";
			this.saveCurrentButton.Size = new System.Drawing.Size(124, 24);
			this.saveCurrentButton.TabIndex = 25;
			this.saveCurrentButton.Text = Strings.GetString("ojimijhijddheelekmesa");
			this.saveCurrentButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.saveCurrentButton.Click += new System.EventHandler(this.saveCurrentButton_Click);
			// 
			// button2
			// 
			this.copyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.copyButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.copyButton.Location = new System.Drawing.Point(240, 86);
			this.copyButton.Name = "button2";
			this.copyButton.Size = new System.Drawing.Size(124, 24);
			this.copyButton.TabIndex = 24;
			this.copyButton.Text = Strings.GetString("jjijggijddhfeelmhddhqeueeee");
			this.copyButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.copyButton.Click += new System.EventHandler(this.copyButton_Click);
			// 
			// button3
			// 
			this.newButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.newButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.newButton.Location = new System.Drawing.Point(240, 34);
			this.newButton.Name = "button3";
			this.newButton.Size = new System.Drawing.Size(124, 24);
			this.newButton.TabIndex = 23;
			this.newButton.Text = Strings.GetString("ikejkfhihhhmhddkhdhjheekk");
			this.newButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.newButton.Click += new System.EventHandler(this.newButton_Click);
			// 
			// button5
			// 
			this.selectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.selectButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.selectButton.Location = new System.Drawing.Point(240, 138);
			this.selectButton.Name = "button5";
			this.selectButton.Size = new System.Drawing.Size(124, 24);
			this.selectButton.TabIndex = 27;
			this.selectButton.Text = Strings.GetString("ojtkogjmksjmhqgststuethpu");
			this.selectButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.selectButton.Click += new System.EventHandler(this.selectButton_Click);
			// 
			// LayoutEditorPage
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																 this.panel1,
																																 this.splitter1,
																																 this.treeView1,
																																 this.toolBar1});
			this.DockPadding.All = 2;
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "Design";
			this.Size = new System.Drawing.Size(649, 317);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		ButtonBar IDesignerPage.ButtonBar
		{
			get
			{
				return buttonBar;
			}
			set
			{
				// Assigning the same bar again skips Fill, so the tree and its selection are kept.
				if (buttonBar != value)
				{
					buttonBar = value;
					Fill();
				}
			}
		}

		bool IDesignerPage.CommitChanges()
		{
			// Edits go straight into the bar's layout objects, so nothing is pending and the page
			// never blocks a commit.
			return true;
		}

		private void Fill()
		{
			treeView1.Nodes.Clear();
			
			// When there is no current layout, the bar's live state from GetLayout is shown as an
			// extra top node with image 3, and only then can it be saved as a named layout.
			ButtonBarLayout current = buttonBar.CurrentLayout; 
			
			// If not layout is current layout, the fill from GetLayout()
			if (current == null)
			{
				current = buttonBar.GetLayout();
				TreeNode defLayoutNode = FillNode(current);
				defLayoutNode.ImageIndex = 3;
				defLayoutNode.SelectedImageIndex = 3;
				treeView1.Nodes.Add(defLayoutNode);
				saveCurrentButton.Enabled = true;
				treeView1.SelectedNode = defLayoutNode;
			}
			else
				saveCurrentButton.Enabled = false;

			foreach (ButtonBarLayout layout in buttonBar.Layouts)
			{
				treeView1.Nodes.Add(FillNode(layout));
			}

			// With a current layout, its node is selected instead, which also refreshes the
			// property grid through AfterSelect.
			if (buttonBar.CurrentLayout != null)
				FindNode(buttonBar.CurrentLayout);

			treeView1.Focus();
			UpdateCommands();
		}

		private TreeNode FillNode(ButtonBarLayout layout)
		{
			string layoutName = "";
			// A layout with no parent gets a fixed label; any other layout is labelled with its
			// position in its parent, e.g. "#0" for the first, followed by its key.
			if (layout.Parent == null)
				layoutName = Strings.GetString("ildioddhqgsb");
			else
				layoutName = "#" + layout.Parent.IndexOf(layout)
					+ Strings.GetString("ojmijjifjjmskjkgecejjmojgijjmddgqgugkgfojgiakb") + layout.Key + Strings.GetString("ojg");

			TreeNode node = new TreeNode(layoutName, 2, 2);
			// Invariant layouts use image 3 rather than 2.
			if (layout.Invariant)
			{
				node.SelectedImageIndex = 3;
				node.ImageIndex = 3;
			}
			node.Tag = layout;
			// Child layouts are added recursively, and every node is expanded so the whole
			// hierarchy is visible.
			foreach (ButtonBarLayout childLayout in layout.ChildLayouts)
				node.Nodes.Add(FillNode(childLayout));
			node.Expand();

			return node;
		}
		
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// A layout with no parent is not given to the property grid, so it cannot be edited
			// there.
			if (treeView1.SelectedNode == null || ((ButtonBarLayout)treeView1.SelectedNode.Tag).Parent == null)
				propertyGrid1.SelectedObject = null;
			else
				propertyGrid1.SelectedObject = treeView1.SelectedNode.Tag;

			UpdateCommands();
		}

		private void UpdateCommands()
		{
			TreeNode node = treeView1.SelectedNode;

			// Copy, delete and add-child all need a parent collection to work in, while select
			// also works on a parentless node.
			copyButton.Enabled = (node != null) && (((ButtonBarLayout)node.Tag).Parent != null);
			selectButton.Enabled = (node != null);
			deleteButton.Enabled = (node != null) && (((ButtonBarLayout)treeView1.SelectedNode.Tag).Parent != null);
			addChildButton.Enabled = (node != null) && (((ButtonBarLayout)node.Tag).Parent != null);
		}

		private void addChildButton_Click(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				ButtonBarLayout selItem = (ButtonBarLayout)treeView1.SelectedNode.Tag;
				ButtonBarLayout newLayout = new ButtonBarLayout();
				// Looks for the smallest free numbered key among the children: if keys ending in 1
				// and 2 exist, the new key ends in 3.
				int index = 1;
				while (selItem.ChildLayouts.Contains(Strings.GetString("sjfjgkmgkgfojgi") + index)) index++;
				newLayout.Key = Strings.GetString("sjfjgkmgkgfojgi") + index;
				selItem.ChildLayouts.Add(newLayout);
				// Fill rebuilds every node, so the new layout has to be found again by reference
				// before it can be selected.
				Fill();
				FindNode(newLayout);
			}
		}

		private void FindNode(ButtonBarLayout layout)
		{
            // If no node holds the layout, the selection becomes null and the commands that need a
            // selection are disabled.
            treeView1.SelectedNode = FindNode(treeView1.Nodes, layout);
		}
        
		private TreeNode FindNode(TreeNodeCollection nodes, ButtonBarLayout layout)
		{
			// A depth-first search that compares Tag by reference and returns the first match,
			// checking each node before its children.
			foreach (TreeNode node in nodes)
			{
				if ((ButtonBarLayout)node.Tag == layout)
					return node;
				TreeNode foundNode = FindNode(node.Nodes, layout);
				if (foundNode != null)
					return foundNode;
			}
			return null;
		}

		event EventHandler IDesignerPage.SelectTab
		{
			add
			{
				// The handler is stored in the control's Events list under the static selectTabKey
				// rather than in a field of its own.
				Events.AddHandler(selectTabKey, value);
			}
			remove 
			{
				Events.RemoveHandler(selectTabKey, value);
			}
		}

		private void OnSelectTab(EventArgs e)
		{
			EventHandler eh = Events[selectTabKey] as EventHandler;
			if (eh != null)
				eh(this, e);
		}

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == loadButton)
			{
				if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
				{
					// The stream is closed before Fill, so the tree shows the layouts that were
					// just loaded.
					System.IO.Stream st = openFileDialog1.OpenFile();
					buttonBar.LoadLayoutFile(st);
					st.Close();
					Fill();
				}
			}
			else if (e.Button == saveButton)
			{
				if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
				{
					System.IO.Stream st = saveFileDialog1.OpenFile();
					buttonBar.SaveLayoutFile(st);		    
					st.Close();
				}
			}
		}

		private void newButton_Click(object sender, System.EventArgs e)
		{
			// A new top-level layout gets the first free numbered key in the bar's Layouts
			// collection.
			ButtonBarLayout newLayout = new ButtonBarLayout();
			int index = 1;
            while (buttonBar.Layouts.Contains(Strings.GetString("sjfjgkmgkgfojgi") + index)) index++;
			newLayout.Key = Strings.GetString("sjfjgkmgkgfojgi") + index;
			buttonBar.Layouts.Add(newLayout);
			Fill();
			FindNode(newLayout);
		}

		private void saveCurrentButton_Click(object sender, System.EventArgs e)
		{
			LayoutKeyForm form = new LayoutKeyForm();
			form.LayoutKey = "";
			if (form.ShowDialog() == DialogResult.OK)
			{
				// The bar's live state is captured as a layout and added to the collection before
				// its key is set, so the free-key search sees the other layouts already present.
				ButtonBarLayout newLayout = buttonBar.GetLayout();
				buttonBar.Layouts.Add(newLayout);
				try
				{
					newLayout.Key = form.LayoutKey;
				}
				catch
				{
					int index = 1;
					while (buttonBar.Layouts.Contains(Strings.GetString("sjfjgkmgkgfojgi") + index)) index++;
					newLayout.Key = Strings.GetString("sjfjgkmgkgfojgi") + index;
				}
				// Making it current means the following Fill disables the save-current button and
				// selects this layout.
				buttonBar.CurrentLayout = newLayout;
				Fill();
			}
			form.Dispose();
		}

		private void treeView1_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click acts like the select button, but only when the button is enabled.
			if (selectButton.Enabled)
				selectButton_Click(selectButton, EventArgs.Empty);
		}

		private void selectButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				TreeNode node = treeView1.SelectedNode;
				if (node != null)
				{
					ButtonBarLayout layout = (ButtonBarLayout)node.Tag;
					// The parentless node only asks the host to switch tabs and does not change
					// the current layout.
					if (layout.Parent == null)
					{
						// Default layout
						OnSelectTab(EventArgs.Empty);
					}
					else
					{
						// With no current layout, the user must confirm with OK before switching;
						// Cancel leaves everything as it was.
						if (buttonBar.CurrentLayout == null)
						{					
							if (MessageBox.Show(Strings.GetString("ojgijjjgqhdhmhsskijgijjmddgqgugkgfghsgshompskioloijokkafofkoijjkeagkejkfojmojgijjmddgqgugkgfghsokljgkmgkgfojgiddmddddiigfodkkohffiijkifiijoeohgishgijmekhkjkiamijmkijkofmodohhfofkofoohoheqggijgmgpioififlmojginkoojslilmmmheismojmijjmddgqgugkgfghsijfjgkmgkgfojgijjjgqhdhmhsshmskfoiifpjdggkeighmskfoiifpsmojsojgijjjgqhdhmhsskmojmgkmiojgepqokljgkmgkgfisogifemohomggspdldiikkgoljskggkmijojskhojgijjjgqhdhmhsskmojhkofkkekskggjkkkmfkihiqafomghfjimkpqhpggjqehknqjkkpojaimffjiifasjijkojghmddhqeueeedmihkkgiddgfsfehppdqpmoijgsholmqklmkhmifgiofpkmkhojmjkkckoigjkksqfomgikkikggjoljskksofishojgko"), Strings.GetString("lgmgjgkhmkkkfkmfkihkkogiacmefdfifjmglilgmofkfkhkmogggdghuiamgjmeldfdfbfldsfslogdgfgumghfcmmaiioghditgephmhdhqehfoifsmlllggm"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) 		== DialogResult.Cancel)
								return;
						}
						else
						    buttonBar.CurrentLayout.Update();
						buttonBar.CurrentLayout = layout;
						OnSelectTab(EventArgs.Empty);
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure while switching is shown as a message rather than passed back to the
				// designer.
				MessageBox.Show(ex.ToString());
			}
		}

		private void copyButton_Click(object sender, System.EventArgs e)
		{		
			try
			{
				TreeNode node = treeView1.SelectedNode;
				if (node != null)
				{
					ButtonBarLayout selItem = (ButtonBarLayout)node.Tag;
					// When the current layout is copied, Update runs first so the clone matches
					// the bar's present state.
					if (selItem == buttonBar.CurrentLayout)
						selItem.Update();
					ButtonBarLayout newLayout = selItem.CloneLayout(true);
					// The copy's key is a fixed prefix followed by the source key; if that is
					// taken, the smallest free number is appended, e.g. 1 and then 2.
					newLayout.Key = Strings.GetString("oogmojejklothdmeq") + selItem.Key;
					if (selItem.Parent.Contains(newLayout.Key))
					{
						int index = 1;
						while (selItem.Parent.Contains(newLayout.Key + index)) index++;
						newLayout.Key = newLayout.Key + index;
					}
					// The copy is added next to its source and becomes the current layout.
					selItem.Parent.Add(newLayout);
					buttonBar.CurrentLayout = newLayout;
					Fill();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		private void deleteButton_Click(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				ButtonBarLayout selItem = (ButtonBarLayout)treeView1.SelectedNode.Tag;
				// Only layouts with a parent are removed; the parentless node stays, and the tree
				// is rebuilt either way.
				if (selItem.Parent != null)
					selItem.Parent.Remove(selItem);
				Fill();
				UpdateCommands();
			}
		}

		/// <summary>
		/// A single shared key object identifies the SelectTab handlers in each instance's Events
		/// list.
		/// </summary>
		private static readonly object selectTabKey = new object();
	}

	/// <summary>
	/// A modal dialog that collects a layout key; its OK and Cancel buttons set DialogResult, which
	/// ShowDialog returns.
	/// </summary>
	internal class LayoutKeyForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox frmKey;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;

		public LayoutKeyForm()
		{
			frmKey = new System.Windows.Forms.TextBox();
			label1 = new System.Windows.Forms.Label();
			button1 = new System.Windows.Forms.Button();
			button2 = new System.Windows.Forms.Button();
			SuspendLayout();
			//
			// txtKey
			//
			frmKey.Location = new System.Drawing.Point(12, 32);
			frmKey.Name = "txtKey";
			frmKey.Size = new System.Drawing.Size(256, 20);
			frmKey.TabIndex = 0;
			frmKey.Text = "";
			//
			// label1
			//
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(8, 8);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(262, 13);
			label1.TabIndex = 1;
			label1.Text = Strings.GetString("olklgdghithuhojkkdflilokfgijjmddgqgugkgfghugojgkmgkgfofkmihkkogijgkskkdmdohohkkhhmhdhqehsgodfspciohhimqgdghsocfseblefmlhkjkkhgiheppcghmhkmiklafdomkloggphgijgkskkdmdohohkkhhmhdhqehsgodfspci");
			//
			// button1
			//
			button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			button1.Location = new System.Drawing.Point(108, 60);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(80, 24);
			button1.TabIndex = 2;
			button1.Text = Strings.GetString("ojfkojhgsag");
			button1.Click += new System.EventHandler(this.button1_Click);
			//
			// button2
			//
			button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			button2.Location = new System.Drawing.Point(192, 60);
			button2.Name = "button2";
			button2.Size = new System.Drawing.Size(80, 24);
			button2.TabIndex = 3;
			button2.Text = Strings.GetString("ojfkojhmhdhqefkjmkjkkckggi");
			button2.Click += new System.EventHandler(this.button2_Click);
			//
			// LayoutKeyForm
			//
			AcceptButton = this.button1;
			CancelButton = this.button2;
			ClientSize = new System.Drawing.Size(280, 89);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																button2,
																																button1,
																																label1,
																																frmKey});
			Name = "JNSH";
			Text = Strings.GetString("lgmgjgkhmkkkfkmfkihkkogiacmefdfifjmglilgmofkfkhkmogggdghuiamgjmeldfdfbfldsfslogdgfgumghfcmmaiioghditgephmhdhqehfoifsmlllggm");
			ResumeLayout(false);
		}

		/// <summary>
		/// Reads and writes the text box directly, so the value stays available after the dialog
		/// closes until it is disposed.
		/// </summary>
		public string LayoutKey
		{
			get
			{
				return frmKey.Text;
			}
			set
			{
				frmKey.Text = value;
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
