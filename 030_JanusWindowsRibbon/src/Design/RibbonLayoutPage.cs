/*
 * Shows the command structure of either a Ribbon or a RibbonStatusBar as a tree, and hosts an
 * editor for whichever node is selected. Assigning the Ribbon or StatusBar through
 * IRibbonDesignerPage leads to Reload, which rebuilds the tree with the CreateNode overloads and
 * selects the root node. Each node's Tag holds the object it represents, and selecting a node
 * passes that Tag to SetSelectedObject. SetSelectedObject picks an editor type, and SetEditor
 * commits and disposes the old editor before wiring the new one into panel4. The editor's
 * RefreshTree, DataChanged and DisableCancel events come back through this page. For a ribbon, a
 * combo box switches the ribbon's CurrentLayout.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon.Design
{
	/// <summary>
	/// Keeps this designer-only page out of the Visual Studio toolbox.
	/// </summary>
	[ToolboxItem(false)]
	internal class RibbonLayoutPage : System.Windows.Forms.UserControl, IRibbonDesignerPage
	{
		/// <summary>
		/// Owns imageList1, which is created with this container, so Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private Label label1;
        private ComboBox comboBox1;
        private EventHandler disableCancelHandler;
        private EventHandler dataChangedHandler;
        private Label label2;
        private Panel panel1;
        private Panel panel4;
        private Splitter splitter1;
        private TreeView treeView1;
        private ImageList imageList1;
        /// <summary>
        /// The designed ribbon. When it is non-null it takes precedence over statusBar in Reload,
        /// BuildTree, SetSelectedObject and SetEditor.
        /// </summary>
        private Ribbon ribbon;
        /// <summary>
        /// Used as the tree root and editor site only while ribbon is null.
        /// </summary>
        private RibbonStatusBar statusBar;
        /// <summary>
        /// While true, OnTreeAfterSelect ignores selection changes. Only SelectNodeByText sets it,
        /// so that reselecting a node after a rebuild does not swap the editor.
        /// </summary>
        private bool suppressSelection;
        /// <summary>
        /// The Tag of the selected node, or null. It is compared by reference in SetSelectedObject.
        /// </summary>
        private object selectedObject;
        /// <summary>
        /// The editor page currently docked in panel4. It is replaced only through SetEditor, which
        /// commits, unhooks and disposes the old one.
        /// </summary>
        private ICommandEditorPage editor;
        /// <summary>
        /// The add and remove accessors run a lock-free retry loop, so concurrent subscribers do
        /// not overwrite each other's delegate lists.
        /// </summary>
        public event EventHandler DataChanged
        {
            add
            {
                EventHandler original;
                EventHandler current = this.dataChangedHandler;
                do
                {
                    original = current;
                    EventHandler combined = (EventHandler)System.Delegate.Combine(original, value);
                    // Swaps in the combined delegate only if the field still holds the value read
                    // before. If another thread changed it in between, the loop repeats with the
                    // newer value.
                    current = System.Threading.Interlocked.CompareExchange(ref this.dataChangedHandler, combined, original);
                }
                while ((object)current != (object)original);
            }
            remove
            {
                EventHandler original;
                EventHandler current = this.dataChangedHandler;
                do
                {
                    original = current;
                    EventHandler combined = (EventHandler)System.Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.dataChangedHandler, combined, original);
                }
                while ((object)current != (object)original);
            }
        }
        /// <summary>
        /// Uses the same compare-and-swap loop as DataChanged, applied to disableCancelHandler.
        /// </summary>
        public event EventHandler DisableCancel
        {
            add
            {
                EventHandler original;
                EventHandler current = this.disableCancelHandler;
                do
                {
                    original = current;
                    EventHandler combined = (EventHandler)System.Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.disableCancelHandler, combined, original);
                }
                while ((object)current != (object)original);
            }
            remove
            {
                EventHandler original;
                EventHandler current = this.disableCancelHandler;
                do
                {
                    original = current;
                    EventHandler combined = (EventHandler)System.Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.disableCancelHandler, combined, original);
                }
                while ((object)current != (object)original);
            }
        }

        /// <summary>
        /// Only builds the controls. The tree and combo stay empty until the Ribbon or StatusBar
        /// property is assigned.
        /// </summary>
        internal RibbonLayoutPage()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Controls added first sit in front, and docking runs from the last added. So label2 docks
		/// to the top first, and panel1 fills the rest with the tree on the left, a splitter, and
		/// panel4 filling the remainder for the editor. label1 and comboBox1 are anchored top-right
		/// so they sit over the title strip.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RibbonLayoutPage));
            this.label2 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(672, 24);
            this.label2.TabIndex = 3;
            this.label2.Text = "    Ribbon Layout";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.splitter1);
            this.panel1.Controls.Add(this.treeView1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 24);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(4);
            this.panel1.Size = new System.Drawing.Size(672, 392);
            this.panel1.TabIndex = 4;
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(216, 4);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(452, 384);
            this.panel4.TabIndex = 2;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(208, 4);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(8, 384);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeView1.HideSelection = false;
            this.treeView1.ImageIndex = 3;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Location = new System.Drawing.Point(4, 4);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.Size = new System.Drawing.Size(204, 384);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterSelect += new TreeViewEventHandler(OnTreeAfterSelect);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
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
            this.imageList1.Images.SetKeyName(16, "");
            this.imageList1.Images.SetKeyName(17, "");
            this.imageList1.Images.SetKeyName(18, "");
            this.imageList1.Images.SetKeyName(19, "");
            this.imageList1.Images.SetKeyName(20, "");
            this.imageList1.Images.SetKeyName(21, "");
            // 
            // comboBox1
            // 
            this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)); 
            this.comboBox1.BackColor = System.Drawing.SystemColors.Window;
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.comboBox1.Location = new System.Drawing.Point(520, 1);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(148, 21);
            this.comboBox1.TabIndex = 0;
            this.comboBox1.SelectedValueChanged += new System.EventHandler(OnLayoutSelectedValueChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label1.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.label1.Location = new System.Drawing.Point(470, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Layout:";
            // 
            // RibbonLayoutPage
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label2);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "RibbonLayoutPage";
            this.Size = new System.Drawing.Size(672, 416);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

      	/// <summary>
      	/// Child controls, including a docked editor still in panel4, are disposed by the base
      	/// class. The container handles only components such as imageList1.
      	/// </summary>
      	protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Raises DataChanged with this page as the sender. Editor DataChanged events, RefreshTree
        /// requests and layout switches all end up here.
        /// </summary>
        protected virtual void OnDataChanged(EventArgs e)
        {
            if (this.dataChangedHandler != null)
            {
                this.dataChangedHandler(this, e);
            }
        }

        /// <summary>
        /// Forwards an editor's DisableCancel request to this page's subscribers.
        /// </summary>
        protected virtual void OnDisableCancel(EventArgs e)
        {
            if (this.disableCancelHandler != null)
            {
                this.disableCancelHandler(this, e);
            }
        }

        /// <summary>
        /// Fills the layout combo with a "&lt;Default&gt;" entry whose value is null, followed by
        /// every layout of the ribbon listed depth-first, then selects the ribbon's current layout.
        /// </summary>
        private void FillLayouts()
        {
            // The handler is detached while DataSource is set, because binding the list selects an
            // item and would otherwise run a layout switch.
            this.comboBox1.SelectedValueChanged -= new System.EventHandler(this.OnLayoutSelectedValueChanged);
            System.Collections.ArrayList items = new System.Collections.ArrayList();
            // The null value stands for "no layout", which matches a CurrentLayout of null in
            // OnLayoutSelectedValueChanged.
            items.Add(new System.Collections.DictionaryEntry("<Default>", null));
            this.AddLayouts(items, this.ribbon.Layouts, 0);
            this.comboBox1.ValueMember = "Value";
            this.comboBox1.DisplayMember = "Key";
            this.comboBox1.DataSource = items;
            // It is reattached before the selection is set below. That is harmless: the selected
            // value then equals CurrentLayout (null for index 0), so the handler does nothing.
            this.comboBox1.SelectedValueChanged += new System.EventHandler(this.OnLayoutSelectedValueChanged);
            if (this.ribbon.CurrentLayout != null)
            {
                this.comboBox1.SelectedValue = this.ribbon.CurrentLayout;
            }
            else
            {
                this.comboBox1.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Appends each layout, then recurses into its ChildLayouts one level deeper, so children
        /// follow their parent directly. Each DictionaryEntry has the indented text as Key and the
        /// layout as Value.
        /// </summary>
        private void AddLayouts(ArrayList items, RibbonLayoutCollection layouts, int level)
        {
            foreach (RibbonLayout layout in layouts)
            {
                // Indents by three spaces per level. For example, a child layout at level 1, index
                // 0, key "Print" shows as "   [0, Print]". The index is the position within its
                // own collection, not the whole list.
                items.Add(new System.Collections.DictionaryEntry(new string(' ', level * 3) + this.FormatLayoutText(layouts.IndexOf(layout), layout.Key), layout));
                this.AddLayouts(items, layout.ChildLayouts, level + 1);
            }
        }

        /// <summary>
        /// Joins index and key in brackets. For example, index 2 with key "Large" gives "[2,
        /// Large]".
        /// </summary>
        private string FormatLayoutText(int index, string key)
        {
            return "[" + index + ", " + key + "]";
        }

        /// <summary>
        /// Shows the layout picker, rebinds it to this ribbon's layouts, and rebuilds the tree.
        /// </summary>
        private void ShowRibbon()
        {
            this.label1.Visible = true;
            this.comboBox1.Visible = true;
            this.FillLayouts();
            this.label2.Text = "    Ribbon Layout";
            this.Reload();
        }

        /// <summary>
        /// The layout picker applies only to ribbons, so it is hidden here.
        /// </summary>
        private void ShowStatusBar()
        {
            this.label1.Visible = false;
            this.comboBox1.Visible = false;
            this.label2.Text = "    Status Bar Layout";
            this.Reload();
        }

        /// <summary>
        /// Clears the selection first, which commits and detaches the current editor through
        /// SetEditor, then rebuilds the tree and selects its root.
        /// </summary>
        private void Reload()
        {
            this.SetSelectedObject(null);
            this.BuildTree();
            // Selecting the root raises AfterSelect. That makes the root the selected object and
            // opens a PropertiesEditorPage for it.
            if (this.ribbon != null)
            {
                this.SelectNode(this.ribbon);
            }
            else
            {
                SelectNode(this.statusBar);
            }
        }

        /// <summary>
        /// Matches nodes by reference to their Tag, starting at the tree's roots.
        /// </summary>
        private void SelectNode(object value)
        {
            this.SelectNodeByTag(this.treeView1.Nodes, value);
        }

        /// <summary>
        /// Searches depth-first and selects the first node whose Text equals text. With duplicate
        /// texts, such as several "Commands" nodes, the earliest one in tree order wins.
        /// </summary>
        private bool SelectNodeByText(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Text == text)
                {
                    // The flag suppresses OnTreeAfterSelect for this selection only, so
                    // selectedObject and the editor stay unchanged.
                    this.suppressSelection = true;
                    this.treeView1.SelectedNode = node;
                    if (node != null)
                    {
                        node.EnsureVisible();
                        node.Expand();
                    }
                    this.suppressSelection = false;
                    return true;
                }
                else if (this.SelectNodeByText(node.Nodes, text))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Depth-first search for the first node whose Tag is the same reference as tag. Returns
        /// true once one is selected. Unlike SelectNodeByText, this lets AfterSelect update the
        /// selected object.
        /// </summary>
        private bool SelectNodeByTag(TreeNodeCollection nodes, object tag)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == tag)
                {
                    this.treeView1.SelectedNode = node;
                    if (node != null)
                    {
                        node.EnsureVisible();
                        node.Expand();
                    }
                    return true;
                }
                else if (this.SelectNodeByTag(node.Nodes, tag))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the whole tree with one root, built from the ribbon if set or otherwise from
        /// the status bar.
        /// </summary>
        private void BuildTree()
        {
            this.treeView1.Nodes.Clear();
            if (this.ribbon != null)
            {
                this.treeView1.Nodes.Add(this.CreateNode(this.ribbon));
            }
            else
            {
                this.treeView1.Nodes.Add(this.CreateNode(this.statusBar));
            }
            // Setting the width to 0 and back puts the tree view through a resize after the
            // rebuild, without changing its final width.
            int width = this.treeView1.Width;
            this.treeView1.Width = 0;
            this.treeView1.Width = width;
        }

        /// <summary>
        /// Entry point for building a root node from an object whose type is only known at run
        /// time.
        /// </summary>
        private TreeNode CreateNode(object value)
        {
            return this.CreateNode(value, "");
        }

        /// <summary>
        /// Picks the typed overload by the value's run-time type. It covers Ribbon,
        /// RibbonTabCollection and RibbonContextualTabCollection.
        /// </summary>
        private TreeNode CreateNode(object value, string text)
        {
            TreeNode node = null;
            if (value is Ribbon)
            {
                node = this.CreateNode((Ribbon)value);
            }
            else if (value is RibbonTabCollection)
            {
                node = this.CreateNode((RibbonTabCollection)value);
            }
            else if (value is RibbonContextualTabCollection)
            {
                node = this.CreateNode((RibbonContextualTabCollection)value);
            }
            // Sets the Tag again here, so the node maps back to the original object even if a
            // typed overload left Tag unset.
            node.Tag = value;
            return node;
        }

        /// <summary>
        /// A leaf node. Selecting it opens a BuiltInTextEditor in SetSelectedObject.
        /// </summary>
        private TreeNode CreateNode(BuiltInTextList texts)
        {
            TreeNode node = new TreeNode("Built In Texts", 6, 6);
            node.Tag = texts;
            return node;
        }

        /// <summary>
        /// Gives the menu three child nodes, one per command collection, each editable as a
        /// collection.
        /// </summary>
        private TreeNode CreateNode(ControlBoxMenu menu)
        {
            TreeNode node = new TreeNode("Control Box Menu", 13, 13);
            node.Tag = menu;
            node.Nodes.Add(this.CreateNode(menu.LeftCommands, "LeftCommands", 20));
            node.Nodes.Add(this.CreateNode(menu.RightCommands, "RightCommands", 20));
            node.Nodes.Add(this.CreateNode(menu.BottomCommands, "BottomCommands", 20));
            return node;
        }

        /// <summary>
        /// One child per contextual tab. Each of those holds its own Tabs collection node, which in
        /// turn lists the tabs.
        /// </summary>
        private TreeNode CreateNode(RibbonContextualTabCollection contextualTabs)
        {
            TreeNode node = new TreeNode("ContextualTabs", 0, 0);
            node.Tag = contextualTabs;
            foreach (RibbonContextualTab contextualTab in contextualTabs)
            {
                node.Nodes.Add(this.CreateNode(contextualTab));
            }
            return node;
        }

        /// <summary>
        /// Uses GetNodeText for the caption, so the node reflects the contextual tab's Index and
        /// Key.
        /// </summary>
        private TreeNode CreateNode(RibbonContextualTab contextualTab)
        {
            TreeNode node = new TreeNode(GetNodeText(contextualTab), 0, 0);
            node.Tag = contextualTab;
            node.Nodes.Add(this.CreateNode(contextualTab.Tabs));
            return node;
        }

        /// <summary>
        /// A tab node has a single child, its Groups collection.
        /// </summary>
        private TreeNode CreateNode(RibbonTab tab)
        {
            TreeNode node = new TreeNode(GetNodeText(tab), 4, 4);
            node.Nodes.Add(this.CreateNode(tab.Groups));
            node.Tag = tab;
            return node;
        }

        /// <summary>
        /// Lists the gallery's items as command nodes.
        /// </summary>
        private TreeNode CreateNode(GalleryItemCollection galleryItems)
        {
            TreeNode node = new TreeNode("GalleryItems", 15, 15);
            node.Tag = galleryItems;
            foreach (GalleryItem item in galleryItems)
            {
                // The cast picks the CommandBase overload at compile time. The item then gets its
                // image from its CommandType.
                node.Nodes.Add(this.CreateNode((CommandBase)item));
            }
            return node;
        }

        /// <summary>
        /// Each group is built as a CommandBase, so it gets image 1 through the RibbonGroup case
        /// and a "Commands" child.
        /// </summary>
        private TreeNode CreateNode(RibbonGroupCollection groups)
        {
            TreeNode node = new TreeNode("Groups", 2, 2);
            node.Tag = groups;
            foreach (CommandBase group in groups)
            {
                node.Nodes.Add(this.CreateNode(group));
            }
            return node;
        }

        /// <summary>
        /// The Tag is set after the children are added. SetSelectedObject treats this collection
        /// node as an ICollection.
        /// </summary>
        private TreeNode CreateNode(RibbonTabCollection tabs)
        {
            TreeNode node = new TreeNode("Tabs", 5, 5);
            foreach (RibbonTab tab in tabs)
            {
                node.Nodes.Add(this.CreateNode(tab));
            }
            node.Tag = tabs;
            return node;
        }

        /// <summary>
        /// Shared by every named command collection (quick access, control box menu, status bar
        /// panels, and the Commands of containers). The caller supplies the caption and image.
        /// </summary>
        private TreeNode CreateNode(CommandCollection commands, string text, int imageIndex)
        {
            TreeNode node = new TreeNode(text, imageIndex, imageIndex);
            node.Tag = commands;
            foreach (CommandBase command in commands)
            {
                node.Nodes.Add(this.CreateNode(command));
            }
            return node;
        }

        /// <summary>
        /// Picks the node image from CommandType and adds child nodes for any commands the command
        /// contains.
        /// </summary>
        private TreeNode CreateNode(CommandBase command)
        {
            // Used for any CommandType not listed in the switch.
            int imageIndex = 10;
            switch (command.CommandType)
            {
                case CommandType.RibbonGroup:
                    imageIndex = 1;
                    break;
                case CommandType.Box:
                    imageIndex = 11;
                    break;
                case CommandType.ButtonGroup:
                    imageIndex = 7;
                    break;
                case CommandType.ContainerControl:
                    // ContainerControl commands are told apart by their class. For example, a
                    // TextBoxCommand gets 14, and an unlisted container class gets 12.
                    if (command is ComboBoxCommand)
                    {
                        imageIndex = 9;
                    }
                    else if (command is TextBoxCommand)
                    {
                        imageIndex = 14;
                    }
                    else if (command is CheckBoxCommand)
                    {
                        imageIndex = 8;
                    }
                    else
                    {
                        imageIndex = 12;
                    }
                    break;
                case CommandType.DropDownButton:
                    imageIndex = 21;
                    break;
                case CommandType.Gallery:
                    imageIndex = 15;
                    break;
                case CommandType.GalleryItem:
                    imageIndex = 16;
                    break;
                case CommandType.Label:
                    imageIndex = 17;
                    break;
                case CommandType.Separator:
                    imageIndex = 19;
                    break;
            }
            TreeNode node = new TreeNode(GetNodeText(command), imageIndex, imageIndex);
            node.Tag = command;
            // Only the first matching container type in this chain adds a "Commands" child.
            if (command is DropDownCommand)
            {
                node.Nodes.Add(this.CreateNode(((DropDownCommand)command).Commands, "Commands", 20));
            }
            else if (command is RibbonGroup)
            {
                node.Nodes.Add(this.CreateNode(((RibbonGroup)command).Commands, "Commands", 20));
            }
            else if (command is CommandBox)
            {
                node.Nodes.Add(this.CreateNode(((CommandBox)command).Commands, "Commands", 20));
            }
            else if (command is ButtonGroup)
            {
                node.Nodes.Add(this.CreateNode(((ButtonGroup)command).Commands, "Commands", 20));
            }
            // This check stands apart from the chain above, so a command that matches one of those
            // types and is also a Gallery gets both a Commands node and a GalleryItems node.
            if (command is Gallery)
            {
                node.Nodes.Add(this.CreateNode(((Gallery)command).GalleryItems));
            }
            return node;
        }

        /// <summary>
        /// The root for a ribbon holds six children in a fixed order: tabs, contextual tabs,
        /// control box menu, the two quick-access collections and the built-in texts.
        /// </summary>
        private TreeNode CreateNode(Ribbon value)
        {
            try
            {
                TreeNode node = new TreeNode("Ribbon", 3, 3);
                node.Nodes.Add(this.CreateNode(this.ribbon.Tabs));
                node.Nodes.Add(this.CreateNode(this.ribbon.ContextualTabs));
                node.Nodes.Add(this.CreateNode(this.ribbon.ControlBoxMenu));
                node.Nodes.Add(this.CreateNode(this.ribbon.QuickAccessCommands, "QuickAccessCommands", 18));
                node.Nodes.Add(this.CreateNode(this.ribbon.QuickAccessCustomizeList, "QuickAccessCustomizeList", 18));
                node.Nodes.Add(this.CreateNode(value.BuiltInTexts));
                node.Tag = value;
                node.Expand();
                node.Expand();
                return node;
            }
            catch (Exception ex)
            {
                // Any exception while walking the ribbon is shown in a message box, and no node is
                // returned.
                MessageBox.Show(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// The root for a status bar holds its left and right panel command collections.
        /// </summary>
        private TreeNode CreateNode(RibbonStatusBar value)
        {
            try
            {
                TreeNode node = new TreeNode("StatusBar", 3, 3);
                node.Nodes.Add(this.CreateNode(this.statusBar.LeftPanelCommands, "LeftPanelCommands", 20));
                node.Nodes.Add(this.CreateNode(this.statusBar.RightPanelCommands, "RightPanelCommands", 20));
                node.Tag = value;
                node.Expand();
                node.Expand();
                return node;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Runs when the user clicks a node, and also when SelectNodeByTag selects one in code.
        /// </summary>
        private void OnTreeAfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // Set only during SelectNodeByText, so reselecting by caption after a rebuild keeps
            // the current editor.
            if (!this.suppressSelection)
            {
                if (this.treeView1.SelectedNode != null)
                {
                    this.SetSelectedObject(this.treeView1.SelectedNode.Tag);
                }
                else
                {
                    this.SetSelectedObject(null);
                }
            }
        }

        // The text of a tree node: the element's index and, when it has one, its key.
        private static string GetNodeText(object obj)
        {
            // Objects of other types get an empty caption.
            string text = "";
            if (obj is RibbonTab)
            {
                RibbonTab tab = ((RibbonTab)(obj));
                text = global::a.bjq("ᓄ") + tab.Index + global::a.bjq("ᓆ");
                // The key part is appended only when Key is non-empty, so unkeyed elements show
                // the index part alone.
                if (tab.Key.Length > 0)
                    text += global::a.bjq("ᒉᒖᒉᒐ") + tab.Key +
                        global::a.bjq("ᒐ");
            }
            else if (obj is RibbonContextualTab)
            {
                RibbonContextualTab tab = ((RibbonContextualTab)(obj));
                text = global::a.bjq("ᓄ") + tab.Index + global::a.bjq("ᓆ");
                if (tab.Key.Length > 0)
                    text += global::a.bjq("ᒉᒖᒉᒐ") + tab.Key +
                        global::a.bjq("ᒐ");
            }
            else if (obj is CommandBase)
            {
                CommandBase button = ((CommandBase)(obj));
                text = global::a.bjq("ᓄ") + button.Index + global::a.bjq("ᓆ");
                if (button.Key.Length > 0)
                    text += global::a.bjq("ᒉᒖᒉᒐ") + button.Key +
                        global::a.bjq("ᒐ");
            }
            return text;
        }

        /// <summary>
        /// Read by SetEditor and ShowEditor to hand the selection to the editor.
        /// </summary>
        object SelectedObject
        {
            get
            {
                return this.selectedObject;
            }
        }

        /// <summary>
        /// Does nothing when the same reference is passed again. That is why SelectNodeByTag on the
        /// already-selected object, in OnEditorRefreshTree, keeps the open editor.
        /// </summary>
        void SetSelectedObject(object value)
        {
            // selectedObject is stored before the editor is chosen, because SetEditor passes
            // SelectedObject to the new editor.
            if (this.selectedObject != value)
            {
                this.selectedObject = value;
                if (this.selectedObject == null)
                {
                    this.SetEditor(null);
                }
                else if (typeof(System.Collections.ICollection).IsAssignableFrom(this.selectedObject.GetType()))
                {
                    // Any collection node, CommandCollection or not, gets an EditCollectionDialog
                    // owned by the ribbon when one is set, and by the status bar otherwise.
                    if (this.selectedObject is CommandCollection)
                    {
                        // Reads the parent of the selected node, so this branch expects the
                        // collection to be selected in the tree, not merely passed in.
                        if (this.treeView1.SelectedNode.Parent.Tag is Ribbon)
                        {
                            this.SetEditor(new EditCollectionDialog(this.ribbon));
                        }
                        else if (this.ribbon != null)
                        {
                            this.SetEditor(new EditCollectionDialog(this.ribbon));
                        }
                        else
                        {
                            this.SetEditor(new EditCollectionDialog(this.statusBar));
                        }
                    }
                    else if (this.ribbon != null)
                    {
                        this.SetEditor(new EditCollectionDialog(this.ribbon));
                    }
                    else
                    {
                        this.SetEditor(new EditCollectionDialog(this.statusBar));
                    }
                }
                else if (this.selectedObject is BuiltInTextList)
                {
                    // The ICollection test runs before this one, so this branch covers the
                    // built-in text node only if BuiltInTextList is not an ICollection.
                    this.SetEditor(new BuiltInTextEditor(this.ribbon.BuiltInTexts));
                }
                else
                {
                    // The Ribbon, status bar, tabs, contextual tabs, control box menu and commands
                    // all open in the generic properties editor.
                    this.SetEditor(new PropertiesEditorPage());
                }
                // Refreshes the editor's SelectedObject and makes sure it is placed in panel4,
                // even if SetEditor kept the old editor because its commit failed.
                this.ShowEditor();
            }
        }

        /// <summary>
        /// Depth-first lookup of the first node whose Tag is the same reference as tag. Returns
        /// null when none is found and does not change the selection.
        /// </summary>
        private TreeNode FindNode(TreeNodeCollection nodes, object tag)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == tag)
                {
                    return node;
                }
                else
                {
                    TreeNode found;
                    if ((found = this.FindNode(node.Nodes, tag)) != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        ICommandEditorPage Editor
        {
            get
            {
                return this.editor;
            }
        }

        /// <summary>
        /// Switches the hosted editor. If the current editor's CommitChanges returns false, the old
        /// editor stays and nothing changes. A null value detaches the current editor and leaves
        /// panel4 empty.
        /// </summary>
        void SetEditor(ICommandEditorPage value)
        {
            if (this.editor != value)
            {
                if (this.editor != null)
                {
                    // Gives the old editor a chance to refuse the switch, for example while it
                    // holds values it cannot save.
                    if (!this.editor.CommitChanges())
                    {
                        return;
                    }
                    // The old editor is unsited and its four event handlers are removed before it
                    // is disposed, so a disposed editor can no longer raise events into this page.
                    this.editor.SetSite(null);
                    this.editor.DisableCancel -= new System.EventHandler(this.OnEditorDisableCancel);
                    this.editor.SelectedObjectChanged -= new System.EventHandler(this.OnEditorSelectedObjectChanged);
                    this.editor.RefreshTree -= new System.EventHandler(this.OnEditorRefreshTree);
                    this.editor.DataChanged -= new System.EventHandler(this.OnEditorDataChanged);
                    ((System.Windows.Forms.Control)this.editor).Dispose();
                }
                // From this point on, the previous editor is gone even if the new value is null.
                this.editor = value;
                if (this.editor != null)
                {
                    ((System.Windows.Forms.Control)this.editor).Dock = System.Windows.Forms.DockStyle.Fill;
                    // Shows the selected node's tree image in the editor. When no node is
                    // selected, or the index has no image, the exception is swallowed and
                    // ItemImage stays unset.
                    try
                    {
                        this.editor.ItemImage = this.imageList1.Images[this.treeView1.SelectedNode.ImageIndex];
                    }
                    catch
                    {
                    }
                    // The editor receives the object before it is sited and before its events are
                    // hooked.
                    this.editor.SelectedObject = this.SelectedObject;
                    this.editor.DisableCancel += new System.EventHandler(this.OnEditorDisableCancel);
                    this.editor.SelectedObjectChanged += new System.EventHandler(this.OnEditorSelectedObjectChanged);
                    this.editor.RefreshTree += new System.EventHandler(this.OnEditorRefreshTree);
                    this.editor.DataChanged += new System.EventHandler(this.OnEditorDataChanged);
                    // The editor is sited on the same designer site as the component being edited,
                    // chosen with the same ribbon-first rule as the tree.
                    if (this.ribbon != null)
                    {
                        this.editor.SetSite(this.ribbon.Site);
                    }
                    else
                    {
                        this.editor.SetSite(this.statusBar.Site);
                    }
                }
                this.ShowEditor();
            }
        }

        /// <summary>
        /// Pushes the current selection into the editor and puts the editor into panel4, docked to
        /// fill it.
        /// </summary>
        void ShowEditor()
        {
            if (this.editor != null)
            {
                ((System.Windows.Forms.Control)this.editor).Dock = System.Windows.Forms.DockStyle.Fill;
                this.editor.SelectedObject = this.SelectedObject;
                // Adding the control parents the editor to panel4. Disposing it in SetEditor
                // removes it again.
                this.panel4.Controls.Add((System.Windows.Forms.Control)this.editor);
            }
        }

        /// <summary>
        /// Re-raises an editor's change notice as this page's DataChanged.
        /// </summary>
        private void OnEditorDataChanged(object sender, System.EventArgs e)
        {
            this.OnDataChanged(e);
        }

        /// <summary>
        /// Called when the editor reports a new selection. It re-applies this page's SelectedObject
        /// to the editor.
        /// </summary>
        private void OnEditorSelectedObjectChanged(object sender, System.EventArgs e)
        {
            this.ShowEditor();
        }

        /// <summary>
        /// Forwards the editor's request to turn off Cancel to this page's DisableCancel
        /// subscribers.
        /// </summary>
        private void OnEditorDisableCancel(object sender, System.EventArgs e)
        {
            this.OnDisableCancel(e);
        }

        /// <summary>
        /// Rebuilds the tree after the editor changed the structure, then tries to restore the
        /// previous selection.
        /// </summary>
        private void OnEditorRefreshTree(object sender, System.EventArgs e)
        {
            // Reports the change before rebuilding, since the editor only asks for a refresh after
            // editing data.
            this.OnDataChanged(System.EventArgs.Empty);
            object current = this.SelectedObject;
            // With nothing selected, the node is found again by its caption, so no editor is
            // opened for it. The text is read before BuildTree discards the old nodes.
            if (current == null)
            {
                string text = this.treeView1.SelectedNode.Text;
                this.BuildTree();
                this.SelectNodeByText(this.treeView1.Nodes, text);
                return;
            }
            // With an object selected, the matching new node is selected. Its AfterSelect sees the
            // same object, so SetSelectedObject leaves the editor alone.
            this.BuildTree();
            this.SelectNode(current);
            // If no node is selected after the rebuild, for example because the object was
            // removed, the root is selected, which opens the properties editor for it.
            if (this.treeView1.SelectedNode == null)
            {
                if (this.ribbon != null)
                {
                    this.SelectNode(this.ribbon);
                }
                else
                {
                    SelectNode(this.statusBar);
                }
            }
        }

        /// <summary>
        /// Key for SelectTab handlers in the control's Events list. Static, so all instances share
        /// one key.
        /// </summary>
        private static object SelectTabEvent = new object();

        /// <summary>
        /// Handlers are stored in Control.Events under SelectTabEvent and not in a field.
        /// </summary>
        event EventHandler IRibbonDesignerPage.SelectTab
        {
            add
            {
                this.Events.AddHandler(RibbonLayoutPage.SelectTabEvent, value);
            }
            remove
            {
                this.Events.RemoveHandler(RibbonLayoutPage.SelectTabEvent, value);
            }
        }

        /// <summary>
        /// Commits and detaches the editor. If the commit fails, SetEditor keeps the editor in
        /// place.
        /// </summary>
        void IRibbonDesignerPage.Unload()
        {
            this.SetEditor(null);
        }

        /// <summary>
        /// Reports success when no editor is open. Otherwise the editor's own result decides.
        /// </summary>
        bool IRibbonDesignerPage.CommitChanges()
        {
            if (this.editor != null)
            {
                return this.editor.CommitChanges();
            }
            return true;
        }

        /// <summary>
        /// Assigning a different ribbon refreshes the layout list and rebuilds the tree. Assigning
        /// the same reference again does nothing.
        /// </summary>
        Ribbon IRibbonDesignerPage.Ribbon
        {
            get
            {
                return this.ribbon;
            }
            set
            {
                if (this.ribbon != value)
                {
                    this.ribbon = value;
                    this.ShowRibbon();
                }
            }
        }

        /// <summary>
        /// Assigning a different status bar hides the layout picker and reloads. The tree shows the
        /// status bar only while ribbon is null.
        /// </summary>
        RibbonStatusBar IRibbonDesignerPage.StatusBar
        {
            get
            {
                return this.statusBar;
            }
            set
            {
                if (this.statusBar != value)
                {
                    this.statusBar = value;
                    this.ShowStatusBar();
                }
            }
        }

        /// <summary>
        /// Runs when the user picks a layout in the combo. It switches the ribbon's CurrentLayout
        /// and reloads the tree for it.
        /// </summary>
        private void OnLayoutSelectedValueChanged(object sender, System.EventArgs e)
        {
            // Compares by reference. When FillLayouts sets the combo to the current layout, or
            // index 0 with a null CurrentLayout, the values match and nothing happens.
            if (this.ribbon.CurrentLayout != (RibbonLayout)this.comboBox1.SelectedValue)
            {
                if (this.editor != null)
                {
                    // A failed commit aborts the switch and keeps the current layout and editor.
                    if (!this.Editor.CommitChanges())
                    {
                        return;
                    }
                }
                // The editor is closed before the layout changes, so it does not stay bound to
                // objects from the old layout.
                this.SetEditor(null);
                if (this.ribbon.CurrentLayout != null)
                {
                    // Calls Update on the outgoing layout before the new one is applied.
                    this.ribbon.CurrentLayout.Update();
                }
                this.ribbon.CurrentLayout = (RibbonLayout)this.comboBox1.SelectedValue;
                // Rebuilds the tree for the new layout and selects its root, then reports the
                // change.
                this.Reload();
                this.OnDataChanged(System.EventArgs.Empty);
            }
        }
	}
}
