/*
 * Hosts a design-time editing surface that shows either a command manager or a panel manager as a
 * tree on the left, with a property editor for the selected tree node on the right. Assigning a
 * manager through the IManagerEditorPage interface rebuilds the layout list, the title and the tree. Selecting a
 * node stores its Tag as the selected object, which picks and creates an editor control, commits
 * and disposes the previous one, and docks the new one in the editor panel. Editor events flow
 * back out as DataChanged and DisableCancel, and an editor's RefreshTree request rebuilds the tree
 * and reselects the same item. Choosing another entry in the layout combo box commits the editor,
 * switches the manager's current layout, reloads the tree and reports the change to the host
 * designer. Most branches check the command manager first and use the panel manager only when it
 * is null.
 */
namespace Janus.Web.UI.Designer.Design {
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Resources;
    using System.Windows.Forms;
    using System.Drawing;    
    using Janus.Web.UI.Dock;
    using Janus.Web.UI.Design;
    using Janus.Web.UI.Designer.Internal;
    using System.Web.UI.Design;
    using System.ComponentModel.Design;
    using Janus.Web.UI.CommandBars;

    /// <summary>
    /// Implements IManagerEditorPage explicitly, so the manager properties, CommitChanges and SelectTab are
    /// reachable only through that interface; ToolboxItem(false) keeps the control off the designer
    /// toolbox.
    /// </summary>
    [ToolboxItem(false)]
    internal class JNSK : System.Windows.Forms.UserControl, IManagerEditorPage {
        /// <summary>
        /// Owns the non-control components, here the image list, so Dispose can release them.
        /// </summary>
        private IContainer components;
        private Label layoutLabel;
        private ComboBox layoutComboBox;
        /// <summary>
        /// Backing delegates for the two public events; the add and remove accessors combine into
        /// them and remove from them.
        /// </summary>
        private EventHandler dataChanged;
        private EventHandler disableCancel;
        private ImageList imageList1;
        private Label titleLabel;
        private Panel contentPanel;
        private Panel editorPanel;
        private Splitter splitter;
        private TreeView treeView;

