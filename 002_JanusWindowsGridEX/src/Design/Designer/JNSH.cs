/*
 * A designer panel that shows a grid's layouts as a tree, edits the selected layout in a property
 * grid, and adds, clones, deletes, applies, loads and saves layouts. Assigning the grid through
 * JNSE.GridEX builds the tree with LoadLayouts. Each handler that changes the grid's layout
 * collections then rebuilds the tree and raises DataChanged. Every tree node carries its
 * GridEXLayout in Tag, which the handlers, EnableButtons and FindNode cast back. Applying a layout
 * also raises SelectTab, whose handlers are kept in the control's Events list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Janus.Windows.GridEX.Design.Designer
{
	internal class JNSH : System.Windows.Forms.UserControl, JNSE
	{
        private ImageList imageList1;
        private SaveFileDialog saveFileDialog1;
        private ToolBar ToolBar1;
        private ToolBarButton LoadLayoutFileButton;
        private ToolBarButton SaveLayoutFileButton;
        private OpenFileDialog openFileDialog1;
        private TreeView treeView1;
        private Splitter splitter1;
        private Panel container;
        private Button AddChildButton;
        private PropertyGrid propertyGrid1;
        private Button RemoveButton;
        private Button NewButton;
        private Button CloneButton;
        private Button RenameButton;
        private Button ReplaceButton;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Set only through JNSE.GridEX. Every handler dereferences it, so none may run before a
        /// grid has been assigned.
        /// </summary>
        private GridEX grid;

		internal JNSH()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JNSH));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.ToolBar1 = new System.Windows.Forms.ToolBar();
			this.LoadLayoutFileButton = new System.Windows.Forms.ToolBarButton();
			this.SaveLayoutFileButton = new System.Windows.Forms.ToolBarButton();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.container = new System.Windows.Forms.Panel();
			this.AddChildButton = new System.Windows.Forms.Button();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.RemoveButton = new System.Windows.Forms.Button();
			this.NewButton = new System.Windows.Forms.Button();
			this.CloneButton = new System.Windows.Forms.Button();
			this.RenameButton = new System.Windows.Forms.Button();
			this.ReplaceButton = new System.Windows.Forms.Button();
			this.container.SuspendLayout();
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
			this.saveFileDialog1.DefaultExt = "xml";
			this.saveFileDialog1.Filter = "Layout Files (*.xml;*.txt)|*.xml;*.txt|All Files|*.*";
			this.saveFileDialog1.Title = "Save Layout to a File";
			// 
			// ToolBar1
			// 
			this.ToolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.ToolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.LoadLayoutFileButton,
																						this.SaveLayoutFileButton});
			this.ToolBar1.Divider = false;
			this.ToolBar1.DropDownArrows = true;
			this.ToolBar1.ImageList = this.imageList1;
			this.ToolBar1.Location = new System.Drawing.Point(2, 2);
			this.ToolBar1.Name = "ToolBar1";
			this.ToolBar1.ShowToolTips = true;
			this.ToolBar1.Size = new System.Drawing.Size(645, 23);
			this.ToolBar1.TabIndex = 13;
			this.ToolBar1.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.ToolBar1.Wrappable = false;
			this.ToolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.OnButtonClick);
			// 
			// LoadLayoutFileButton
			// 
			this.LoadLayoutFileButton.ImageIndex = 0;
			this.LoadLayoutFileButton.Text = "Load Layout File";
			// 
			// SaveLayoutFileButton
			// 
			this.SaveLayoutFileButton.ImageIndex = 1;
			this.SaveLayoutFileButton.Text = "Save Layout File";
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.AddExtension = false;
			this.openFileDialog1.Filter = "Layout Files (*.xml;*.txt)|*.xml;*.txt|All Files|*.*";
			// 
			// treeView1
			// 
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
			// container
			// 
			this.container.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.AddChildButton,
																					this.propertyGrid1,
																					this.RemoveButton,
																					this.NewButton,
																					this.CloneButton,
																					this.RenameButton,
																					this.ReplaceButton});
			this.container.Dock = System.Windows.Forms.DockStyle.Fill;
			this.container.Location = new System.Drawing.Point(278, 25);
			this.container.Name = "container";
			this.container.Size = new System.Drawing.Size(369, 290);
			this.container.TabIndex = 24;
			// 
			// RemoveButton
			// 
			this.RemoveButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.RemoveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.RemoveButton.Location = new System.Drawing.Point(240, 112);
			this.RemoveButton.Name = "RemoveButton";
			this.RemoveButton.Size = new System.Drawing.Size(124, 24);
			this.RemoveButton.TabIndex = 26;
			this.RemoveButton.Text = "Delete Format";
			this.RemoveButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.RemoveButton.Click += new System.EventHandler(this.button1_Click);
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
			this.propertyGrid1.Text = "Layout Properties";
			this.propertyGrid1.ToolbarVisible = false;
			this.propertyGrid1.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.LayoutPropertyChanged);
			// 
			// RenameButton
			// 
			this.RenameButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.RenameButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.RenameButton.Location = new System.Drawing.Point(240, 34);
			this.RenameButton.Name = "RenameButton";
			this.RenameButton.Size = new System.Drawing.Size(124, 24);
			this.RenameButton.TabIndex = 23;
			this.RenameButton.Text = "Rename Format";
			this.RenameButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.RenameButton.Click += new System.EventHandler(this.addLayout);
			// 
			// NewButton
			// 
			this.NewButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.NewButton.Enabled = false;
			this.NewButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.NewButton.Location = new System.Drawing.Point(240, 8);
			this.NewButton.Name = "NewButton";
			this.NewButton.Size = new System.Drawing.Size(124, 24);
			this.NewButton.TabIndex = 25;
			this.NewButton.Text = "Add Format";
			this.NewButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.NewButton.Click += new System.EventHandler(this.button2_Click);
			// 
			// CloneButton
			// 
			this.CloneButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.CloneButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.CloneButton.Location = new System.Drawing.Point(240, 86);
			this.CloneButton.Name = "CloneButton";
			this.CloneButton.Size = new System.Drawing.Size(124, 24);
			this.CloneButton.TabIndex = 24;
			this.CloneButton.Text = "Clone Format";
			this.CloneButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.CloneButton.Click += new System.EventHandler(this.clone);
			// 
			// AddChildButton
			// 
			this.AddChildButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.AddChildButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.AddChildButton.Location = new System.Drawing.Point(240, 60);
			this.AddChildButton.Name = "AddChildButton";
			this.AddChildButton.Size = new System.Drawing.Size(124, 24);
			this.AddChildButton.TabIndex = 29;
			this.AddChildButton.Text = "Add Child Format";
			this.AddChildButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.AddChildButton.Click += new System.EventHandler(this.clone2);
			// 
			// ReplaceButton
			// 
			this.ReplaceButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.ReplaceButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ReplaceButton.Location = new System.Drawing.Point(240, 138);
			this.ReplaceButton.Name = "ReplaceButton";
			this.ReplaceButton.Size = new System.Drawing.Size(124, 24);
			this.ReplaceButton.TabIndex = 27;
			this.ReplaceButton.Text = "Replace Format...";
			this.ReplaceButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ReplaceButton.Click += new System.EventHandler(this.remove);
			// 
			// EditTab
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.container,
																		  this.splitter1,
																		  this.treeView1,
																		  this.ToolBar1});
			this.DockPadding.All = 2;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "EditTab";
			this.Size = new System.Drawing.Size(649, 317);
			this.container.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion


		#region JNSE Members

		GridEX JNSE.GridEX
		{
			get
			{
				return this.grid;
			}
			set
			{
				// Reassigning the same grid skips the rebuild, so the tree and its selection are
				// kept.
				if (value != this.grid)
				{
					this.grid = value;
					this.LoadLayouts();
				}
			}
		}

		void JNSE.Unload()
		{

		}

		/// <summary>
		/// Always reports success: every edit is written straight into the grid's layouts, so
		/// nothing is pending.
		/// </summary>
		bool JNSE.CommitChanges()
		{
			return true;
		}

		/// <summary>
		/// Clears and rebuilds the whole tree, so callers reselect afterwards. A grid with no
		/// current layout first gets a node built from GetLayout(), labelled "Root". That node is
		/// selected and is the only case that enables Add Format. After it, each layout in
		/// grid.Layouts becomes a top-level node.
		/// </summary>
		private void LoadLayouts()
		{
			this.treeView1.Nodes.Clear();
			GridEXLayout layout = this.grid.CurrentLayout;
			if (layout == null)
			{
				layout = this.grid.GetLayout();
				TreeNode node = this.CreateNode(layout);
				// Image 3 marks the layout the grid is showing. CreateNode uses the same index for
				// IsCurrentLayout.
				node.ImageIndex = 3;
				node.SelectedImageIndex = 3;
				this.treeView1.Nodes.Add(node);
				this.NewButton.Enabled = true;
				this.CloneButton.Enabled = false;
                this.treeView1.SelectedNode = node;
			}
			else
			{
				this.CloneButton.Enabled = true;
				this.NewButton.Enabled = false;
			}
			foreach (GridEXLayout childLayout in this.grid.Layouts)
			{
				this.treeView1.Nodes.Add(this.CreateNode(childLayout));
			}
			// With no current layout, the selection stays on the node added above.
			if (this.grid.CurrentLayout != null)
				this.SelectLayout(this.grid.CurrentLayout);
			this.treeView1.Focus();			
			this.EnableButtons();
		}

		/// <summary>
		/// Builds the node recursively through ChildLayouts. A layout with a parent is labelled by
		/// its position and key. For example, key "Layout2" at index 0 gives "[0] Layout2 ". Each
		/// node is expanded, so the whole hierarchy is visible.
		/// </summary>
		private TreeNode CreateNode(GridEXLayout childLayout)
		{
			string text = "";
            if (childLayout.Parent == null)
                text = "Root";
			else
				text = "[" + childLayout.Parent.IndexOf(childLayout) + "] " + childLayout.Key + " ";

			TreeNode newNode = new TreeNode(text, 2, 2);
            if (childLayout.IsCurrentLayout)
            {
                newNode.SelectedImageIndex = 3;
                newNode.ImageIndex = 3;
            }
            newNode.Tag = childLayout;
			foreach (GridEXLayout gxLayout in childLayout.ChildLayouts)
			{
				newNode.Nodes.Add(this.CreateNode(gxLayout));
			}
			newNode.Expand();
			return newNode;
		}

		/// <summary>
		/// Deletes the selected layout from its parent collection. A parent-less node cannot be
		/// removed, yet the tree is still rebuilt and DataChanged still raised.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			if (this.treeView1.SelectedNode != null) 
			{
				TreeNode newNode = this.treeView1.SelectedNode;
				GridEXLayout layout = (GridEXLayout) newNode.Tag;
				if (layout.Parent != null)
				{
					layout.Parent.Remove(layout);
				}
				this.LoadLayouts();
				this.EnableButtons();
				this.OnDataChanged(EventArgs.Empty);
			}
		}

        /// <summary>
        /// Occurs when one of the design properties of the grid changed.
        /// </summary>
        public event EventHandler DataChanged;
        
        /// <summary>
        /// Raises the <see cref="DataChanged"/> event.
        /// </summary>
        protected virtual void OnDataChanged(EventArgs e)
        {
            // The null check covers the case where no handler is subscribed.
            if (DataChanged != null)
                DataChanged(this,e);
        }

		/// <summary>
		/// On OK, takes the grid's present state via GetLayout() and adds it to Layouts before
		/// naming it. If the entered key is rejected, the first free "LayoutN" is used instead. For
		/// example, with Layout1 and Layout2 present, the new key is Layout3. The new layout then
		/// becomes current.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{                        
			JNST f = new JNST();
			f.SetLayoutName("");
			if (f.ShowDialog() == DialogResult.OK)
			{
				GridEXLayout layout = this.grid.GetLayout();
				this.grid.Layouts.Add(layout);
                try
                {
                    layout.Key = f.GetLayoutName();
                }
                catch
                {
                    // The key specified already exists. Generate a new unique key.
                    int i = 1;
                    while (this.grid.Layouts.Contains("Layout" + i))
                        i++;
                    layout.Key = "Layout" + i;
                }
                
				this.grid.CurrentLayout = layout;
				
				this.LoadLayouts();
				this.OnDataChanged(EventArgs.Empty);
			}
			f.Dispose();
		}

		/// <summary>
		/// The Delete key runs the same removal as the Delete Format button.
		/// </summary>
		private void OnKeyDown( object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Delete)
				this.button1_Click(null, EventArgs.Empty);
		}

        /// <summary>
        /// Copies the selected layout as a sibling and makes the copy current. Any exception is
        /// shown in a message box instead of propagating.
        /// </summary>
        private void clone( object sender, EventArgs e)
        {
			try
			{
				TreeNode newNode = this.treeView1.SelectedNode;
				if (newNode != null)
				{
					GridEXLayout layout = (GridEXLayout) newNode.Tag;
                    // The current layout is updated first so the copy includes what the grid shows
                    // now.
                    if (layout == this.grid.CurrentLayout)
                        layout.Update();
										
					GridEXLayout newLayout = (GridEXLayout) layout.CloneLayout(true);
                    newLayout.Key = "Clone from " + layout.Key;
                    // A taken name gets a number appended directly. If "Clone from A" exists, the
                    // result is "Clone from A1", then "Clone from A2", and so on.
                    if (layout.Parent.Contains(newLayout.Key))
                    {
                        int i = 1;
                        while (layout.Parent.Contains(newLayout.Key + i))
                            i++;
                        newLayout.Key = newLayout.Key + i; 
                    }
					// layout.Parent must not be null here. EnableButtons disables Clone for
					// parent-less nodes.
					layout.Parent.Add(newLayout);
					this.grid.CurrentLayout = newLayout;
					this.LoadLayouts();
					this.OnDataChanged(EventArgs.Empty);
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}            
        }

        /// <summary>
        /// Applies the selected layout to the grid. For a parent-less node, only SelectTab is
        /// raised.
        /// </summary>
        private void remove(object sender, EventArgs e)
        {
			try
			{
				TreeNode newNode = this.treeView1.SelectedNode;
				if (newNode != null)
				{
					GridEXLayout layout = (GridEXLayout) newNode.Tag;
					if (layout.Parent == null)
						this.OnLayoutSelected( EventArgs.Empty );
					else
					{
						// With no current layout, the grid's state is not stored in any layout, so
						// switching asks the user first. Cancel leaves everything unchanged.
						if (this.grid.CurrentLayout == null)
						{
                            if (MessageBox.Show( "All of the current changes will be lost. Are you sure you want to apply the selected layout?", "GridEX 2.0", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
								return;
							this.OnDataChanged(EventArgs.Empty);
						}
						else
							this.grid.CurrentLayout.Update();

						// DataChanged is raised only when the current layout actually changes.
						if (this.grid.CurrentLayout != layout)
							this.OnDataChanged(EventArgs.Empty);

						this.grid.CurrentLayout = layout;
						this.OnLayoutSelected( EventArgs.Empty );					
					}
					
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}                        
        }

        /// <summary>
        /// Double-click applies the layout, but only while a node is selected.
        /// </summary>
        private void treeView1_DoubleClick(object sender, EventArgs e)
        {
            if (this.ReplaceButton.Enabled)
                this.remove(this.ReplaceButton, EventArgs.Empty);
         }

		private void OnButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == this.LoadLayoutFileButton)
			{
				if ( this.openFileDialog1.ShowDialog(this) == DialogResult.OK) 
				{
					// The stream is closed in finally, even if loading throws. The tree is rebuilt
					// only after a successful load.
					Stream s = this.openFileDialog1.OpenFile();
					try
					{
						this.grid.LoadLayoutFile( s );
					}
					finally
					{
						s.Close();
					}
					this.LoadLayouts();
					this.OnDataChanged(EventArgs.Empty);
				}
			}
			else if (e.Button == this.SaveLayoutFileButton)
			{
				if ( this.saveFileDialog1.ShowDialog ( this) == DialogResult.OK ) 
				{
					Stream s = saveFileDialog1.OpenFile();
					try
					{
						this.grid.SaveLayoutFile(s);
					}
					finally
					{
						s.Close();
					}
					this.OnDataChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Adds an empty top-level layout named with the first free "LayoutN" in grid.Layouts, then
		/// selects it in the rebuilt tree.
		/// </summary>
		private void addLayout( object sender, EventArgs e)
		{			
			GridEXLayout layout = new GridEXLayout();
			int i = 1;
            while (this.grid.Layouts.Contains("Layout" + i)) i++;
			layout.Key = "Layout" + i;
			this.grid.Layouts.Add(layout);
			this.LoadLayouts();			
			this.SelectLayout(layout);
			this.OnDataChanged(EventArgs.Empty);
		}

        #region SelectTab event

        /// <summary>
        /// Handlers are kept in the inherited Events list under selectTabKey, not in a field.
        /// </summary>
        event EventHandler JNSE.SelectTab
        {
            add
            {
              this.Events.AddHandler(selectTabKey, value);
            }
            remove
            {
                this.Events.RemoveHandler(selectTabKey, value);
            }
        }

        // Raises the SelectTab event
        private void OnLayoutSelected(EventArgs e)
        {
            EventHandler handler = Events[selectTabKey] as EventHandler;
            if (handler != null)   // Any event subscribers?
            {
                // Invoke the subscribers
                handler(this, e);
            }
        }

        #endregion
        
        private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
            // A parent-less node shows nothing in the property grid, so it cannot be edited there.
            if (this.treeView1.SelectedNode == null ||
                ((GridEXLayout) this.treeView1.SelectedNode.Tag).Parent == null)
            {
                this.propertyGrid1.SelectedObject = null;
            }

            else
            {
                this.propertyGrid1.SelectedObject = this.treeView1.SelectedNode.Tag;
            }
            this.EnableButtons();
		}

		#region utility functions
		
		/// <summary>
		/// Apply and Add Child need only a selection. Delete and Clone also need the layout to have
		/// a parent.
		/// </summary>
		void EnableButtons()
		{
			bool isLayoutSelected = this.treeView1.SelectedNode != null;
			this.ReplaceButton.Enabled = isLayoutSelected;
			// The && short-circuits, so the cast on SelectedNode runs only when a node is
			// selected.
			this.RemoveButton.Enabled = isLayoutSelected && ((GridEXLayout) this.treeView1.SelectedNode.Tag).Parent != null;
            this.CloneButton.Enabled = this.RemoveButton.Enabled;
            this.AddChildButton.Enabled = isLayoutSelected;
        }

        /// <summary>
        /// Adds an empty child layout to the selected one, sharing its DataSource and DataMember.
        /// The key is the first "LayoutN" not already among that layout's children.
        /// </summary>
        private void clone2(object sender, EventArgs e)
        {
            if (this.treeView1.SelectedNode != null)
            {
                GridEXLayout layout = (GridEXLayout) this.treeView1.SelectedNode.Tag;
                GridEXLayout newLayout = new GridEXLayout();
                newLayout.DataSource = layout.DataSource;
                newLayout.DataMember = layout.DataMember;
                int i = 1;
                while(layout.ChildLayouts.Contains("Layout" + i)) i++;
                newLayout.Key = "Layout" + i; 
				layout.ChildLayouts.Add(newLayout);
                this.LoadLayouts();
                this.SelectLayout(newLayout);
                this.OnDataChanged(EventArgs.Empty);
            }
        }
        

		private void SelectLayout(GridEXLayout layout)
		{
			this.treeView1.SelectedNode = this.FindNode( this.treeView1.Nodes, layout );
		}

		/// <summary>
		/// Searches depth-first by reference. It returns null when the layout is not in the tree,
		/// which clears the selection in SelectLayout.
		/// </summary>
		private TreeNode FindNode( TreeNodeCollection nodes, GridEXLayout layout)
		{
			foreach (TreeNode node in nodes)
			{
				if ( ((GridEXLayout) node.Tag) == layout) return node;
				else
				{
					TreeNode n = this.FindNode(node.Nodes, layout);
					if (n != null)
						return n;
				}
			}
			return null;
		}

		#endregion

		/// <summary>
		/// Any property edit in the grid panel is reported as a data change.
		/// </summary>
		private void LayoutPropertyChanged( object sender, PropertyValueChangedEventArgs e)
		{
			this.OnDataChanged(EventArgs.Empty);
		}

        /// <summary>
        /// A single static key object identifies the SelectTab handler slot in Events.
        /// </summary>
        private static readonly object selectTabKey = new object();

		#endregion
	}
}
