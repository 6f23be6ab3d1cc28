/*
 * Shows a tree of a command manager's or panel manager's parts beside an editor for the selected
 * part, plus a combo for choosing the manager's current layout. Setting either manager rebuilds
 * the combo and the tree. Wherever the code chooses between them, the command manager wins, so the
 * panel manager is used only when no command manager is set. Selecting a node stores its Tag in
 * PropertyObject, which picks an editor and installs it through ObjectGridControl once the
 * previous editor commits. Editor events come back as DataChanged, DisableCancel, a tree rebuild
 * or a reassignment of the edited object.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using Janus.Windows.Common;

namespace Janus.Windows.UI.Design
{
	[ToolboxItem(false)]
	internal class JNSAG : UserControl, JNSAF
	{
        /// <summary>
        /// Owns the image list, so Dispose releases it along with the control.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbLayoutKey;
        private System.Windows.Forms.ImageList ilTree;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelObject;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.TreeView tvMain;
		private Janus.Windows.UI.Dock.UIPanelManager panelManager = null;
		private Janus.Windows.UI.CommandBars.UICommandManager commandManager = null;
		/// <summary>
		/// True while a node is selected by its text, so tvMain_AfterSelect leaves PropertyObject
		/// and the editor unchanged.
		/// </summary>
		private bool changing = false;
		/// <summary>
		/// Tag of the selected tree node that the current editor shows; null when nothing is
		/// selected.
		/// </summary>
		private object propertyObject = null;
		/// <summary>
		/// Editor control hosted in panelObject; replace it only through ObjectGridControl so the
		/// old one is committed, unhooked and disposed.
		/// </summary>
		private JNSU objectGrid = null;

		internal JNSAG()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region JNSAF Members
		/// <summary>
		/// Raised when the hosted editor reports a change, after a layout switch, and before each
		/// tree rebuild the editor requests.
		/// </summary>
		public event EventHandler DataChanged;
		protected virtual void OnDataChanged(EventArgs e)
		{
			if (this.DataChanged != null)
			{
				this.DataChanged(this, e);
			}
		}

		/// <summary>
		/// Forwarded unchanged from the hosted editor's DisableCancel event.
		/// </summary>
		public event EventHandler DisableCancel;
		protected virtual void OnDisableCancel(EventArgs e)
		{
			if (this.DisableCancel != null)
			{
				this.DisableCancel(this, e);
			}
		}

		/// <summary>
		/// Assigning a different manager rebuilds the layout combo and the whole tree; assigning
		/// the same one does nothing.
		/// </summary>
		Janus.Windows.UI.Dock.UIPanelManager JNSAF.PanelManager
		{
			get
			{
				return panelManager;
			}
			set
			{
				if (panelManager != value)
				{
					panelManager = value;
					InitData();
				}
			}
		}
		/// <summary>
		/// Same rebuild as PanelManager; once set, this manager takes precedence over the panel
		/// manager throughout this control.
		/// </summary>
		Janus.Windows.UI.CommandBars.UICommandManager JNSAF.CommandManager
		{
			get
			{
				return commandManager;
			}
			set
			{
				if (commandManager != value)
				{
					commandManager = value;
					InitData();
				}
			}
		}

		/// <summary>
		/// Drops the editor through ObjectGridControl, which commits and disposes it; if the commit
		/// is refused the editor stays.
		/// </summary>
		void JNSAF.Unload()
		{
			this.ObjectGridControl = null;
		}

		/// <summary>
		/// True when no editor is hosted, otherwise whatever the editor's own commit returns.
		/// </summary>
		bool JNSAF.CommitChanges()
		{
			return this.ObjectGridControl == null || this.ObjectGridControl.CommitChanges();
		}
		#endregion
	
		#region Initialization

		/// <summary>
		/// Fills the combo with a "(none)" entry and then every layout of the active manager, depth
		/// first, and selects the current layout or nothing. The change handler is detached while
		/// DataSource is replaced, so binding the list cannot switch layouts. After it is
		/// reattached, the selection set here equals CurrentLayout, so the handler's inequality
		/// check turns it into a no-op.
		/// </summary>
		private void InitLayoutKey()
		{
			this.cbLayoutKey.SelectedValueChanged -= new EventHandler(cbLayoutKey_SelectedValueChanged);
			ArrayList items = new ArrayList();
			// A null value stands for having no current layout.
			items.Add(new LayoutKeyItem(null, "(none)"));
			if (this.commandManager != null)
			{
				this.InitLayoutKey(items, this.commandManager.Layouts,0);
			}
			else
			{
				// Requires a panel manager when no command manager is set; a null one throws here.
				this.InitLayoutKey(items, this.panelManager.Layouts,0);
			}
            this.cbLayoutKey.ValueMember = "CustomItem";
            this.cbLayoutKey.DisplayMember = "Text";
			this.cbLayoutKey.DataSource = items;
			this.cbLayoutKey.SelectedValueChanged += new EventHandler(cbLayoutKey_SelectedValueChanged);
			if (this.commandManager != null)
			{
				if (this.commandManager.CurrentLayout != null)
				{
					this.cbLayoutKey.SelectedValue=this.commandManager.CurrentLayout;
				}
				else
				{
				 this.cbLayoutKey.SelectedIndex=-1;
				}
			}
			else
			{
				if (this.panelManager.CurrentLayout != null)
				{
					this.cbLayoutKey.SelectedValue=this.panelManager.CurrentLayout;
				}
				else
				{
					this.cbLayoutKey.SelectedIndex=-1;
				}
			}
		}
		/// <summary>
		/// Adds each layout followed, recursively, by its child layouts, indented three spaces per
		/// level. Example: the second child at level 1 with key "Edit" becomes "   1 - (Edit)",
		/// since the index counts within its own collection.
		/// </summary>
		private void InitLayoutKey(ArrayList items, UIPanelLayoutCollection layouts,int level)
		{
			foreach (UIPanelLayout panelLayout in layouts)
			{
				items.Add(new LayoutKeyItem(panelLayout, new string(' ',level*3) + GetLayoutKeyText(layouts.IndexOf(panelLayout),panelLayout.Key)));
				this.InitLayoutKey(items, panelLayout.ChildLayouts,level + 1);
			}
		}

		/// <summary>
		/// Same walk as the panel-layout overload, for command bar layouts.
		/// </summary>
		private void InitLayoutKey(ArrayList items, UICommandBarsLayoutCollection layouts,int level)
		{
			foreach (UICommandBarsLayout commandLayouts in layouts)
			{
				items.Add(new LayoutKeyItem(commandLayouts, new string(' ',level*3) + GetLayoutKeyText(layouts.IndexOf(commandLayouts), commandLayouts.Key)));
				this.InitLayoutKey(items, commandLayouts.ChildLayouts,level + 1);
			}
		}

		private string GetLayoutKeyText(int index, string text)
		{
			return index + " - (" + text + ")";
		}

		/// <summary>
		/// Runs on every manager change: shows the layout controls, refills the combo, titles the
		/// view by the active manager, then rebuilds the tree.
		/// </summary>
		private void InitData()
		{
			this.label1.Visible = true;
			this.cbLayoutKey.Visible = true;
			InitLayoutKey();
			if (this.commandManager != null)
			{
				this.lblTitle.Text = "Command Manager Tree";
			}
			else
			{
				this.lblTitle.Text = "Dock Manager Tree";
			}
			this.InitTree();
		}
		/// <summary>
		/// Clears the edited object first, which tries to commit and drop the editor. It then
		/// rebuilds the tree and selects the root node. That selection fires AfterSelect with
		/// changing false, so the root manager becomes the new PropertyObject.
		/// </summary>
		private void InitTree()
		{
			this.PropertyObject = null;
			this.InitTreeView();
			if (commandManager != null)
			{
				this.TreeViewNodeSelected( this.commandManager );
			}
			else
			{
				this.TreeViewNodeSelected( this.panelManager );
			}
		}
		/// <summary>
		/// Depth-first search by reference on Tag; it selects the first match, scrolls it into
		/// view, expands it and returns true to stop the search. Unlike the text overload it leaves
		/// changing false, so the selection also updates PropertyObject.
		/// </summary>
		private bool TreeViewNodeSelected( TreeNodeCollection nodes, object obj )
		{
			foreach ( TreeNode node in nodes )
			{
				if ( node.Tag == obj )
				{
					this.tvMain.SelectedNode = node;
					if ( node != null )
					{
						node.EnsureVisible();
						node.Expand();
					}
					return true;
				}
				if ( this.TreeViewNodeSelected( node.Nodes, obj ) )
				{
					return true;
				}
			}
			return false;
		}

		private void TreeViewNodeSelected( object obj )
		{
			this.TreeViewNodeSelected( this.tvMain.Nodes, obj );
		}
		/// <summary>
		/// Depth-first search by node Text: the first node with that label is selected while
		/// changing is set, so the tree moves but PropertyObject and the editor stay. Repeated
		/// labels such as "Styles" resolve to the earliest one.
		/// </summary>
		private bool TreeViewNodeSelected( TreeNodeCollection nodes, string text )
		{
			foreach ( TreeNode node in nodes )
			{
				if ( node.Text == text )
				{
					this.changing = true;
					this.tvMain.SelectedNode = node;

					if ( node != null )
					{
						node.EnsureVisible();
						node.Expand();
					}
					this.changing = false;
					return true;
				}
				if ( this.TreeViewNodeSelected( node.Nodes, text ) )
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Replaces all nodes with one root built from the active manager.
		/// </summary>
		private void InitTreeView()
		{
			this.tvMain.Nodes.Clear();
			if ( this.commandManager != null )
			{
				this.tvMain.Nodes.Add( this.GetTreeViewNode( this.commandManager ) );
			}
			else
			{
				this.tvMain.Nodes.Add( this.GetTreeViewNode( this.panelManager ) );
			}
			// To fix the scroll bar position.
			int width = this.tvMain.Width;
			this.tvMain.Width = 0;
			this.tvMain.Width = width;

		}
		private TreeNode GetTreeViewNode( object obj)
		{
			return this.GetTreeViewNode( obj, "" );
		}
		/// <summary>
		/// Dispatches on the runtime type: the first matching test picks the typed overload, and
		/// only the three style types use text as their label. The dispatcher then sets Tag to obj,
		/// which is why callers cast to object to get a tagged node. An object of none of the
		/// listed types leaves node null, and the Tag assignment throws a NullReferenceException.
		/// </summary>
		private TreeNode GetTreeViewNode( object obj,string text )
		{
			TreeNode node = null;
			if ( obj is UICommandManager)
			{
				node = this.GetTreeViewNode( (UICommandManager)obj );
			}
			else if ( obj is UICommandBarCollection )
			{
				node = this.GetTreeViewNode( (UICommandBarCollection)obj );
			}
			else if ( obj is UICommandBar )
			{
				node = this.GetTreeViewNode( (UICommandBar)obj );
			}
			else if ( obj is UICommand )
			{
				node = this.GetTreeViewNode( (UICommand)obj );
			}
			else if ( obj is UICommandCollection )
			{
				node = this.GetTreeViewNode( (UICommandCollection)obj );
			}
			else if ( obj is UIContextMenuCollection )
			{
				node = this.GetTreeViewNode( (UIContextMenuCollection)obj );
			}
			else if ( obj is UIContextMenu )
			{
				node = this.GetTreeViewNode( (UIContextMenu)obj );
			}
			else if ( obj is UIStateStyles )
			{
				node = this.GetTreeViewNode( (UIStateStyles)obj ,text);
			}
			else if ( obj is UIFormatStyle )
			{
				node = this.GetTreeViewNode( (UIFormatStyle)obj , text );
			}
			else if ( obj is UIPopupSettings )
			{
				node = this.GetTreeViewNode( (UIPopupSettings)obj , text );
			}
			else if ( obj is UICommandCategoryCollection )
			{
				node = this.GetTreeViewNode( (UICommandCategoryCollection)obj );
			}
			else if ( obj is UICommandCategory )
			{
				node = this.GetTreeViewNode( (UICommandCategory)obj );
			}
			node.Tag = obj;
			return node;
		}
		/// <summary>
		/// Groups the five state format styles under one node labelled by the caller; the
		/// dispatcher tags each child with its style object.
		/// </summary>
		private TreeNode GetTreeViewNode( UIStateStyles styles,string text)
		{
			TreeNode node = new TreeNode( text, 14, 14 );
			node.Nodes.Add( this.GetTreeViewNode( (object)styles.DisabledFormatStyle,"DisabledFormatStyle" ) );
			node.Nodes.Add( this.GetTreeViewNode( (object)styles.FormatStyle, "FormatStyle" ) );
			node.Nodes.Add( this.GetTreeViewNode( (object)styles.HotFormatStyle, "HotFormatStyle" ) );
			node.Nodes.Add( this.GetTreeViewNode( (object)styles.PressedFormatStyle, "PressedFormatStyle" ) );
			node.Nodes.Add( this.GetTreeViewNode( (object)styles.SelectedFormatStyle, "SelectedFormatStyle" ) );
			return node;
		}

		/// <summary>
		/// Built-in text lists are leaf nodes tagged with the list; PropertyObject gives them
		/// special handling.
		/// </summary>
		private TreeNode GetTreeViewNode( Janus.Windows.UI.CommandBars.BuiltInTextList texts)
		{
			TreeNode node = new TreeNode( "BuiltInTexts", 11, 11 );
			node.Tag = texts;
			return node;
		}
		private TreeNode GetTreeViewNode(Janus.Windows.UI.Dock.BuiltInTextList texts)
		{
			TreeNode node = new TreeNode( "BuiltInTexts", 11, 11 );
			node.Tag = texts;
			return node;
		}

		/// <summary>
		/// Each category becomes a leaf tagged with its category.
		/// </summary>
		private TreeNode GetTreeViewNode( UICommandCategoryCollection categories )
		{
			TreeNode node = new TreeNode( "Categories", 12, 12 );
			node.Tag = categories;
			foreach ( UICommandCategory category in categories )
			{
				node.Nodes.Add( GetTreeViewNode( (object)category ) );
			}
			return node;
		}
		/// <summary>
		/// Reset is called on each command with the collection's owner before its node is built.
		/// Each command node then recurses into its own sub-commands through the dispatcher.
		/// </summary>
		private TreeNode GetTreeViewNode( UICommandCollection commands )
		{
			TreeNode node = new TreeNode( JNSCB.GetComponentName( commands ), 3, 3 );
			foreach ( UICommand command in commands )
			{
				command.Reset( commands.Owner );
				node.Nodes.Add( GetTreeViewNode( (object)command ) );
			}
			return node;
		}
		/// <summary>
		/// Reached only through typed calls, so it tags itself. Groups recurse into their own
		/// Panels; other panels become leaves.
		/// </summary>
		private TreeNode GetTreeViewNode( UIPanelCollection panels )
		{
			TreeNode node = new TreeNode( "Panels", 19, 19 );
			foreach ( UIPanelBase panel in panels )
			{
				if ( panel is UIPanelGroup )
				{
					node.Nodes.Add( this.GetTreeViewNode( panel as UIPanelGroup ) );
				}
				else
				{
					node.Nodes.Add( this.GetTreeViewNode( panel ) );
				}
			}
			// Store it to allow reselection.
			node.Tag = panels;
			return node;
		}
		/// <summary>
		/// Labelled with the designer site name, so the group must be sited.
		/// </summary>
		private TreeNode GetTreeViewNode( UIPanelGroup group )
		{
			TreeNode node = new TreeNode( group.Site.Name, 18, 18 );
			node.Nodes.Add( this.GetTreeViewNode( group.Panels ) );
			node.Tag = group;
			return node;
		}
		private TreeNode GetTreeViewNode( UICommandBarCollection commandBars )
		{
			TreeNode node = new TreeNode( JNSCB.GetComponentName( commandBars ), 1, 1 );
			foreach ( UICommandBar commandBar in commandBars )
			{
				node.Nodes.Add( GetTreeViewNode( (object)commandBar ) );
			}
			return node;
		}
		private TreeNode GetTreeViewNode( UIContextMenuCollection contextMenus )
		{
			TreeNode node = new TreeNode( JNSCB.GetComponentName( contextMenus ), 5, 5 );
			foreach ( UIContextMenu contextMenu in contextMenus )
			{
				node.Nodes.Add( GetTreeViewNode( (object)contextMenu ) );
			}
			return node;
		}
		private TreeNode GetTreeViewNode( UICommandCategory category )
		{

			TreeNode node = new TreeNode( JNSCB.GetComponentName( category ), 13, 13 );
			return node;
		}
		/// <summary>
		/// Command bar, context menu and command nodes each hold one child for their Commands
		/// collection. PropertyObject chooses that collection's editor from this parent's Tag.
		/// </summary>
		private TreeNode GetTreeViewNode( UICommandBar commandBar )
		{
			TreeNode node = new TreeNode( JNSCB.GetComponentName( commandBar ), 2, 2 );
			node.Nodes.Add( GetTreeViewNode( (object)commandBar.Commands ) );
			return node;
		}
		/// <summary>
		/// Uses the site name when the panel is sited, otherwise the control's Name.
		/// </summary>
		private TreeNode GetTreeViewNode( UIPanelBase panel )
		{
			TreeNode node = null;
			if ( panel.Site != null )
			{
				node = new TreeNode( panel.Site.Name, 21, 21 );
			}
			else
			{
				node = new TreeNode( panel.Name, 21, 21 );
			}
			node.Tag = panel;
			return node;
		}
		private TreeNode GetTreeViewNode( UIContextMenu contextMenu )
		{
			TreeNode node = new TreeNode( JNSCB.GetComponentName( contextMenu ), 6, 6 );
			node.Nodes.Add( GetTreeViewNode( (object)contextMenu.Commands ) );
			return node;
		}
		private TreeNode GetTreeViewNode( UICommand command )
		{
			TreeNode node = new TreeNode( JNSCB.GetComponentName( command ), 4, 4 );
			node.Nodes.Add( GetTreeViewNode( (object)command.Commands ) );
			return node;
		}
		private TreeNode GetTreeViewNode( UIFormatStyle style, string text )
		{
			TreeNode node = new TreeNode( text, 9, 9 );
			return node;
		}
		private TreeNode GetTreeViewNode( UIPopupSettings settings, string text )
		{
			TreeNode node = new TreeNode( text, 10, 10 );
			node.Nodes.Add( this.GetTreeViewNode( (object)settings.ImageAreaFormatStyle, "ImageAreaFormatStyle" ) );
			node.Nodes.Add( this.GetTreeViewNode( (object)settings.InfrequentItemsFormatStyle, "InfrequentItemsFormatStyle" ) );
			node.Nodes.Add( this.GetTreeViewNode( (object)settings.SidebarFormatStyle, "SidebarFormatStyle" ) );
			node.Nodes.Add( this.GetTreeViewNode( (object)settings.StateStyles, "StateStyles" ) );
			return node;
		}
		/// <summary>
		/// Builds the root with six sections: bars, commands, context menus, built-in texts,
		/// categories and styles. Any exception is shown in a message box and null is returned.
		/// </summary>
		private TreeNode GetTreeViewNode( UICommandManager manager )
		{
			try
			{
				TreeNode node = new TreeNode( JNSCB.GetComponentName( this.commandManager ), 0, 0 );
				node.Nodes.Add( this.GetTreeViewNode( (object)manager.CommandBars ) );
				node.Nodes.Add( this.GetTreeViewNode( (object)manager.Commands ) );
				node.Nodes.Add( this.GetTreeViewNode( (object)manager.ContextMenus ) );
				// BuiltInTexts goes straight to the typed overload, which sets Tag itself.
				node.Nodes.Add( this.GetTreeViewNode( manager.BuiltInTexts ) );
				node.Nodes.Add( this.GetTreeViewNode( (object)manager.Categories ) );
				node.Nodes.Add( this.GetTreeViewNodeStyles( manager ) );
				node.Tag = manager;
				node.Expand();
				node.Expand();
				return node;
			}
			catch ( Exception ex )
			{
				MessageBox.Show( ex.ToString() );
				return null;
			}
		}
		/// <summary>
		/// Root for a panel manager: Panels, a DefaultPanelSettings node tagged with that settings
		/// object, BuiltInTexts and Styles.
		/// </summary>
		private TreeNode GetTreeViewNode( UIPanelManager manager )
		{
			try
			{
				TreeNode node = new TreeNode( "PanelManager", 15, 15 );
				node.Nodes.Add( this.GetTreeViewNode( this.panelManager.Panels ) );
				TreeNode newNode = new TreeNode( "DefaultPanelSettings", 15, 15 );
				newNode.Tag = this.panelManager.DefaultPanelSettings;
				node.Nodes.Add( newNode );
				node.Nodes.Add( this.GetTreeViewNode( manager.BuiltInTexts ) );
				node.Nodes.Add( this.GetTreeViewNodeStyles( manager ) );
				node.Tag = manager;
				node.Expand();
				node.Expand();
				return node;
			}
			catch ( Exception ex )
			{
				MessageBox.Show( ex.ToString() );
				return null;
			}
		}
		/// <summary>
		/// Styles nodes use image 7, which tvMain_AfterExpand swaps to 8 while the node is open.
		/// </summary>
		private TreeNode GetTreeViewNodeStyles( UICommandManager manager )
		{
			TreeNode node = new TreeNode( "Styles", 7, 7 );
			node.Nodes.Add( this.GetTreeViewNode( (object)manager.CommandBarsFormatStyle, "CommandBarsFormatStyle" ) );
			node.Nodes.Add( this.GetTreeViewNode( (object)manager.CommandsStateStyles, "CommandsStateStyles" ) );
			node.Nodes.Add( this.GetTreeViewNode( (object)manager.PopupSettings, "PopupSettings" ) );
			return node;
		}
		/// <summary>
		/// Where two style properties share a name, the labels name the object that owns each one.
		/// </summary>
		private TreeNode GetTreeViewNodeStyles( UIPanelManager manager )
		{
			TreeNode node = new TreeNode( "Styles", 7, 7 );
			node.Nodes.Add( this.GetTreeViewNode( (object)manager.DefaultPanelSettings.ActiveCaptionFormatStyle, "ActiveCaptionFormatStyle" ) );
			node.Nodes.Add( this.GetTreeViewNode( (object)manager.DefaultPanelSettings.CaptionFormatStyle, "CaptionFormatStyle" ) );
			node.Nodes.Add( this.GetTreeViewNode( (object)manager.DefaultPanelSettings.DarkCaptionFormatStyle, "DarkCaptionFormatStyle" ) );
			node.Nodes.Add( this.GetTreeViewNode( (object)manager.DefaultPanelSettings.LightCaptionFormatStyle, "LightCaptionFormatStyle" ) );
			node.Nodes.Add( this.GetTreeViewNode( (object)manager.DefaultPanelSettings.InnerContainerFormatStyle, "InnerContainerFormatStyle" ) );
			node.Nodes.Add( this.GetTreeViewNode( (object)manager.DefaultPanelSettings.InfoTextFormatStyle, "InfoTextFormatStyle" ) );
			node.Nodes.Add( this.GetTreeViewNode( (object)manager.TabStripFormatStyle, "TabStripFormatStyle" ) );
			node.Nodes.Add( this.GetTreeViewNode( (object)manager.DefaultPanelSettings.TabStateStyles, "DefaultPanelSettings.TabStateStyles" ) );
			node.Nodes.Add( this.GetTreeViewNode( (object)manager.TabbedMdiSettings.TabStateStyles, "TabbedMdiSettings.TabStateStyles" ) );
			return node;
		}
		#endregion
		
		#region UI

		/// <summary>
		/// Builds the fixed layout: a title label docked at the top with the layout label and combo
		/// anchored top right over it. Below it, a padded panel holds the tree on the left, a
		/// splitter, and the editor host filling the rest. Tree icons are 16 by 16 and load from
		/// the embedded ilTree.ImageStream resource.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JNSAG));

			this.ilTree = new System.Windows.Forms.ImageList(this.components);
			this.lblTitle = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panelObject = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.tvMain = new System.Windows.Forms.TreeView();
			this.cbLayoutKey = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();

			this.ilTree.TransparentColor = System.Drawing.Color.Transparent;
			this.ilTree.ImageSize = new System.Drawing.Size(16, 16);
			this.ilTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTree.ImageStream")));
			this.lblTitle.Location = new System.Drawing.Point(0, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(672, 24);
			this.lblTitle.TabIndex = 3;
			this.lblTitle.Text = "Command Manager Tree";
			this.lblTitle.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblTitle.BackColor = System.Drawing.SystemColors.ControlDark;
			this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.AutoSize = true;
			this.label1.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.label1.Text = "Layout:";
			this.label1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
			this.label1.Location = new System.Drawing.Point(476, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(42, 14);
			this.label1.TabIndex = 0;

			this.cbLayoutKey.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cbLayoutKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLayoutKey.BackColor = System.Drawing.SystemColors.Window;
			this.cbLayoutKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
			this.cbLayoutKey.Location = new System.Drawing.Point(520, 4);
			this.cbLayoutKey.Name = "cbLayoutKey";
			this.cbLayoutKey.Size = new System.Drawing.Size(148, 21);
			this.cbLayoutKey.TabIndex = 0;
			this.cbLayoutKey.SelectedValueChanged += new System.EventHandler(cbLayoutKey_SelectedValueChanged);

			this.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "JNSAG";
			this.Size = new System.Drawing.Size(672, 416);
			this.panelObject.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelObject.Location = new System.Drawing.Point(216, 4);
			this.panelObject.Name = "panelObject";
			this.panelObject.Size = new System.Drawing.Size(452, 384);
			this.panelObject.TabIndex = 2;
			this.splitter1.Location = new System.Drawing.Point(208, 4);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(8, 384);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			this.tvMain.Dock = System.Windows.Forms.DockStyle.Left;
			this.tvMain.Location = new System.Drawing.Point(4, 4);
			this.tvMain.HideSelection = false;
			this.tvMain.Name = "tvMain";
			this.tvMain.Size = new System.Drawing.Size(204, 384);
			this.tvMain.TabIndex = 0;
			this.tvMain.ImageList = this.ilTree;
			this.tvMain.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(tvMain_AfterExpand);
			this.tvMain.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(tvMain_AfterCollapse);
			this.tvMain.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvMain_AfterSelect);
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] { this.panelObject, this.splitter1, this.tvMain });
			this.panel1.DockPadding.All = 4;
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 24);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(672, 392);
			this.panel1.TabIndex = 4;
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label1, this.cbLayoutKey, this.panel1, this.lblTitle });
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Ignored while changing is set; otherwise the new node's Tag, or null, becomes
		/// PropertyObject.
		/// </summary>
		private void tvMain_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if ( !this.changing )
			{
				if ( this.tvMain.SelectedNode != null )
				{
					this.PropertyObject=this.tvMain.SelectedNode.Tag;
				}
				else
				{
					this.PropertyObject=null;
				}
			}
		}

		/// <summary>
		/// Setting a different object picks an editor for it, and null drops the editor. A
		/// non-collection built-in text list of either namespace gets JNSCO, built on the active
		/// manager's list; any other non-collection gets JNSV. A UICommandCollection gets JNSDD
		/// directly under the command manager and JNSCH elsewhere. Any other collection gets JNSDD
		/// on the active manager.
		/// </summary>
		private object PropertyObject
		{
			get
			{
				return this.propertyObject;
			}
			set
			{
				if ( this.propertyObject != value )
				{
					this.propertyObject=value;
					if ( this.propertyObject == null )
					{
						this.ObjectGridControl=null;
					}
					else
					{
						if ( !(typeof(System.Collections.ICollection ).IsAssignableFrom( this.propertyObject.GetType() )))
						{
							if ( this.propertyObject is Janus.Windows.UI.CommandBars.BuiltInTextList ||
								this.propertyObject is Janus.Windows.UI.Dock.BuiltInTextList)
							{
								if ( commandManager != null )
								{
									this.ObjectGridControl=new JNSCO(this.commandManager.BuiltInTexts);
								}
								else
								{
									this.ObjectGridControl=new JNSCO(this.panelManager.BuiltInTexts);
								}
							}
							else
							{
								this.ObjectGridControl = new JNSV();
							}

						}
						else if ( this.propertyObject is UICommandCollection)
						{
							// Depends on the selected node having a parent, which holds because
							// every command collection node is built under a manager, bar, menu or
							// command.
							if (this.tvMain.SelectedNode.Parent.Tag is UICommandManager )
							{
								this.ObjectGridControl = new JNSDD(this.commandManager);
							}
							else
							{
								// Enabled follows the owning command, bar or menu's
								// CanEditCommands; any other parent leaves the default.
								JNSCH f = new JNSCH( this.commandManager );
								if ( this.tvMain.SelectedNode.Parent.Tag is UICommand)
								{
									f.Enabled = ((UICommand)this.tvMain.SelectedNode.Parent.Tag).CanEditCommands();
								}
								else if ( this.tvMain.SelectedNode.Parent.Tag is UICommandBar)
								{
									f.Enabled= ((UICommandBar)this.tvMain.SelectedNode.Parent.Tag).CanEditCommands();
								}
								else if ( this.tvMain.SelectedNode.Parent.Tag is UIContextMenu)
								{
									f.Enabled= ((UIContextMenu)this.tvMain.SelectedNode.Parent.Tag).CanEditCommands();
								}
								this.ObjectGridControl=f;
							}
						}
						else
						{
							if ( commandManager != null )
							{
								this.ObjectGridControl = new JNSDD(this.commandManager);
							}
							else
							{
								this.ObjectGridControl = new JNSDD(this.panelManager);
							}
						}


						// Hands the new object to the editor and makes sure the editor sits in
						// panelObject.
						this.AssignPropertyObject();
					}
				}

			}
		}

		/// <summary>
		/// Returns the first node, depth first, whose Tag is o, or null; it does not change the
		/// selection.
		/// </summary>
		private TreeNode SelectNodeByTag(TreeNodeCollection tnc, object o)
		{
			foreach (TreeNode tn in tnc)
			{
				if (tn.Tag == o)
				{
					return tn;
				}
				TreeNode tn2 = SelectNodeByTag(tn.Nodes, o);
				if (tn2 != null)
				{
					return tn2;
				}
			}
			return null;
		}

		/// <summary>
		/// Swapping editors: the old editor must commit first, and if it refuses, the setter
		/// returns and leaves it in place. Otherwise it is unsited, unhooked and disposed. The new
		/// one is then docked, given the selected object and an item image, hooked up, and sited on
		/// the active manager's Site.
		/// </summary>
		private JNSU ObjectGridControl
		{
			get
			{
				return this.objectGrid;
			}
			set
			{
				if ( this.objectGrid != value)
				{

					if ( this.objectGrid != null)
					{
						if ( !this.objectGrid.CommitChanges() )
						{
							return;
						}

						this.objectGrid.SetSite( null );
						this.objectGrid.DisableCancel -= new System.EventHandler(gridControl_DisableCancel);
						this.objectGrid.SelectedObjectChanged -= new System.EventHandler(gridControl_SelectedObjectChanged);
						this.objectGrid.RefreshTree -=new System.EventHandler( gridControl_RefreshTree);
						this.objectGrid.DataChanged -= new System.EventHandler( gridControl_DataChanged );
						((System.Windows.Forms.Control)this.objectGrid).Dispose();
					}
					this.objectGrid=value;

					if ( objectGrid != null )
					{
						((System.Windows.Forms.Control)this.objectGrid).Dock = System.Windows.Forms.DockStyle.Fill;
						try{
						// The editor icon is the tree image after the node's own; a command node
						// (4) gives image 5. Any exception, such as from having no selected node,
						// leaves ItemImage unset.
						this.objectGrid.ItemImage=this.ilTree.Images[this.tvMain.SelectedNode.ImageIndex + 1];
						}catch{}
						this.objectGrid.SelectedObject=this.PropertyObject;
						this.objectGrid.DisableCancel += new System.EventHandler(gridControl_DisableCancel);
						this.objectGrid.SelectedObjectChanged += new System.EventHandler(gridControl_SelectedObjectChanged);
						this.objectGrid.RefreshTree +=new System.EventHandler( gridControl_RefreshTree);
						this.objectGrid.DataChanged += new System.EventHandler( gridControl_DataChanged );
						if ( commandManager != null )
						{
							this.objectGrid.SetSite(commandManager.Site);
						}
						else if ( panelManager != null )
						{
							this.objectGrid.SetSite(panelManager.Site);
						}

					}
					// Also runs when the new editor is null, in which case it does nothing.
					this.AssignPropertyObject();
				}
			}
		}

		/// <summary>
		/// Docks the editor, hands it PropertyObject and adds it to panelObject. Runs after an
		/// editor swap and whenever the editor reports that its selected object changed.
		/// </summary>
		private void AssignPropertyObject()
		{
			if ( this.objectGrid != null)
			{
				((System.Windows.Forms.Control)this.objectGrid).Dock = System.Windows.Forms.DockStyle.Fill;
				this.objectGrid.SelectedObject=this.PropertyObject;
				this.panelObject.Controls.Add( ((System.Windows.Forms.Control)this.objectGrid));
			}
		}

		private void gridControl_DataChanged(object sender, System.EventArgs e)
		{
			this.OnDataChanged(e);
		}

		private void gridControl_SelectedObjectChanged(object sender, System.EventArgs e)
		{
			this.AssignPropertyObject();

		}

		private void gridControl_DisableCancel(object sender, System.EventArgs e)
		{
			this.OnDisableCancel(e);
		}

		/// <summary>
		/// Raises DataChanged, then rebuilds the whole tree and restores the selection.
		/// </summary>
		private void gridControl_RefreshTree(object sender, System.EventArgs e)
		{
			this.OnDataChanged(EventArgs.Empty);
			TreeNode refreshNode=this.tvMain.SelectedNode;
			object refreshSelected = this.PropertyObject;

			// For a panel array or no object, the selection is restored by the node's label rather
			// than by reference, with changing set so the editor stays as it was.
			if ( refreshSelected is UIPanelBase[] || refreshSelected == null)
			{
				string refreshText = this.tvMain.SelectedNode.Text;
				System.Object parentObject=null;
				if ( refreshText == "Panels" )
				{
					parentObject=this.tvMain.SelectedNode.Parent;
				}
				InitTreeView();
				if ( parentObject == null )
				{
					this.TreeViewNodeSelected( this.tvMain.Nodes,refreshText );
				}
				else
				{
					this.TreeViewNodeSelected(parentObject);
					this.TreeViewNodeSelected( this.tvMain.SelectedNode.Nodes,refreshText );
				}
				return;
			};
			// Otherwise the selection is restored by reference. If no node carries the object any
			// more, the root manager node is selected instead, which makes the manager the edited
			// object.
			InitTreeView();
			this.TreeViewNodeSelected( refreshSelected );
			if ( this.tvMain.SelectedNode == null)
			{
				if ( commandManager != null )
				{
					this.TreeViewNodeSelected( this.commandManager );
				}
				else
				{
					this.TreeViewNodeSelected( this.panelManager );
				}
			}
		}

		/// <summary>
		/// Acts only when the combo value differs from CurrentLayout. It commits the editor (a
		/// refusal aborts the switch) and drops it, then calls Update on the outgoing layout. The
		/// chosen layout, null for "(none)", becomes current, the tree is rebuilt and DataChanged
		/// is raised.
		/// </summary>
		private void cbLayoutKey_SelectedValueChanged(object sender, System.EventArgs e)
		{
			if ( commandManager != null)
			{
				if ( this.commandManager.CurrentLayout != (UICommandBarsLayout)this.cbLayoutKey.SelectedValue)
				{
					if ( this.objectGrid != null && !this.ObjectGridControl.CommitChanges() )
					{
						return;
					}

					this.ObjectGridControl=null;

					if ( this.commandManager.CurrentLayout != null )
					{
						this.commandManager.CurrentLayout.Update();
					}
					this.commandManager.CurrentLayout=(UICommandBarsLayout)this.cbLayoutKey.SelectedValue;
					this.InitTree();
					this.OnDataChanged(EventArgs.Empty);
				}
			}
			else
			{
				if ( this.panelManager.CurrentLayout != (UIPanelLayout)this.cbLayoutKey.SelectedValue)
				{
					if ( this.objectGrid != null && !this.ObjectGridControl.CommitChanges() )
					{
						return;
					}

					this.ObjectGridControl=null;

					if ( this.panelManager.CurrentLayout != null )
					{
						this.panelManager.CurrentLayout.Update();
					}
					this.panelManager.CurrentLayout=(UIPanelLayout)this.cbLayoutKey.SelectedValue;
					this.InitTree();
					this.OnDataChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Handlers live in the control's Events list under the EventSelectTab key instead of in a
		/// delegate field.
		/// </summary>
		event EventHandler JNSAF.SelectTab
		{
			add
			{
				this.Events.AddHandler(EventSelectTab, value);
			}
			remove
			{
				this.Events.RemoveHandler(EventSelectTab, value);
			}
		}

		private static readonly object EventSelectTab = new object();

		/// <summary>
		/// Nodes created with image 7, the Styles nodes, show image 8 while expanded.
		/// </summary>
		private void tvMain_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if ( e.Node.ImageIndex == 7 )
			{
				e.Node.ImageIndex = 8;
				e.Node.SelectedImageIndex = 8;
			}
		}

		/// <summary>
		/// Restores image 7 when such a node collapses.
		/// </summary>
		private void tvMain_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if ( e.Node.ImageIndex == 8 )
			{
				e.Node.ImageIndex = 7;
				e.Node.SelectedImageIndex = 7;
			}
		}

		#endregion
	}
}
