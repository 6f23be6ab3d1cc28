/*
 * Hosts a designer page that shows either a command manager's or a panel manager's object graph as
 * a tree, with a combo box for the active layout and, in panel2, an editor control for the
 * selected node. Assigning a manager through IEditor calls Initialize, which fills the layout
 * combo and rebuilds the tree. Selecting a node goes through OnEditObject, which picks an editor
 * type, and OnEditor, which swaps it in and wires its events. Editor events are either forwarded
 * as this page's DataChanged and DisableCancel or make the tree rebuild. Whenever commandManager
 * is non-null it takes precedence over panelManager throughout.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.Common;
using System.Reflection;

namespace Janus.Windows.UI.Design
{
    [ToolboxItem(false)]
	internal partial class LayoutEditorPage : UserControl,IEditor
	{
        #region Events

        /// <summary>
        /// Key object under which handlers of the explicit IEditor.EditData event are stored in
        /// Component.Events; adds and removes must use this same instance.
        /// </summary>
        private static readonly object EditData = new object();
        /// <summary>
        /// Backing delegate for DataChanged, raised through OnDataChanged.
        /// </summary>
        private EventHandler dataChanged;

        #endregion

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBoxLayouts;
        /// <summary>
        /// Backing delegate for DisableCancel; it only relays the current editor's DisableCancel.
        /// </summary>
        private EventHandler disableCancel;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.TreeView treeView1;
        #region IEditor Members

        /// <summary>
        /// Kept in the component's EventHandlerList rather than a field, keyed by the static
        /// EditData object.
        /// </summary>
        event EventHandler IEditor.EditData
        {
            add
            {
                this.Events.AddHandler(EditData, value);
            }
            remove 
            {
                this.Events.RemoveHandler(EditData, value);
            } 
        }

        public event EventHandler DataChanged
        {
            add
            {
                this.dataChanged += value;
            }
            remove
            {
                this.dataChanged -= value;
            }
        }

        /// <summary>
        /// Raised when the hosted editor reports a data change, when the editor reports a tree
        /// change, and after the active layout is switched.
        /// </summary>
        protected virtual void OnDataChanged(EventArgs e)
        {
            if (this.dataChanged != null)
            {
                this.dataChanged(this, e);
            }
        }

        public event EventHandler DisableCancel
        {
            add
            {
                this.disableCancel += value;
            }
            remove
            {
                this.disableCancel -= value;
            }
        }

        protected virtual void OnDisableCancel(EventArgs e)
        {
            if (this.disableCancel != null)
            {
                this.disableCancel(this, e);
            }
        }

        /// <summary>
        /// Assigning a different manager rebuilds the combo and tree through Initialize; assigning
        /// the same instance does nothing.
        /// </summary>
        UIPanelManager IEditor.PanelManager
        {
            get
            {
                return this.panelManager;
            }

            set
            {
                if (this.panelManager != value)
                {
                    this.panelManager = value;
                    this.Initialize();
                }
            }
        }

        /// <summary>
        /// Same as PanelManager; once set, commandManager wins over panelManager in every branch of
        /// this class.
        /// </summary>
        UICommandManager IEditor.CommandManager
        {
            get
            {
                return this.commandManager;
            }

            set
            {
                if (this.commandManager != value)
                {
                    this.commandManager = value;
                    this.Initialize();
                }
            }
        }

        /// <summary>
        /// Lets the current editor veto leaving the page; with no editor there is nothing to lose,
        /// so it returns true.
        /// </summary>
        bool IEditor.CanContinue()
        {
            if (this.selEditor != null)
            {
                return this.selEditor.CanContinue();
            }

            return true;
        }

        #endregion
        /// <summary>
        /// Object currently shown in the editor; compared by reference in OnEditObject, so
        /// re-selecting it does not recreate the editor.
        /// </summary>
        private object selObject;
        private IEditorControl selEditor;
        private UIPanelManager panelManager = null;
        private UICommandManager commandManager = null;
        /// <summary>
        /// True while setSelection(TreeNodeCollection, string) moves the selection, so
        /// treeView1_AfterSelect ignores that change and keeps the current editor.
        /// </summary>
        private bool updatingTreeView;

		public LayoutEditorPage()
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
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
	
		/// <summary>
		/// Rebuilds the combo and tree for whichever manager is set; the handler is detached while
		/// DataSource is rebound, so the selection changes that binding causes cannot switch the
		/// layout.
		/// </summary>
		private void Initialize()
		{
            this.label2.Visible = true;
			this.comboBoxLayouts.Visible = true;
            comboBoxLayouts.SelectedValueChanged -= new EventHandler(OnComboLayoutsSelectedIndexChanged);
		    ArrayList layoutsList = new ArrayList();
            // Entry with a null object lets the user pick no layout; choosing it sets
            // CurrentLayout to null in the combo handler.
            layoutsList.Add(new LayoutData(null,"(none)"));
            if (this.commandManager != null)
            {
                fillLayouts(layoutsList,this.commandManager.Layouts, 0);
            }
            else
            {
                fillLayouts(layoutsList,this.panelManager.Layouts, 0);
            }
            // These names bind to the Object and Text members of LayoutData.
            comboBoxLayouts.ValueMember = "Object";
            comboBoxLayouts.DisplayMember = "Text";
            comboBoxLayouts.DataSource = layoutsList;
            // Reattached before the current layout is selected; that selection equals
            // CurrentLayout, so the handler finds no change and does nothing.
            comboBoxLayouts.SelectedValueChanged += new EventHandler(OnComboLayoutsSelectedIndexChanged);

            if (this.commandManager != null)
            {
                if (this.commandManager.CurrentLayout != null)
                {
                    comboBoxLayouts.SelectedValue = this.commandManager.CurrentLayout;
                }
                else
                {
                    // With no current layout even "(none)" is left unselected; SelectedValue is
                    // then null, which again matches CurrentLayout.
                    comboBoxLayouts.SelectedIndex = -1;
                }
            }
            else
            {
                if (this.panelManager.CurrentLayout != null)
                {
                    comboBoxLayouts.SelectedValue = this.panelManager.CurrentLayout;
                }
                else
                {
                    comboBoxLayouts.SelectedIndex = -1;
                }
            }

            if (this.commandManager != null)
            {
                label1.Text = "CommandManager Designer";
            }
            else
            {
                label1.Text = "PanelManager Designer";
            }
			fillTreeView();
		}

		/// <summary>
		/// Drops the current object first, rebuilds the tree, then selects the root manager node,
		/// whose AfterSelect opens the manager's property editor.
		/// </summary>
		private void fillTreeView()
		{
			// The current editor can veto this through CanContinue, in which case the old object
			// stays selected.
			this.OnEditObject(null);
			buildTree();
			if (this.commandManager != null)
			{
				setSelection(this.commandManager);		
			}
			else
			{
                setSelection(this.panelManager);		
			}
		}

		private void setSelection(object o)
		{
			setSelection(this.treeView1.Nodes, o);
		}
		
		/// <summary>
		/// Depth-first search by node text; the first match wins, and updatingTreeView is set so
		/// the selection does not open a new editor.
		/// </summary>
		private bool setSelection(TreeNodeCollection coll, string s)
		{
			foreach(TreeNode node in coll)
			{
				if (node.Text == s)
				{
					this.updatingTreeView = true;
					this.treeView1.SelectedNode = node;
					if (node != null)
					{
						node.EnsureVisible();
						node.Expand();
					}
					this.updatingTreeView = false;
					return true;
				}
				else if (setSelection(node.Nodes, s))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Depth-first search by Tag reference; unlike the text overload this lets AfterSelect run,
		/// so the found object gets an editor.
		/// </summary>
		private bool setSelection(TreeNodeCollection coll, object o)
		{
			foreach(TreeNode node in coll)
			{
				if (node.Tag == o)
				{
					this.treeView1.SelectedNode = node;
					if (node != null)
					{
						node.EnsureVisible();
						node.Expand();
					}
					return true;
				}
				else if (setSelection(node.Nodes, o))
				{
					return true;
				}
			}
			return false;
		}
		
		
		/// <summary>
		/// Replaces the whole tree with a freshly built one, so nodes and their Tags from before
		/// are no longer in it.
		/// </summary>
		private void buildTree()
		{
			this.treeView1.Nodes.Clear();
			if (this.commandManager != null)
			{
				this.treeView1.Nodes.Add(createCommandManagerNode(commandManager));				
			}
			else
			{
				this.treeView1.Nodes.Add(createPanelManagerNode(panelManager));				
			}		
			
			// Force repaint
			int w = this.treeView1.Width;
			this.treeView1.Width = 0;
			this.treeView1.Width = w;
			
		}

        private TreeNode createNode(object obj)
		{
			return createNode(obj,"");
		}

		/// <summary>
		/// Runtime type tests choose a typed overload; the cast picks it at compile time, and the
		/// text argument reaches only the style and popup overloads.
		/// </summary>
		private TreeNode createNode(object obj, string text)
		{
			TreeNode node = null;
			if (obj is UICommandManager)
				node = createCommandManagerNode((UICommandManager)obj);
			else if (obj is UICommandBarCollection)
				node = createNode((UICommandBarCollection)obj);
			else if (obj is UICommandBar)
				node = createNode((UICommandBar)obj);
			else if (obj is UICommand)
				node = createNode((UICommand)obj);
			else if (obj is UICommandCollection)
				node = createNode((UICommandCollection)obj);
			else if (obj is UIContextMenuCollection)
				node = createNode((UIContextMenuCollection)obj);
			else if (obj is UIContextMenu)
				node = createNode((UIContextMenu)obj);
			else if (obj is UIStateStyles)
				node = createNode((UIStateStyles)obj, text);
			else if (obj is UIFormatStyle)
				node = createNode((UIFormatStyle)obj, text);
			else if (obj is UIPopupSettings)
				node = createNode((UIPopupSettings)obj, text);
			else if (obj is UICommandCategoryCollection)
				node = createNode((UICommandCategoryCollection)obj);
			else if (obj is UICommandCategory)
				node = createNode((UICommandCategory)obj);
			
			// Every node built through this dispatcher is tagged with its object, which is what
			// setSelection, findNode and OnEditObject match on.
			node.Tag = obj;
			return node;
		}
		
		/// <summary>
		/// A state-styles node with one child per format style (disabled, normal, hot, pressed,
		/// selected), each labelled with its property name.
		/// </summary>
		private TreeNode createNode(UIStateStyles obj, string text)
		{
			TreeNode node = new TreeNode(text, 14, 14);
			node.Nodes.Add(createNode((object)obj.DisabledFormatStyle, "DisabledFormatStyle"));
			node.Nodes.Add(createNode((object)obj.FormatStyle, "FormatStyle"));
			node.Nodes.Add(createNode((object)obj.HotFormatStyle, "HotFormatStyle"));
			node.Nodes.Add(createNode((object)obj.PressedFormatStyle, "PressedFormatStyle"));
			node.Nodes.Add(createNode((object)obj.SelectedFormatStyle, "SelectedFormatStyle"));
			return node;
		}

		/// <summary>
		/// Command bar built-in texts get a leaf node tagged with the list; OnEditObject opens the
		/// built-in text editor for it.
		/// </summary>
		private TreeNode createNode(Janus.Windows.UI.CommandBars.BuiltInTextList obj)
		{
			TreeNode node = new TreeNode("BuiltInTexts", 11, 11);
			node.Tag = obj;
			return node;
		}
		private TreeNode createNode(Janus.Windows.UI.Dock.BuiltInTextList obj)
		{
			TreeNode node = new TreeNode("BuiltInTexts", 11, 11);
			node.Tag = obj;
			return node;
		}
		
		/// <summary>
		/// Category list node with one child per category.
		/// </summary>
		private TreeNode createNode(UICommandCategoryCollection obj)
		{
			TreeNode node = new TreeNode("Categories", 12, 12);
			node.Tag = obj;
			foreach(UICommandCategory o in obj)
			{
				node.Nodes.Add(createNode((object)o));
			}
			return node;
		}
		
		private TreeNode createNode(UICommandCollection obj)
		{
			// Before building each child, every command's Owner is set to the collection's Owner,
			// so building the tree also changes the model.
			TreeNode node = new TreeNode(DesignerHelper.GetTreeCaption(commandManager, obj), 3, 3);
			foreach(UICommand o in obj)
			{
				o.Owner = obj.Owner;
				node.Nodes.Add(createNode((object)o));
			}
			return node;
		}
		/// <summary>
		/// Named after the group's Site name, so the group must be sited; its panels appear as a
		/// single child node.
		/// </summary>
		private TreeNode createNode(UIPanelGroup obj)
		{
            TreeNode node = new TreeNode(obj.Site.Name, 18, 18);
			node.Nodes.Add(createNode(obj.Panels));
			node.Tag = obj;
			return node;
		}
		/// <summary>
		/// One child per command bar, each expanding into its Commands collection.
		/// </summary>
		private TreeNode createNode(UICommandBarCollection obj)
		{
			TreeNode node = new TreeNode(DesignerHelper.GetTreeCaption(commandManager, obj), 1, 1);
			foreach(UICommandBar o in obj)
			{
				node.Nodes.Add(createNode((object)o));
			}
			return node;
		}
		private TreeNode createNode(UIContextMenuCollection obj)
		{
			TreeNode node = new TreeNode(DesignerHelper.GetTreeCaption(commandManager, obj), 5, 5);
			foreach(UIContextMenu o in obj)
			{
				node.Nodes.Add(createNode((object)o));
			}
			return node;
		}
		
		private TreeNode createNode(UICommandCategory obj)
		{
			TreeNode node = new TreeNode(DesignerHelper.GetTreeCaption(commandManager, obj), 13, 13);
			return node;
		}
		/// <summary>
		/// A bar's only child is its Commands collection, built through the dispatcher.
		/// </summary>
		private TreeNode createNode(UICommandBar obj)
		{
			TreeNode node = new TreeNode(DesignerHelper.GetTreeCaption(commandManager, obj), 2, 2);
			node.Nodes.Add(createNode((object)obj.Commands));
			return node;
		}
		private TreeNode createNode(UIPanelBase obj)
		{
            // Panel leaf named after its Site name and tagged directly.
            TreeNode node = new TreeNode(obj.Site.Name, 21, 21);
			node.Tag = obj;
			return node;
		}
		private TreeNode createNode(UIContextMenu obj)
		{
			TreeNode node = new TreeNode(DesignerHelper.GetTreeCaption(commandManager, obj), 6, 6);
			node.Nodes.Add(createNode((object)obj.Commands));
			return node;
		}
		/// <summary>
		/// A command's Commands child makes the tree recurse through nested commands to any depth.
		/// </summary>
		private TreeNode createNode(UICommand obj)
		{
			TreeNode node = new TreeNode(DesignerHelper.GetTreeCaption(commandManager, obj), 4, 4);
			node.Nodes.Add(createNode((object)obj.Commands));
			return node;
		}
		private TreeNode createNode(UIFormatStyle obj,string text)
		{
			TreeNode node = new TreeNode(text, 9, 9);
			return node;
		}
		private TreeNode createNode(UIPopupSettings obj,string text)
		{
			TreeNode node = new TreeNode(text, 10, 10);
			node.Nodes.Add(createNode((object)obj.ImageAreaFormatStyle, "ImageAreaFormatStyle"));
			node.Nodes.Add(createNode((object)obj.InfrequentItemsFormatStyle, "InfrequentItemsFormatStyle"));
			node.Nodes.Add(createNode((object)obj.SidebarFormatStyle, "SideBarFormatStyle"));
			node.Nodes.Add(createNode((object)obj.StateStyles, "StateStyles"));
			return node;
		}

		/// <summary>
		/// Root node for a command manager with six children in fixed order: bars, commands,
		/// context menus, built-in texts, categories and predefined styles.
		/// </summary>
		private TreeNode createCommandManagerNode(UICommandManager commandManager)
		{
			try
			{
				TreeNode node = new TreeNode(DesignerHelper.GetTreeCaption(commandManager, this.commandManager), 0, 0);
				node.Nodes.Add(createNode((object)commandManager.CommandBars));
				node.Nodes.Add(createNode((object)commandManager.Commands));
				node.Nodes.Add(createNode((object)commandManager.ContextMenus));
				node.Nodes.Add(createNode(commandManager.BuiltInTexts));
				node.Nodes.Add(createNode((object)commandManager.Categories));
				node.Nodes.Add(createStylesNode(commandManager));
				node.Tag = commandManager;
				node.Expand();
				node.Expand();
				return node;
			}
			catch(Exception ex)
			{
				// Any failure while building is shown to the user and yields a null root instead
				// of throwing.
				MessageBox.Show(ex.ToString());
				return null;
			}
		}

		/// <summary>
		/// Root node for a panel manager: panels, a DefaultPanelSettings node, built-in texts and
		/// predefined styles.
		/// </summary>
		private TreeNode createPanelManagerNode(UIPanelManager panelManager)
		{
			try
			{
				TreeNode node = new TreeNode("Panel Manager", 15, 15);
				node.Nodes.Add(createNode(this.panelManager.Panels));

                // Tagged directly and given no children, so selecting it opens a property editor
                // on the default settings object.
                TreeNode defNode = new TreeNode("DefaultPanelSettings", 15, 15);
				defNode.Tag = this.panelManager.DefaultPanelSettings;
				node.Nodes.Add(defNode);
				node.Nodes.Add(createNode(panelManager.BuiltInTexts));
				node.Nodes.Add(createStylesNode(panelManager));
				node.Tag = panelManager;
				node.Expand();
				node.Expand();
				return node;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return null;
			}
		}
		
		/// <summary>
		/// Groups the manager-wide styles, each built through the dispatcher with its label.
		/// </summary>
		private TreeNode createStylesNode(UICommandManager commandManager)
		{
            TreeNode node = new TreeNode("Predefined Styles", 7, 7);
			node.Nodes.Add(createNode((object)commandManager.CommandBarsFormatStyle, "CommandBars FormatStyle"));
			node.Nodes.Add(createNode((object)commandManager.CommandsStateStyles, "Commands StateStyles"));
			node.Nodes.Add(createNode((object)commandManager.PopupSettings, "Popup Settings"));
			return node;
		}
		
		/// <summary>
		/// Caption, container, info-text and tab styles mostly come from DefaultPanelSettings; the
		/// tab strip style and tabbed MDI states come from the manager.
		/// </summary>
		private TreeNode createStylesNode(UIPanelManager panelManager)
		{
            TreeNode node = new TreeNode("Predefined Styles", 7, 7);
			node.Nodes.Add(createNode((object)panelManager.DefaultPanelSettings.ActiveCaptionFormatStyle, "ActiveCaptionFormatStyle"));
			node.Nodes.Add(createNode((object)panelManager.DefaultPanelSettings.CaptionFormatStyle, "CaptionFormatStyle"));
			node.Nodes.Add(createNode((object)panelManager.DefaultPanelSettings.DarkCaptionFormatStyle, "DarkCaptionFormatStyle"));
			node.Nodes.Add(createNode((object)panelManager.DefaultPanelSettings.LightCaptionFormatStyle, "LightCaptionFormatStyle"));
			node.Nodes.Add(createNode((object)panelManager.DefaultPanelSettings.InnerContainerFormatStyle, "InnerContainerFormatStyle"));
			node.Nodes.Add(createNode((object)panelManager.DefaultPanelSettings.InfoTextFormatStyle, "InfoTextFormatStyle"));
			node.Nodes.Add(createNode((object)panelManager.TabStripFormatStyle, "TabStripFormatStyle"));
			node.Nodes.Add(createNode((object)panelManager.DefaultPanelSettings.TabStateStyles, "Tabs StateStyles"));
			node.Nodes.Add(createNode((object)panelManager.TabbedMdiSettings.TabStateStyles, "TabbedMdi StateStyles"));
			return node;
		}

		/// <summary>
		/// Opens an editor for the newly selected node's Tag, or clears it when nothing is
		/// selected; exceptions go to a message box.
		/// </summary>
		private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			try
			{
				if (!this.updatingTreeView)
				{
					if (treeView1.SelectedNode != null)
					{
						OnEditObject(treeView1.SelectedNode.Tag);
					}
					else
					{
						OnEditObject(null);
					}			
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		private object EditObject
		{
			get
			{
				return this.selObject;
			}
		}
		
		/// <summary>
		/// Picks the editor: non-collections get the built-in text editor or a property editor, the
		/// manager's own command list gets the full collection editor, nested command lists get an
		/// item editor, and other collections get a collection editor for the active manager.
		/// </summary>
		private void OnEditObject(object selObject)
		{
			if (this.selObject != selObject)
			{
				// If the current editor refuses, selObject is left unchanged and no new editor is
				// made.
				if (this.selEditor != null && !this.selEditor.CanContinue())
				{
					return;
				}
				this.selObject = selObject;
				if (this.selObject == null)
				{
					OnEditor(null);
				}
				else if (!typeof(ICollection).IsAssignableFrom(this.selObject.GetType()))
				{
					if (this.selObject is Janus.Windows.UI.CommandBars.BuiltInTextList || this.selObject is Janus.Windows.UI.Dock.BuiltInTextList)
					{
						if (this.commandManager != null)
						{
							OnEditor(new BuiltInTextListEditorControl(commandManager.BuiltInTexts));
						}
						else
						{
							OnEditor(new BuiltInTextListEditorControl(panelManager.BuiltInTexts));
						}
					}
					else
					{
						OnEditor(new PropertyEditorControl());
					}
				}
				else if (this.selObject is UICommandCollection)
				{
					// The manager's own Commands node has the manager as its parent Tag; lists
					// under bars, menus or commands fall to the item editor.
					if (treeView1.SelectedNode.Parent.Tag is UICommandManager)
					{
						OnEditor(new CommandCollectionEditorControl(commandManager));
					}
					else
					{
                        // The item editor is enabled only when the owning command, bar or menu
                        // reports it can be edited.
                        CommandItemCollectionEditorControl ctrl = new CommandItemCollectionEditorControl(commandManager);
						if (treeView1.SelectedNode.Parent.Tag is UICommand)
						{
							ctrl.Enabled = ((UICommand)treeView1.SelectedNode.Parent.Tag).CanEditCommands;
						}
						else if (treeView1.SelectedNode.Parent.Tag is UICommandBar)
						{
							ctrl.Enabled = ((UICommandBar)treeView1.SelectedNode.Parent.Tag).CanBeEdited;
						}
						else if (treeView1.SelectedNode.Parent.Tag is UIContextMenu)
						{
							ctrl.Enabled = ((UIContextMenu)treeView1.SelectedNode.Parent.Tag).CanBeEdited;
						}
						OnEditor(ctrl);
					}
				}
				else if (commandManager != null)
				{
					OnEditor(new CommandCollectionEditorControl(commandManager));
				}
				else
				{
					OnEditor(new CommandCollectionEditorControl(panelManager));
				}

                // Reapplies EditObject and re-adds the editor to panel2; this runs even when
                // OnEditor made no swap.
                this.AddEditorToContainer();
			}
		}

		/// <summary>
		/// Depth-first search by Tag reference; returns the first matching node or null.
		/// </summary>
		private TreeNode findNode(TreeNodeCollection nodes, object o)
		{
			TreeNode tn;
			foreach(TreeNode n in nodes)
			{
				if (n.Tag == o) 
				{
					return n;
				}
				tn = findNode(n.Nodes, o);
				if (tn != null)
				{
					return tn;
				}
			}
			return null;
		}

		private IEditorControl Editor
		{
			get
			{
				return this.selEditor;
			}
		}

		/// <summary>
		/// Swaps the hosted editor: the old one may veto, then it is unsubscribed and disposed
		/// before the new one is docked, given its image and object, and subscribed.
		/// </summary>
		private void OnEditor(IEditorControl selEditor)
		{
			if (this.selEditor != selEditor)
			{
				if (this.selEditor != null)
				{
					if (!this.selEditor.CanContinue())
					{
						return;
					}
					
					// Handlers are removed with fresh delegates; this works because delegate
					// equality compares target and method.
					this.selEditor.DisableCancel -= new EventHandler(editor_DisableCancel);
					this.selEditor.EditData -= new EventHandler(editor_EditData);
					this.selEditor.TreeChanged -= new EventHandler(editor_TreeChanged);
					this.selEditor.DataChanged -= new EventHandler(editor_DataChanged);
					
					((Control)(object)this.selEditor).Dispose();
				}
				this.selEditor = selEditor;
				if (this.selEditor != null)
				{
					((Control)(object)this.selEditor).Dock = DockStyle.Fill;
					
					try
					{
						// Uses the image after the selected node's image in imageList1; a missing
						// node or out-of-range index throws, and that is swallowed, leaving Image
						// unset.
						this.selEditor.Image = this.imageList1.Images[this.treeView1.SelectedNode.ImageIndex + 1];
					}
					catch
					{
					}
					this.selEditor.EditObject = this.EditObject;
					this.selEditor.DisableCancel += new EventHandler(editor_DisableCancel);
					this.selEditor.EditData += new EventHandler(editor_EditData);
					this.selEditor.TreeChanged += new EventHandler(editor_TreeChanged);
					this.selEditor.DataChanged += new EventHandler(editor_DataChanged);
				}
				this.AddEditorToContainer();
                
			}
		}

	    /// <summary>
	    /// Fills panel2 with the current editor and hands it the current object; called after a
	    /// swap, after a selection, and when the editor raises EditData.
	    /// </summary>
	    private void AddEditorToContainer()
	    {
            if (this.selEditor != null)
            {
                ((Control) (object) this.selEditor).Dock = DockStyle.Fill;
                this.selEditor.EditObject = this.EditObject;
                this.panel2.Controls.Add((Control) (object) this.selEditor);                
            }
	    }
		/// <summary>
		/// Relays the editor's change notice as this page's DataChanged.
		/// </summary>
		private void editor_DataChanged(object sender, EventArgs e)
		{
			OnDataChanged(e);
		}
		
		private void editor_DisableCancel(object sender, EventArgs e)
		{
            OnDisableCancel(e);
		}
		
		private void editor_EditData(object sender, EventArgs e)
		{
            AddEditorToContainer();
		}

		/// <summary>
		/// After an editor changes the model structure, rebuilds the tree and restores the
		/// selection, falling back to the root manager when the old object is gone.
		/// </summary>
		private void editor_TreeChanged(object sender, EventArgs e)
		{
			OnDataChanged(EventArgs.Empty);
			object obj = this.selObject;
			// Panel arrays and null selections have no stable Tag to find again, so the selection
			// is restored by node text instead.
			if (obj is UIPanelBase[] || obj == null)
			{
				// Requires a selected node; for a "Panels" node the parent's Tag is kept so the
				// search can be narrowed to that parent's children.
				string text = this.treeView1.SelectedNode.Text;
				object parent = null;
				if (text == "Panels")
				{
					parent = this.treeView1.SelectedNode.Parent.Tag;
				}
				buildTree();
				if (parent == null)
				{
					setSelection(this.treeView1.Nodes, text);
					return;
				}
				// Selecting the parent by reference moves SelectedNode, so the following text
				// search looks only among that parent's children.
				setSelection(parent);
				setSelection(this.treeView1.SelectedNode.Nodes, text);
				return;
			}
			buildTree();
			setSelection(obj);
			// The old object may have been removed by the editor, in which case no node matches
			// and the root manager node is chosen.
			if (this.treeView1.SelectedNode == null)
			{
				if (this.commandManager != null)
				{
					setSelection(this.commandManager);
				}
				else
				{
					setSelection(this.panelManager);
				}
			}
		}


        /// <summary>
        /// Keeps the combo 160 pixels narrower than panel1's client area; with a width of 328 it
        /// becomes 168. It is only assigned when it differs.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (this.comboBoxLayouts.Width != this.panel1.ClientRectangle.Width - 160)
            {
                this.comboBoxLayouts.Width = this.panel1.ClientRectangle.Width - 160;        
            }
            base.OnLayout(levent);
        }

        /// <summary>
        /// Switches the manager's active layout when the combo value differs: the editor may veto,
        /// then it is dropped, the old layout is updated, the new one assigned, and the tree
        /// rebuilt.
        /// </summary>
        private void OnComboLayoutsSelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.commandManager != null)
			{
				if (this.commandManager.CurrentLayout != (UICommandBarsLayout)comboBoxLayouts.SelectedValue)
				{
					if (this.Editor != null)
					{
						if (!Editor.CanContinue())
						{
							return;
						}
					}
					
					OnEditor(null);
					if (this.commandManager.CurrentLayout != null)
					{
						// The outgoing layout gets Update before CurrentLayout is replaced, while
						// it is still current.
						this.commandManager.CurrentLayout.Update();
					}
					// The "(none)" entry carries null, so picking it clears the active layout.
					this.commandManager.CurrentLayout = (UICommandBarsLayout)comboBoxLayouts.SelectedValue;
                    fillTreeView();
                    OnDataChanged(EventArgs.Empty);
                }
			}
			else
			{
				if (this.panelManager.CurrentLayout != (UIPanelLayout)comboBoxLayouts.SelectedValue)
				{
					if (this.Editor != null)
					{
						if (!Editor.CanContinue())
						{
							return;
						}
					}
				
					OnEditor(null);
					if (this.panelManager.CurrentLayout != null)
					{
						this.panelManager.CurrentLayout.Update();
					}
					this.panelManager.CurrentLayout = (UIPanelLayout)comboBoxLayouts.SelectedValue;
					fillTreeView();
					OnDataChanged(EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// Adds layouts in depth-first pre-order, indenting three spaces per nesting level; the
        /// second child of a root layout with key "Alt" becomes "   [1] - 'Alt'".
        /// </summary>
        private void fillLayouts(ArrayList list, UIPanelLayoutCollection layouts, int level)
		{
			foreach(UIPanelLayout output in layouts)
			{
				// The index is the layout's position within its own collection, not within the
				// flat combo list.
				list.Add(new LayoutData(output, new string(' ', level*3) + GetIndices(layouts.IndexOf(output), output.Key)));
				fillLayouts(list, output.ChildLayouts,level + 1);
			}
		}

		/// <summary>
		/// Same walk for command bar layouts.
		/// </summary>
		private void fillLayouts(ArrayList list, UICommandBarsLayoutCollection layouts, int level)
		{
			foreach(UICommandBarsLayout output in layouts)
			{
				list.Add(new LayoutData(output,new string(' ', level*3) + GetIndices(layouts.IndexOf(output), output.Key)));
				fillLayouts(list, output.ChildLayouts,level + 1);
			}
		}
		
		/// <summary>
		/// Formats a combo caption; index 2 with key "Main" gives "[2] - 'Main'".
		/// </summary>
		private string GetIndices(int index, string key)
		{
			return "[" + index + "] - '" + key + "'";
		}

		/// <summary>
		/// Nodes showing image 8 switch back to image 7 when collapsed; other nodes keep their
		/// images.
		/// </summary>
		private void treeView1_AfterCollapse(object sender, TreeViewEventArgs e)
		{
			if (e.Node.ImageIndex == 8)
			{
				e.Node.ImageIndex = 7;
				e.Node.SelectedImageIndex = 7;
			}
		}

		/// <summary>
		/// Counterpart of AfterCollapse: nodes showing image 7, such as the Predefined Styles
		/// nodes, switch to image 8 when expanded.
		/// </summary>
		private void treeView1_AfterExpand(object sender, TreeViewEventArgs e)
		{
			if (e.Node.ImageIndex == 7)
			{
				e.Node.ImageIndex = 8;
				e.Node.SelectedImageIndex = 8;
			}
		}

		#region InitializeComponent

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LayoutEditorPage));
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxLayouts = new System.Windows.Forms.ComboBox();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.label2.Location = new System.Drawing.Point(8, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Active Layout:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxLayouts
			// 
			this.comboBoxLayouts.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.comboBoxLayouts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLayouts.Location = new System.Drawing.Point(72, 32);
			this.comboBoxLayouts.Name = "comboBoxLayouts";
			this.comboBoxLayouts.Size = new System.Drawing.Size(424, 21);
			this.comboBoxLayouts.TabIndex = 3;
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(488, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "CommandManager Designer";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel1
			// 
			this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.panel1.Location = new System.Drawing.Point(8, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(328, 48);
			this.panel1.TabIndex = 0;
			// 
			// panel2
			// 
			this.panel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.panel2.Location = new System.Drawing.Point(344, 8);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(152, 48);
			this.panel2.TabIndex = 4;
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(200, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(6, 434);
			this.splitter1.TabIndex = 6;
			this.splitter1.TabStop = false;
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Left;
			this.treeView1.HideSelection = false;
			this.treeView1.ImageIndex = 8;
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.ItemHeight = 18;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = 8;
			this.treeView1.ShowLines = false;
			this.treeView1.Size = new System.Drawing.Size(200, 434);
			this.treeView1.TabIndex = 7;
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			this.treeView1.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCollapse);
			this.treeView1.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterExpand);
			// 
			// LayoutEditorPage
			// 
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.comboBoxLayouts);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.treeView1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "LayoutEditorPage";
			this.Size = new System.Drawing.Size(504, 434);
			this.ResumeLayout(false);

		}
		#endregion
	}

    /// <summary>
    /// Small form whose Value reads and writes textBox1's text; both button handlers just close the
    /// form.
    /// </summary>
    internal class LayoutEditorPromptDialog : Form
    {
        public LayoutEditorPromptDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes straight through to textBox1.Text, with no trimming or checks.
        /// </summary>
        public string Value
        {
            get
            {
                return this.textBox1.Text;
            }
            set
            {
                this.textBox1.Text = value;
            }
        }

        /// <summary>
        /// Closes the form without setting any result.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Closes the form without setting any result, the same as button2.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Sets only the base size, client size, font and name of the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "LayoutNameDialog";
        }


        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
    }
}