        private Janus.Web.UI.CommandBars.UICommandManager commandManager;
        private Janus.Web.UI.Design.UICommandManagerDesigner commandManagerDesigner;
        private Janus.Web.UI.Dock.UIPanelManager panelManager;
        private Janus.Web.UI.Design.UIPanelManagerDesigner panelManagerDesigner;
        /// <summary>
        /// True only while SelectNodeByText moves the tree selection, so TreeView_AfterSelect
        /// leaves SelectedObject and the editor untouched.
        /// </summary>
        private bool selectingByText;
        /// <summary>
        /// Tag of the selected tree node; the SelectedObject setter compares it by reference.
        /// </summary>
        private object selectedObject;
        /// <summary>
        /// Current editor control; it is added to editorPanel and disposed when another editor
        /// replaces it.
        /// </summary>
        private IItemEditorPage editor;
        /// <summary>
        /// Key for the SelectTab handlers in the inherited Events list; static, so every instance
        /// uses the same key object.
        /// </summary>
        private static object selectTabEvent = new object();
        internal JNSK() {
            // This call is required by the Windows.Forms Designer.
            this.InitializeComponent();
        }
        protected override void Dispose(bool disposing) {
            if (disposing){
                if (this.components != null){
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Eventhandler to handle the DataChanged event
        /// </summary>
        public event EventHandler DataChanged {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
                                add {
                this.dataChanged = (EventHandler)System.Delegate.Combine(this.dataChanged, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.dataChanged = (EventHandler)System.Delegate.Remove(this.dataChanged, value);
            }
        }
        /// <summary>
        /// Eventhandler to handle the DataChanged event
        /// </summary>
        protected virtual void OnDataChanged(EventArgs e) {
            // The field is null when nobody is subscribed; the sender passed on is always this
            // control, not the editor that raised the original event.
            if (this.dataChanged != null) {
                this.dataChanged(this, e);
            }
        }
        public event EventHandler DisableCancel {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.disableCancel = (EventHandler)System.Delegate.Combine(this.disableCancel, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.disableCancel = (EventHandler)System.Delegate.Remove(this.disableCancel, value);
            }
        }

        /// <summary>
        /// Eventhandler to handle the DisableCancel event
        /// </summary>
        protected virtual void OnDisableCancel(EventArgs e) {
            if (this.disableCancel != null) {
                this.disableCancel(this, e);
            }
        }

        UICommandManager IManagerEditorPage.CommandManager {
            get { return this.commandManager; }
            set {
                // Reference comparison: assigning the same manager again skips the rebuild, while
                // a new one reloads layouts, title and tree. UpdateView checks the command manager
                // first, so the panel view appears only while the command manager is null.
                if (this.commandManager != value) {
                    this.commandManager = value;
                    this.UpdateView();
                }
            }
        }

        UICommandManagerDesigner IManagerEditorPage.CommandManagerDesigner {
            get { return this.commandManagerDesigner; }
            set { this.commandManagerDesigner = value; }
        }

        UIPanelManager IManagerEditorPage.PanelManager {
            get { return this.panelManager; }
            set {
                if (this.panelManager != value) {
                    this.panelManager = value;
                    this.UpdateView();
                }
            }

        }

        UIPanelManagerDesigner IManagerEditorPage.PanelManagerDesigner {
            get { return this.panelManagerDesigner; }
            // Stored for NotifyPanelManagerChanged, which asks it to refresh its design-time HTML
            // after a change.
            set { this.panelManagerDesigner = value; }
        }

        /// <summary>
        /// Asks the active editor to keep its pending edits and passes its answer on; with no
        /// editor there is nothing pending, so the result is true.
        /// </summary>
        bool IManagerEditorPage.CommitChanges() {
            if (this.editor != null) {
                return this.editor.CommitChanges();
            }
            return true;
        }

        private void LoadLayouts() {
            // Detached while the data source is replaced, because rebinding changes the selection
            // and would otherwise run the layout-switch handler, committing the editor and
            // changing the manager's current layout.
            layoutComboBox.SelectedValueChanged -= new EventHandler(this.LayoutComboBox_SelectedValueChanged);
            ArrayList items = new ArrayList();
            // The first entry carries a null layout, so picking it in the combo box sets the
            // manager's CurrentLayout to null.
            items.Add(new NamedItem(null, "(Default layout)"));
            if (commandManager != null) {
                this.AddLayouts(items, commandManager.Layouts, 0);
            }
            else {
                this.AddLayouts(items, panelManager.Layouts, 0);
            }
            layoutComboBox.ValueMember = "Object";
            layoutComboBox.DisplayMember = "Name";
            layoutComboBox.DataSource = items;
            // Reattached before the selection is restored; selecting the current layout then
            // reaches the handler but changes nothing, because the handler first compares the
            // picked layout with CurrentLayout.
            layoutComboBox.SelectedValueChanged += new EventHandler(this.LayoutComboBox_SelectedValueChanged);
            if (commandManager != null) {
                if (commandManager.CurrentLayout != null) {
                    layoutComboBox.SelectedValue = commandManager.CurrentLayout;
                }
                else {
                    // With no current layout the selection is cleared rather than pointing at the
                    // default entry; SelectedItem becomes null, which the handler ignores.
                    layoutComboBox.SelectedIndex = -1;
                }
            }
            else {
                if (panelManager.CurrentLayout != null) {
                    layoutComboBox.SelectedValue = panelManager.CurrentLayout;
                }
                else {
                    layoutComboBox.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Walks the layouts depth first, adding each layout and then its children, so children
        /// follow their parent directly. Indentation is three spaces per level and the number is
        /// the index within the layout's own collection; with root layouts A and C and a child B
        /// under A the entries read "#0 (A)", "   #0 (B)", "#1 (C)".
        /// </summary>
        private void AddLayouts(ArrayList items, UICommandBarsLayoutCollection layouts, int level) {
            foreach (UICommandBarsLayout layout in layouts) {
                items.Add(new NamedItem(layout, new string(' ', level * 3) + this.FormatLayoutText(layouts.IndexOf(layout), layout.Key)));
                this.AddLayouts(items, layout.ChildLayouts, level + 1);
            }
        }

        /// <summary>
        /// Same depth-first walk and numbering for panel layouts.
        /// </summary>
        private void AddLayouts(ArrayList items, UIPanelLayoutCollection layouts, int level) {
            foreach (UIPanelLayout layout in layouts) {
                items.Add(new NamedItem(layout, new string(' ', level * 3) + this.FormatLayoutText(layouts.IndexOf(layout), layout.Key)));
                this.AddLayouts(items, layout.ChildLayouts, level + 1);
            }
        }

        /// <summary>
        /// Index 2 and key "Main" give "#2 (Main)"; a null key gives "#2 ()", since string
        /// concatenation treats null as empty.
        /// </summary>
        private string FormatLayoutText(int index, string key) {
            return "#" + index + " (" + key + ")";
        }

        /// <summary>
        /// Shows the layout controls, refills the layout list and the tree, and sets the title from
        /// a resource string chosen by which manager is present.
        /// </summary>
        private void UpdateView() {
            layoutLabel.Visible = true;
            layoutComboBox.Visible = true;
            LoadLayouts();
            if (this.commandManager != null) {
                this.titleLabel.Text = JNSD.jnse(44);
            }
            else {
                this.titleLabel.Text = JNSD.jnse(46);
            }
            this.ReloadTree();
        }

        private void ReloadTree() {
            // Clearing the selection first commits and removes the current editor, and it
            // guarantees that reselecting the manager below counts as a change, so a fresh editor
            // is made even when the same manager was selected before.
            this.SelectedObject = null;

            this.FillTree();
            if (commandManager != null) {
                // Setting SelectedNode raises AfterSelect, which makes the manager of the root
                // node the selected object.
                this.SelectNode(commandManager);
            }
            else {
                this.SelectNode(panelManager);
            }
        }
        /// <summary>
        /// Search for the object in the tree and selects it
        /// </summary>
        private void SelectNode(object item) {
            SelectNodeByTag(treeView.Nodes, item);
        }

        /// <summary>
        /// Depth-first search for the first node whose text matches exactly. The flag is set only
        /// around the assignment, so the AfterSelect it raises keeps the current selected object
        /// and editor. Returns false when no node matches and leaves the selection as it was.
        /// </summary>
        private bool SelectNodeByText(TreeNodeCollection nodes, string text) {
            foreach (TreeNode node in nodes) {
                if (node.Text == text) {
                    this.selectingByText = true;
                    this.treeView.SelectedNode = node;
                    if (node != null) {
                        node.EnsureVisible();
                        node.Expand();
                    }
                    this.selectingByText = false;
                    return true;
                }
                else if (this.SelectNodeByText(node.Nodes, text)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Search the selectednode by the tag property
        /// </summary>
        private bool SelectNodeByTag(TreeNodeCollection nodes, object tag) {
            foreach (TreeNode node in nodes) {
                if (node.Tag == tag) {
                    this.treeView.SelectedNode = node;
                    if (node != null) {
                        node.EnsureVisible();
                        node.Expand();
                    }
                    return true;
                }
                else if (this.SelectNodeByTag(node.Nodes, tag)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds every node from scratch, so the tree selection is lost; callers restore it
        /// afterwards by tag or by text.
        /// </summary>
        private void FillTree() {
            this.treeView.Nodes.Clear();
            if (this.commandManager != null) {
                treeView.Nodes.Add(
                    this.CreateCommandManagerNode(this.commandManager));
            }
            else {
                treeView.Nodes.Add(
                    this.CreatePanelManagerNode(this.panelManager));
            }
            // Shrinking the tree to zero width and restoring it forces a resize and layout pass at
            // the original size after the rebuild.
            int width = this.treeView.Width;
            this.treeView.Width = 0;
            this.treeView.Width = width;
        }

        /// <summary>
        /// Used for command bars and command collections, whose builders compute their own text and
        /// ignore the empty string.
        /// </summary>
        private System.Windows.Forms.TreeNode CreateNode(object item) {
            return this.CreateNode(item, "");
        }
        /// <summary>
        /// Generates a tree node for the given object
        /// </summary>
        private System.Windows.Forms.TreeNode CreateNode(object item, string text) {
            System.Windows.Forms.TreeNode node = null;

            if (item is UICommandBarCollection) {
                node = this.CreateCommandBarsNode((UICommandBarCollection)item);
            }
            else if (item is UICommandBar) {
                node = this.CreateCommandBarNode((UICommandBar)item);
            }
            else if (item is UICommand) {
                node = this.CreateCommandNode((UICommand)item);
            }
            else if (item is UICommandCollection) {
                node = this.CreateCommandsNode((UICommandCollection)item);
            }
            else if (item is UIStateStyles) {
                node = this.CreateStateStylesNode((UIStateStyles)item, text);
            }
            else if (item is UIFormatStyle) {
                node = this.CreateFormatStyleNode((UIFormatStyle)item, text);
            }
            node.Tag = item;
            return node;
        }

        /// <summary>
        /// One child per state style, each labelled from a resource string and tagged with its
        /// style object, so selecting a child edits that one style.
        /// </summary>
        private TreeNode CreateStateStylesNode(UIStateStyles stateStyles, string text) {
            TreeNode node = new TreeNode(text, 14, 14);

            node.Nodes.Add(
                this.CreateNode(stateStyles.DisabledFormatStyle, JNSD.jnse(52)));
            node.Nodes.Add(
                this.CreateNode(stateStyles.FormatStyle, JNSD.jnse(54)));
            node.Nodes.Add(
                this.CreateNode(stateStyles.HotFormatStyle, JNSD.jnse(56)));
            node.Nodes.Add(
                this.CreateNode(stateStyles.PressedFormatStyle, JNSD.jnse(58)));
            node.Nodes.Add(
                this.CreateNode(stateStyles.SelectedFormatStyle, JNSD.jnse(60)));
            return node;
        }

        /// <summary>
        /// Fetches the component change service from the panel manager's site. Only when it exists
        /// is the manager reported as changed, with null member and values meaning the whole
        /// component, and the designer is asked to redraw its design-time HTML.
        /// </summary>
        private void NotifyPanelManagerChanged() {
            System.ComponentModel.Design.IComponentChangeService changeService =
                (IComponentChangeService)this.panelManager.Site.GetService(typeof(IComponentChangeService));
            if (changeService != null) {
                changeService.OnComponentChanged(this.panelManager, null, null, null);
                this.panelManagerDesigner.UpdateDesignTimeHtml();
            }
        }

        /// <summary>
        /// Generates a node containing a UIPanelBase like UIPanelGroup or UIPanel
        /// </summary>
        private TreeNode CreateRootPanelNode(UIPanelBase panel) {
            // Only a UIPanelGroup gets a child listing its panels; a single root panel stays a
            // leaf.
            TreeNode node = new TreeNode(JNSD.jnse(62), 19, 19);
            node.Tag = panel;
            if (panel is UIPanelGroup) {
                node.Nodes.Add(this.CreatePanelsNode(((UIPanelGroup)panel).Panels));
            }
            return node;
        }

        /// <summary>
        /// Generates a node that contains a UIPanelCollection
        /// </summary>
        private TreeNode CreatePanelsNode(UIPanelCollection panels) {
            // Groups recurse through CreatePanelGroupNode, which adds another panels node, so each
            // nesting level shows a group node followed by its panels node. The collection is the
            // tag, so selecting this node hands the collection itself to the SelectedObject
            // setter.
            TreeNode node = new TreeNode(JNSD.jnse(64), 19, 19);
            foreach (UIPanelBase panel in panels) {
                if (panel is UIPanelGroup) {
                    node.Nodes.Add(this.CreatePanelGroupNode(panel as UIPanelGroup));
                }
                else {
                    node.Nodes.Add(CreatePanelNode(panel));
                }
            }
            node.Tag = panels;
            return node;
        }

        private TreeNode CreatePanelGroupNode(UIPanelGroup group) {
            TreeNode node = new TreeNode(group.Key, 18, 18);
            node.Nodes.Add(this.CreatePanelsNode(group.Panels));
            node.Tag = group;
            return node;
        }

        /// <summary>
        /// Generates a node that contains a UICommandBarCollection
        /// </summary>
        private System.Windows.Forms.TreeNode CreateCommandBarsNode(UICommandBarCollection commandBars) {
            System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(
                CommandNames.GetDisplayName(this.commandManager, commandBars), 1, 1);
            foreach (UICommandBar commandBar in commandBars) {
                node.Nodes.Add(this.CreateNode(commandBar));
            }
            return node;
        }

        private TreeNode CreateCommandBarNode(UICommandBar commandBar) {
            TreeNode node = new TreeNode(
                CommandNames.GetDisplayName(this.commandManager, commandBar), 2, 2);
            // Every bar gets exactly one child holding its Commands collection, even when that
            // collection is empty.
            node.Nodes.Add(this.CreateNode(commandBar.Commands));
            return node;
        }

        private TreeNode CreateCommandNode(UICommand command) {
            TreeNode node = new TreeNode(
                CommandNames.GetDisplayName(this.commandManager, command), 4, 4);
            // Makes the tree recursive: command, its commands collection, each command in it, and
            // so on until a collection is empty.
            node.Nodes.Add(this.CreateNode(command.Commands));
            return node;
        }

        private TreeNode CreateCommandsNode(UICommandCollection commands) {
            TreeNode node = new TreeNode(
                CommandNames.GetDisplayName(this.commandManager, commands), 3, 3);
            foreach (Janus.Web.UI.CommandBars.UICommand command in commands) {
                node.Nodes.Add(this.CreateNode(command));
            }
            return node;            
        }

        /// <summary>
        /// Generates a tree node containing a UICommandManager
        /// </summary>
        private TreeNode CreateCommandManagerNode(UICommandManager manager) {
            // Any exception while building is shown in a message box, and null is returned instead
            // of a node.
            try {
                TreeNode node = new TreeNode(JNSD.jnse(44), 0, 0);
                node.Nodes.Add(this.CreateNode(manager.CommandBars));
                TreeNode eventsNode = new TreeNode(JNSD.jnse(66), 22, 22);
                // FillTree passes this.commandManager as the argument, so the field and the
                // argument refer to the same manager here.
                eventsNode.Tag = this.commandManager.ClientEvents;
                node.Nodes.Add(eventsNode);
                node.Nodes.Add(this.CreateCommandManagerStylesNode(manager));
                node.Tag = manager;
                node.Expand();
                return node;
            }
            catch (Exception ex) {
                MessageBox.Show(ex.ToString());
            }
            return null;
        }

        private TreeNode CreatePanelNode(UIPanelBase panel) {
            TreeNode node = new TreeNode(panel.Key, 21, 21);
            node.Tag = panel;
            return node;
        }

        /// <summary>
        /// Style leaves carry only their label and image; CreateNode attaches the style itself as
        /// Tag.
        /// </summary>
        private TreeNode CreateFormatStyleNode(UIFormatStyle formatStyle, string text) {
            TreeNode node = new TreeNode(text, 9, 9);
            
            return node;
        }

        /// <summary>
        /// Generates a tree node for the Panels
        /// </summary>
        private TreeNode CreatePanelManagerNode(UIPanelManager manager) {
            try {
                // Children in order: the root panel tree, default panel settings, tab settings,
                // client events and styles; the three settings nodes are leaves tagged with the
                // objects they edit.
                TreeNode node = new TreeNode(JNSD.jnse(68), 15, 15);
                node.Nodes.Add(this.CreateRootPanelNode(panelManager.RootPanel));
                TreeNode childNode = new TreeNode(JNSD.jnse(70), 15, 15);
                childNode.Tag = panelManager.DefaultPanelSettings;
                node.Nodes.Add(childNode);
                childNode = new TreeNode(JNSD.jnse(72), 23, 23);
                childNode.Tag = panelManager.TabSettings;
                node.Nodes.Add(childNode);
                childNode = new TreeNode(JNSD.jnse(74), 22, 22);
                childNode.Tag = panelManager.ClientEvents;
                node.Nodes.Add(childNode);
                node.Nodes.Add(this.CreatePanelManagerStylesNode(manager));
                node.Tag = manager;
                node.Expand();
                return node;
            }
            catch (Exception ex) {
                MessageBox.Show(ex.ToString());
            }
            return null;
        }

        private TreeNode CreatePanelManagerStylesNode(UIPanelManager manager) {
            // Mostly the caption and info styles of DefaultPanelSettings, plus the manager's tab
            // strip style; the last entry is a state-styles node that expands into five per-state
            // children.
            TreeNode node = new TreeNode(JNSD.jnse(76), 7, 7);

            node.Nodes.Add(
                this.CreateNode(manager.DefaultPanelSettings.ActiveCaptionFormatStyle, JNSD.jnse(78)));
            node.Nodes.Add(
                this.CreateNode(manager.DefaultPanelSettings.CaptionFormatStyle, JNSD.jnse(80)));
            node.Nodes.Add(
                this.CreateNode(manager.DefaultPanelSettings.DarkCaptionFormatStyle, JNSD.jnse(82)));
            node.Nodes.Add(
                this.CreateNode(manager.DefaultPanelSettings.LightCaptionFormatStyle, JNSD.jnse(84)));
            node.Nodes.Add(
                this.CreateNode(manager.DefaultPanelSettings.InfoTextFormatStyle, JNSD.jnse(86)));
            node.Nodes.Add(
                this.CreateNode(manager.TabStripFormatStyle, JNSD.jnse(88)));
            node.Nodes.Add(
                this.CreateNode(manager.DefaultPanelSettings.TabStateStyles, JNSD.jnse(90)));
            return node;
        }

        /// <summary>
        /// Generated the node for the CommandManager
        /// </summary>
        private TreeNode CreateCommandManagerStylesNode(UICommandManager manager) {
            // Two children: the bar format style as a leaf, and the command state styles, which
            // expand into five per-state style nodes.
            TreeNode node = new TreeNode(JNSD.jnse(92), 7, 7);

            node.Nodes.Add(
                this.CreateNode(manager.CommandsBarFormatStyle, JNSD.jnse(94)));
            node.Nodes.Add(
                this.CreateNode(manager.CommandsStateStyles, JNSD.jnse(96)));

            return node;
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JNSK));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.titleLabel = new System.Windows.Forms.Label();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.editorPanel = new System.Windows.Forms.Panel();
            this.splitter = new System.Windows.Forms.Splitter();
            this.treeView = new System.Windows.Forms.TreeView();
            this.layoutComboBox = new System.Windows.Forms.ComboBox();
            this.layoutLabel = new System.Windows.Forms.Label();
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // titleLabel
            // 
            this.titleLabel.BackColor = System.Drawing.SystemColors.ControlDark;
            this.titleLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.titleLabel.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.titleLabel.Name = "jnsh";
            this.titleLabel.Size = new System.Drawing.Size(672, 24);
            this.titleLabel.TabIndex = 3;
            this.titleLabel.Text = "CommandManager";
            this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.editorPanel,
            this.splitter,
            this.treeView});
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.DockPadding.All = 4;
            this.contentPanel.Location = new System.Drawing.Point(0, 24);
            this.contentPanel.Name = "jnsg";
            this.contentPanel.Size = new System.Drawing.Size(672, 392);
            this.contentPanel.TabIndex = 4;
            // 
            // editorPanel
            // 
            this.editorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editorPanel.Location = new System.Drawing.Point(216, 4);
            this.editorPanel.Name = "prirerel";
            this.editorPanel.Size = new System.Drawing.Size(452, 384);
            this.editorPanel.TabIndex = 2;
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(208, 4);
            this.splitter.Name = "jnsk";
            this.splitter.Size = new System.Drawing.Size(8, 384);
            this.splitter.TabIndex = 1;
            this.splitter.TabStop = false;
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeView.HideSelection = false;
            this.treeView.ImageList = this.imageList1;
            this.treeView.Location = new System.Drawing.Point(4, 4);
            this.treeView.Name = "jnso";
            this.treeView.Size = new System.Drawing.Size(204, 384);
            this.treeView.TabIndex = 0;
            this.treeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.TreeView_AfterExpand);
            this.treeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.TreeView_AfterCollapse);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeView_AfterSelect);
            // 
            // layoutComboBox
            // 
            this.layoutComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this.layoutComboBox.BackColor = System.Drawing.SystemColors.Window;
            this.layoutComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.layoutComboBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.layoutComboBox.Location = new System.Drawing.Point(520, 4);
            this.layoutComboBox.Name = "jnsa";
            this.layoutComboBox.Size = new System.Drawing.Size(148, 21);
            this.layoutComboBox.TabIndex = 0;
            this.layoutComboBox.SelectedValueChanged += new System.EventHandler(this.LayoutComboBox_SelectedValueChanged);
            // 
            // layoutLabel
            // 
            this.layoutLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this.layoutLabel.AutoSize = true;
            this.layoutLabel.BackColor = System.Drawing.SystemColors.ControlDark;
            this.layoutLabel.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.layoutLabel.Location = new System.Drawing.Point(476, 6);
            this.layoutLabel.Name = "jnsi";
            this.layoutLabel.Size = new System.Drawing.Size(42, 14);
            this.layoutLabel.TabIndex = 0;
            this.layoutLabel.Text = "Layout:";
            // 
            // JNSK
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.layoutLabel,
            this.layoutComboBox,
            this.contentPanel,
            this.titleLabel});
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "jnsb";
            this.Size = new System.Drawing.Size(672, 416);
            this.contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        
        /// <summary>
        /// Ignored while selectingByText is set. Otherwise the selected node's Tag becomes
        /// SelectedObject, and any exception raised while switching editors is shown in a message
        /// box instead of escaping the tree view event.
        /// </summary>
        private void TreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
            try {
                if (!selectingByText) {
                    if (treeView.SelectedNode!=null) {
                        this.SelectedObject = treeView.SelectedNode.Tag;
                    }
                    else {
                        this.SelectedObject = null;
                    }
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.ToString());
            }
        }

        private object SelectedObject {
            get {
                return this.selectedObject;
            }
            set {
                // Reference comparison: reselecting the same object keeps the current editor.
                if (this.selectedObject != value) {
                    this.selectedObject = value;
                    // Deliver the selectedobject to the container
                    if (this.selectedObject == null) {
                        this.Editor = null;
                    }
                    else if (typeof(System.Collections.ICollection).IsAssignableFrom(this.selectedObject.GetType())) {
                        if (this.selectedObject is UICommandCollection) {
                            JNSB commandsEditor = new JNSB(this.commandManager);
                            commandsEditor.Enabled = true;
                            this.Editor = commandsEditor;
                        }
                        else if (this.commandManager != null) {
                            this.Editor = new JNSF(this.commandManager);
                        }
                        else {
                            this.Editor = new JNSF(this.panelManager);
                        }
                    }
                    else {
                        this.Editor = new PropsEditor();
                    }
                    this.ShowEditor();
                }
            }
        }

        /// <summary>
        /// Depth-first search by reference that returns the first node tagged with the object, or
        /// null; unlike the Select methods it leaves the tree selection alone.
        /// </summary>
        private TreeNode FindNode(TreeNodeCollection nodes, object tag) {
            foreach (TreeNode node in nodes) {
                if (node.Tag == tag) {
                    return node;
                }
                TreeNode found = FindNode(node.Nodes, tag);
                if (found != null) {
                    return found;
                }
            }
            return null;
        }

        private IItemEditorPage Editor {
            get {
                return this.editor;
            }
            set {
                if (this.editor != value) {
                    if (this.editor != null) {
                        // If the outgoing editor refuses to commit, the setter returns, and the
                        // old editor stays attached and visible.
                        if (!this.editor.CommitChanges()) {
                            return;
                        }
                        // Handlers are detached before disposal, so the disposed editor can no
                        // longer raise events into this control.
                        this.editor.DisableCancel -= new System.EventHandler(this.Editor_DisableCancel);
                        this.editor.SelectedObjectChanged -= new System.EventHandler(this.Editor_SelectedObjectChanged);
                        this.editor.RefreshTree -= new System.EventHandler(this.Editor_RefreshTree);
                        this.editor.DataChanged -= new System.EventHandler(this.Editor_DataChanged);
                        ((System.Windows.Forms.Control)this.editor).Dispose();
                    }
                    this.editor = value;
                    if (this.editor != null) {
                        ((System.Windows.Forms.Control)this.editor).Dock = System.Windows.Forms.DockStyle.Fill;
                        try {
                            // The editor gets the image after the node's own image in the list;
                            // for example, a command node with index 4 gives image 5. The empty
                            // catch covers a missing selected node or an index past the list and
                            // leaves ItemImage unset.
                            this.editor.ItemImage = this.imageList1.Images[this.treeView.SelectedNode.ImageIndex + 1];
                        }
                        catch {
                        }
                        // The selected object is handed over before the handlers are attached, so
                        // events the editor raises while loading it do not reach this control.
                        this.editor.SelectedObject = this.SelectedObject;
                        this.editor.DisableCancel += new System.EventHandler(this.Editor_DisableCancel);
                        this.editor.SelectedObjectChanged += new System.EventHandler(this.Editor_SelectedObjectChanged);
                        this.editor.RefreshTree += new System.EventHandler(this.Editor_RefreshTree);
                        this.editor.DataChanged += new System.EventHandler(this.Editor_DataChanged);
                    }
                    this.ShowEditor();
                }
            }
        }

        /// <summary>
        /// Pushes SelectedObject again on every call, so an editor's SelectedObjectChanged event
        /// sets it back to this control's selection; the editor is then docked into editorPanel.
        /// </summary>
        private void ShowEditor() {
            if (this.editor != null) {
                ((System.Windows.Forms.Control)this.editor).Dock = System.Windows.Forms.DockStyle.Fill;
                this.editor.SelectedObject = this.SelectedObject;
                this.editorPanel.Controls.Add((System.Windows.Forms.Control)this.editor);
            }
        }

        private void Editor_DataChanged(object sender, EventArgs e) {
            this.OnDataChanged(e);
        }

        private void Editor_SelectedObjectChanged(object sender, EventArgs e) {
            this.ShowEditor();
        }

        private void Editor_DisableCancel(object sender, EventArgs e) {
            this.OnDisableCancel(e);
        }

        /// <summary>
        /// Reports a data change, then rebuilds the tree and restores the selection without
        /// replacing the editor wherever possible.
        /// </summary>
        private void Editor_RefreshTree(object sender, EventArgs e) {
            this.OnDataChanged(EventArgs.Empty);
            object current = this.selectedObject;
            // For an array of panels or no selection, the node is found again by its text while
            // selectingByText is set, so the selected object and the editor stay as they were.
            if ((current is UIPanelBase[]) || current == null) {
                string text = this.treeView.SelectedNode.Text;
                object parent = null;
                if (text == JNSD.jnse(98)) {
                    parent = this.treeView.SelectedNode.Parent;
                }
                this.FillTree();
                if (parent == null) {
                    this.SelectNodeByText(this.treeView.Nodes, text);
                }
                else {
                    this.SelectNode(parent);
                    this.SelectNodeByText(this.treeView.SelectedNode.Nodes, text);
                }
            }
            else {
                this.FillTree();
                // SelectedObject already equals current, so the AfterSelect raised here leaves the
                // setter with nothing to change and the editor stays.
                this.SelectNode(current);
                if (this.treeView.SelectedNode == null) {
                    // If the object is no longer in the tree, the manager root is selected
                    // instead, which changes SelectedObject and replaces the editor.
                    this.SelectNode(this.commandManager != null ? (object)this.commandManager : this.panelManager);
                }
            }
        }

        private void LayoutComboBox_SelectedValueChanged(object sender, System.EventArgs e) {
            // SelectedItem is null after LoadLayouts clears the selection, so nothing is switched
            // then.
            if (layoutComboBox.SelectedItem == null) {
                return;
            }
            if (this.commandManager != null) {
                // Only a real change of layout proceeds; reselecting the current one does nothing.
                if (this.commandManager.CurrentLayout != (UICommandBarsLayout)layoutComboBox.SelectedValue) {
                    if (editor != null) {
                        // A refused commit aborts the switch and leaves CurrentLayout unchanged.
                        if (!Editor.CommitChanges()) {
                            return;
                        }
                    }
                    // The editor is removed before the switch; ReloadTree later selects the
                    // manager, and that creates a new editor.
                    this.Editor = null;
                    if (this.commandManager.CurrentLayout != null) {
                        // Update runs on the outgoing layout, because CurrentLayout is replaced
                        // only on the next line.
                        commandManager.CurrentLayout.Update();
                    }
                    this.commandManager.CurrentLayout = (UICommandBarsLayout)layoutComboBox.SelectedValue;
                    // Reloads after the switch so the tree and editor show the new current layout,
                    // then tells the host designer and the DataChanged subscribers.
                    this.ReloadTree();
                    IComponentChangeService changeService =
                        (IComponentChangeService)this.commandManager.Site.GetService(typeof(IComponentChangeService));
                    if (changeService != null) {
                        changeService.OnComponentChanged(this.commandManager, null, null, null);
                    }
                    this.OnDataChanged(System.EventArgs.Empty);
                }
            }
            else {
                // Same sequence for the panel manager: commit, drop the editor, update the
                // outgoing layout, switch, reload and notify.
                if (this.panelManager.CurrentLayout != (UIPanelLayout)layoutComboBox.SelectedValue) {
                    if (editor != null)
                        if (!Editor.CommitChanges()) {
                            return;
                        }
                    this.Editor = null;
                    if (this.panelManager.CurrentLayout != null)
                        this.panelManager.CurrentLayout.Update();
                    this.panelManager.CurrentLayout = (UIPanelLayout)layoutComboBox.SelectedValue;
                    this.ReloadTree();
                    this.NotifyPanelManagerChanged();
                    this.OnDataChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Swaps image 8 back to 7 on collapse; only nodes showing image 7 or 8 are touched, which
        /// are the styles nodes built with image 7.
        /// </summary>
        private void TreeView_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e) {
            if (e.Node.ImageIndex == 8) {
                e.Node.ImageIndex = 7;
                e.Node.SelectedImageIndex = 7;
            }            
        }

        private void TreeView_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e) {
            // Counterpart of TreeView_AfterCollapse: image 7 becomes 8 when such a node expands,
            // for both the normal and the selected image.
            if (e.Node.ImageIndex == 7) {
                e.Node.ImageIndex = 8;
                e.Node.SelectedImageIndex = 8;
            }
        }
        /// <summary>
        /// Handlers are kept in the inherited Events list under the static key instead of in a
        /// delegate field.
        /// </summary>
        event EventHandler IManagerEditorPage.SelectTab {
            add {
                Events.AddHandler(selectTabEvent, value);
            }
            remove {
                Events.RemoveHandler(selectTabEvent, value);
            }
        }
    }
}
