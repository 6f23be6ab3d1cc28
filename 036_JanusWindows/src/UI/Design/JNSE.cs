/*
 * Shows the properties of a selected dock element in a property grid. A header command bar
 * switches between categorized, alphabetical and unsorted views, and two labels give the name and
 * description of the highlighted property. Every sort change goes through SortMode, which clears
 * the grid, applies the sort and then calls ShowProperties to wrap the element in a new JNSDJ
 * built with the sort key. Setting SelectedElement to a different value resets the view to
 * categorized.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;

namespace Janus.Windows.UI.Design
{
	/// <summary>
	/// Hidden from the designer toolbox.
	/// </summary>
	[ToolboxItem(false)]
	internal class JNSE : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private Janus.Windows.UI.CommandBars.UICommandBar builtInUICommandBar;
		private Janus.Windows.UI.Dock.UIPanelManager builtInUIPanelManager;
		private Janus.Windows.UI.CommandBars.UIRebar builtInUIRebar;
		private System.Windows.Forms.ImageList imageList;
		private Janus.Windows.UI.Dock.UIPanel builtInUIPanel;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer builtInUIPanelInnerContainer;
		private Janus.Windows.UI.Dock.UIPanelGroup builtInUIPanelGroup;
		private Janus.Windows.UI.Dock.UIPanel builtInUIPanel1;
		private Janus.Windows.UI.Dock.UIPanelInnerContainer builtInUIPanelInnerContainer1;
		private System.Windows.Forms.PropertyGrid builtInPropertyGrid;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private Janus.Windows.UI.CommandBars.UICommand builtInUICommand;
		private Janus.Windows.UI.CommandBars.UICommand builtInUICommand1;
		private Janus.Windows.UI.CommandBars.UICommand cmdCommandBuilder;
		private Janus.Windows.UI.CommandBars.UICommand cmdSep;
		private Janus.Windows.UI.CommandBars.UICommand cmdSort1;
		private Janus.Windows.UI.CommandBars.UICommand cmdSort2;
		private Janus.Windows.UI.CommandBars.UICommand builtInUICommand2;
		private Janus.Windows.UI.CommandBars.UICommand builtInUICommand3;
		private Janus.Windows.UI.CommandBars.UICommand builtInUICommand4;
		private Janus.Windows.UI.CommandBars.UIRebar builtInUIRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar builtInUIRebar2;
		private Janus.Windows.UI.CommandBars.UIRebar builtInUIRebar3;
		private Janus.Windows.UI.CommandBars.UICommandManager builtInUICommandManager;
		private Janus.Windows.UI.Dock.UIPanelBase _selectedElement;
		private string sortMode = "";
		public JNSE()
		{
			InitializeComponent();
			// This separate manager, with themes off and the Office2003 style, is used only to
			// read that style's default caption colors for the grid lines and help area.
			UIPanelManager UIPanelManager = new UIPanelManager();
			UIPanelManager.UseThemes = false;
			UIPanelManager.VisualStyle = PanelVisualStyle.Office2003;
			
			 builtInPropertyGrid.LineColor = UIPanelManager.GetDefaultColor(PanelColors.DarkCaption);
			 builtInPropertyGrid.HelpBackColor = UIPanelManager.GetDefaultColor(PanelColors.Caption);
			 builtInPropertyGrid.HelpForeColor = SystemColors.ControlText;
					
			this.builtInUIPanelInnerContainer.DockPadding.All = -1;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container owns the command manager, image list and panel manager that
			// InitializeComponent creates with it.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The header bar holds three command instances whose keys repeat those of cmdSort1,
		/// builtInUICommand and cmdSort2, plus a separator. OnHeaderMenuItemClick reads those keys,
		/// so clicking the middle entry gives the key builtInUICommand and therefore the unsorted
		/// view.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JNSE));
			this.cmdSort1 = new Janus.Windows.UI.CommandBars.UICommand("cmdSort1");
			this.builtInUICommand = new Janus.Windows.UI.CommandBars.UICommand("builtInUICommand");
			this.cmdCommandBuilder = new Janus.Windows.UI.CommandBars.UICommand("cmdCommandBuilder");
			this.builtInUICommand1 = new Janus.Windows.UI.CommandBars.UICommand("builtInUICommand1");
			this.cmdSort2 = new Janus.Windows.UI.CommandBars.UICommand("cmdSort2");
			this.builtInUICommand2 = new Janus.Windows.UI.CommandBars.UICommand("cmdSort1");
			this.builtInUICommand3 = new Janus.Windows.UI.CommandBars.UICommand("builtInUICommand");
			this.cmdSep = new Janus.Windows.UI.CommandBars.UICommand("cmdSep");
			this.builtInUICommand4 = new Janus.Windows.UI.CommandBars.UICommand("cmdSort2");
			this.builtInUICommandManager = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
			this.builtInUIRebar = new Janus.Windows.UI.CommandBars.UIRebar();
			this.builtInUICommandBar = new Janus.Windows.UI.CommandBars.UICommandBar();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.builtInUIRebar2 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.builtInUIRebar3 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.builtInUIRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.builtInUIPanelManager = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
			this.builtInUIPanelGroup = new Janus.Windows.UI.Dock.UIPanelGroup();
			this.builtInUIPanel = new Janus.Windows.UI.Dock.UIPanel();
			this.builtInUIPanelInnerContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.builtInPropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.builtInUIPanel1 = new Janus.Windows.UI.Dock.UIPanel();
			this.builtInUIPanelInnerContainer1 = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.builtInUICommandManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.builtInUIRebar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.builtInUICommandBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.builtInUIRebar2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.builtInUIRebar3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.builtInUIRebar1)).BeginInit();
			this.builtInUIRebar1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.builtInUIPanelManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.builtInUIPanelGroup)).BeginInit();
			this.builtInUIPanelGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.builtInUIPanel)).BeginInit();
			this.builtInUIPanel.SuspendLayout();
			this.builtInUIPanelInnerContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.builtInUIPanel1)).BeginInit();
			this.builtInUIPanel1.SuspendLayout();
			this.builtInUIPanelInnerContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdSort1
			// 
			this.cmdSort1.ImageIndex = 0;
			this.cmdSort1.IsEditableControl = Janus.Windows.UI.InheritableBoolean.False;
			this.cmdSort1.Key = "cmdSort1";
			this.cmdSort1.Name = "cmdSort1";
			this.cmdSort1.Text = "cmdSort1";
			// 
			// builtInUICommand
			// 
			this.builtInUICommand.ImageIndex = 0;
			this.builtInUICommand.Key = "builtInUICommand";
			this.builtInUICommand.Name = "builtInUICommand";
			this.builtInUICommand.Text = "builtInUICommand";
			// 
			// cmdCommandBuilder
			// 
			this.cmdCommandBuilder.ImageIndex = 0;
			this.cmdCommandBuilder.Key = "cmdCommandBuilder";
			this.cmdCommandBuilder.Name = "cmdCommandBuilder";
			this.cmdCommandBuilder.Text = "&Open Command Builder";
			// 
			// builtInUICommand1
			// 
			this.builtInUICommand1.ImageIndex = 0;
			this.builtInUICommand1.Key = "builtInUICommand1";
			this.builtInUICommand1.Name = "builtInUICommand1";
			this.builtInUICommand1.Text = "builtInUICommand1";
			// 
			// cmdSort2
			// 
			this.cmdSort2.ImageIndex = 0;
			this.cmdSort2.Key = "cmdSort2";
			this.cmdSort2.Name = "cmdSort2";
			this.cmdSort2.Text = "cmdSort2";
			// 
			// builtInUICommand2
			// 
			this.builtInUICommand2.Key = "cmdSort1";
			this.builtInUICommand2.Name = "builtInUICommand2";
			// 
			// builtInUICommand3
			// 
			this.builtInUICommand3.Key = "builtInUICommand";
			this.builtInUICommand3.Name = "builtInUICommand3";
			// 
			// cmdSep
			// 
			this.cmdSep.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.cmdSep.Key = "cmdSep";
			this.cmdSep.Name = "cmdSep";
			// 
			// builtInUICommand4
			// 
			this.builtInUICommand4.Key = "cmdSort2";
			this.builtInUICommand4.Name = "builtInUICommand4";
			// 
			// builtInUICommandManager
			// 
			this.builtInUICommandManager.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
			this.builtInUICommandManager.BottomRebar = this.builtInUIRebar;
			this.builtInUICommandManager.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.builtInUICommandBar});
			this.builtInUICommandManager.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdSort1,
            this.builtInUICommand,
            this.cmdCommandBuilder,
            this.builtInUICommand1,
            this.cmdSort2});
			this.builtInUICommandManager.ContainerControl = this;
			this.builtInUICommandManager.Id = new System.Guid("d2016117-0c79-4d99-9238-782eaf876f6d");
			this.builtInUICommandManager.ImageList = this.imageList;
			this.builtInUICommandManager.LeftRebar = this.builtInUIRebar2;
			this.builtInUICommandManager.RightRebar = this.builtInUIRebar3;
			this.builtInUICommandManager.TopRebar = this.builtInUIRebar1;
			// 
			// builtInUIRebar
			// 
			this.builtInUIRebar.CommandManager = this.builtInUICommandManager;
			this.builtInUIRebar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.builtInUIRebar.Location = new System.Drawing.Point(0, 0);
			this.builtInUIRebar.Name = "builtInUIRebar";
			this.builtInUIRebar.Size = new System.Drawing.Size(0, 0);
			// 
			// builtInUICommandBar
			// 
			this.builtInUICommandBar.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
			this.builtInUICommandBar.CommandManager = this.builtInUICommandManager;
			this.builtInUICommandBar.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.builtInUICommand2,
            this.builtInUICommand3,
            this.cmdSep,
            this.builtInUICommand4});
			this.builtInUICommandBar.FullRow = true;
			this.builtInUICommandBar.Key = "Menu";
			this.builtInUICommandBar.Location = new System.Drawing.Point(0, 0);
			this.builtInUICommandBar.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
			this.builtInUICommandBar.Name = "builtInUICommandBar";
			this.builtInUICommandBar.RowIndex = 0;
			this.builtInUICommandBar.Size = new System.Drawing.Size(488, 26);
			this.builtInUICommandBar.Text = "Menu";
			this.builtInUICommandBar.Wrappable = Janus.Windows.UI.InheritableBoolean.True;
			this.builtInUICommandBar.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.OnHeaderMenuItemClick);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("builtInUIImageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "");
			// 
			// builtInUIRebar2
			// 
			this.builtInUIRebar2.CommandManager = this.builtInUICommandManager;
			this.builtInUIRebar2.Dock = System.Windows.Forms.DockStyle.Left;
			this.builtInUIRebar2.Location = new System.Drawing.Point(0, 0);
			this.builtInUIRebar2.Name = "builtInUIRebar2";
			this.builtInUIRebar2.Size = new System.Drawing.Size(0, 0);
			// 
			// builtInUIRebar3
			// 
			this.builtInUIRebar3.CommandManager = this.builtInUICommandManager;
			this.builtInUIRebar3.Dock = System.Windows.Forms.DockStyle.Right;
			this.builtInUIRebar3.Location = new System.Drawing.Point(0, 0);
			this.builtInUIRebar3.Name = "builtInUIRebar3";
			this.builtInUIRebar3.Size = new System.Drawing.Size(0, 0);
			// 
			// builtInUIRebar1
			// 
			this.builtInUIRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.builtInUICommandBar});
			this.builtInUIRebar1.CommandManager = this.builtInUICommandManager;
			this.builtInUIRebar1.Controls.Add(this.builtInUICommandBar);
			this.builtInUIRebar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.builtInUIRebar1.Location = new System.Drawing.Point(0, 0);
			this.builtInUIRebar1.Name = "builtInUIRebar1";
			this.builtInUIRebar1.Size = new System.Drawing.Size(488, 26);
			// 
			// builtInUIPanelManager
			// 
			this.builtInUIPanelManager.ContainerControl = this;
			this.builtInUIPanelGroup.Id = new System.Guid("cc0728e6-69ce-4cd2-aa94-a3be5cc378ef");
			this.builtInUIPanel.Id = new System.Guid("f709ac14-8650-4668-b0f9-6db44729fbd8");
			this.builtInUIPanelGroup.Panels.Add(this.builtInUIPanel);
			this.builtInUIPanel1.Id = new System.Guid("7ec592dd-8bfb-4901-aad3-200718a60b70");
			this.builtInUIPanelGroup.Panels.Add(this.builtInUIPanel1);
			this.builtInUIPanelManager.Panels.Add(this.builtInUIPanelGroup);
			this.builtInUIPanelManager.BeginPanelInfo();
			this.builtInUIPanelManager.AddDockPanelInfo(new System.Guid("cc0728e6-69ce-4cd2-aa94-a3be5cc378ef"), Janus.Windows.UI.Dock.PanelGroupStyle.HorizontalTiles, Janus.Windows.UI.Dock.PanelDockStyle.Fill, false, new System.Drawing.Size(482, 264), true);
			this.builtInUIPanelManager.AddDockPanelInfo(new System.Guid("f709ac14-8650-4668-b0f9-6db44729fbd8"), new System.Guid("cc0728e6-69ce-4cd2-aa94-a3be5cc378ef"), 140, true);
			this.builtInUIPanelManager.AddDockPanelInfo(new System.Guid("7ec592dd-8bfb-4901-aad3-200718a60b70"), new System.Guid("cc0728e6-69ce-4cd2-aa94-a3be5cc378ef"), 120, true);
			this.builtInUIPanelManager.AddFloatingPanelInfo(new System.Guid("f709ac14-8650-4668-b0f9-6db44729fbd8"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
			this.builtInUIPanelManager.AddFloatingPanelInfo(new System.Guid("7ec592dd-8bfb-4901-aad3-200718a60b70"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
			this.builtInUIPanelManager.EndPanelInfo();
			// 
			// builtInUIPanelGroup
			// 
			this.builtInUIPanelGroup.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
			this.builtInUIPanelGroup.Location = new System.Drawing.Point(3, 29);
			this.builtInUIPanelGroup.Name = "builtInUIPanelGroup";
			this.builtInUIPanelGroup.Size = new System.Drawing.Size(482, 264);
			this.builtInUIPanelGroup.TabIndex = 6;
			// 
			// builtInUIPanel
			// 
			this.builtInUIPanel.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
			this.builtInUIPanel.InnerAreaStyle = Janus.Windows.UI.Dock.PanelInnerAreaStyle.Window;
			this.builtInUIPanel.InnerContainer = this.builtInUIPanelInnerContainer;
			this.builtInUIPanel.Location = new System.Drawing.Point(0, 0);
			this.builtInUIPanel.Name = "builtInUIPanel";
			this.builtInUIPanel.Size = new System.Drawing.Size(482, 140);
			this.builtInUIPanel.TabIndex = 4;
			this.builtInUIPanel.Text = "Properties";
			// 
			// builtInUIPanelInnerContainer
			// 
			this.builtInUIPanelInnerContainer.Controls.Add(this.builtInPropertyGrid);
			this.builtInUIPanelInnerContainer.Location = new System.Drawing.Point(1, 1);
			this.builtInUIPanelInnerContainer.Name = "builtInUIPanelInnerContainer";
			this.builtInUIPanelInnerContainer.Size = new System.Drawing.Size(480, 138);
			this.builtInUIPanelInnerContainer.TabIndex = 0;
			// 
			// builtInPropertyGrid
			// 
			this.builtInPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.builtInPropertyGrid.HelpVisible = false;
			this.builtInPropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.builtInPropertyGrid.Location = new System.Drawing.Point(0, 0);
			this.builtInPropertyGrid.Name = "builtInPropertyGrid";
			this.builtInPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
			this.builtInPropertyGrid.Size = new System.Drawing.Size(480, 138);
			this.builtInPropertyGrid.TabIndex = 0;
			this.builtInPropertyGrid.ToolbarVisible = false;
			this.builtInPropertyGrid.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.OnPropertyGridSelectedGridItemChanged);
			// 
			// builtInUIPanel1
			// 
			this.builtInUIPanel1.CaptionVisible = Janus.Windows.UI.InheritableBoolean.False;
			this.builtInUIPanel1.InnerAreaStyle = Janus.Windows.UI.Dock.PanelInnerAreaStyle.ContainerPanel;
			this.builtInUIPanel1.InnerContainer = this.builtInUIPanelInnerContainer1;
			this.builtInUIPanel1.Location = new System.Drawing.Point(0, 144);
			this.builtInUIPanel1.Name = "builtInUIPanel1";
			this.builtInUIPanel1.Size = new System.Drawing.Size(482, 120);
			this.builtInUIPanel1.TabIndex = 4;
			this.builtInUIPanel1.Text = "Description";
			// 
			// builtInUIPanelInnerContainer1
			// 
			this.builtInUIPanelInnerContainer1.Controls.Add(this.label2);
			this.builtInUIPanelInnerContainer1.Controls.Add(this.label1);
			this.builtInUIPanelInnerContainer1.Location = new System.Drawing.Point(1, 1);
			this.builtInUIPanelInnerContainer1.Name = "builtInUIPanelInnerContainer1";
			this.builtInUIPanelInnerContainer1.Size = new System.Drawing.Size(480, 118);
			this.builtInUIPanelInnerContainer1.TabIndex = 0;
			this.builtInUIPanelInnerContainer1.TabStop = false;
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label2.Location = new System.Drawing.Point(0, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(480, 102);
			this.label2.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(480, 16);
			this.label1.TabIndex = 0;
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			// 
			// JNSE
			// 
			this.Controls.Add(this.builtInUIPanelGroup);
			this.Controls.Add(this.builtInUIRebar1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "JNSE";
			this.Size = new System.Drawing.Size(488, 296);
			((System.ComponentModel.ISupportInitialize)(this.builtInUICommandManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.builtInUIRebar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.builtInUICommandBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.builtInUIRebar2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.builtInUIRebar3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.builtInUIRebar1)).EndInit();
			this.builtInUIRebar1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.builtInUIPanelManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.builtInUIPanelGroup)).EndInit();
			this.builtInUIPanelGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.builtInUIPanel)).EndInit();
			this.builtInUIPanel.ResumeLayout(false);
			this.builtInUIPanelInnerContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.builtInUIPanel1)).EndInit();
			this.builtInUIPanel1.ResumeLayout(false);
			this.builtInUIPanelInnerContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region User functions
		private void OnHeaderMenuItemClick(object sender, CommandEventArgs e)
		{
			HeaderMenuItemClick(e.Command.Key);
		}
		/// <summary>
		/// Entries are matched by key, and keys on the bar are distinct, so only the entry whose
		/// key equals mode ends up checked, or none if no key matches.
		/// </summary>
		private void HeaderMenuItemClick(string mode)
		{
			foreach (UICommand command in builtInUICommandBar.Commands)
			{
				if (command.Key == mode)
				{
					command.Checked = Janus.Windows.UI.InheritableBoolean.True;
				}
				else
				{
					command.Checked = Janus.Windows.UI.InheritableBoolean.False;
				}
			}
			this.SortMode = mode;
		}
		private void OnPropertyGridSelectedGridItemChanged(
			object sender, 
			SelectedGridItemChangedEventArgs e)
		{
			// Category rows and other non-property rows have no property name or description, so
			// the labels are cleared.
			if (e.NewSelection.GridItemType == GridItemType.Property)
			{
				label1.Text = e.NewSelection.PropertyDescriptor.Name;
				label2.Text = e.NewSelection.PropertyDescriptor.Description;
			}
			else
			{
				label1.Text = "";
				label2.Text = "";
			}
		}
		#endregion

		#region Internal members

		internal UIPanelBase SelectedElement
		{
			get { return _selectedElement; }
			set
			{
				// Assigning the element already held does nothing. A new element always starts in
				// categorized view, and SortMode then refreshes the grid.
				if (_selectedElement != value)
				{
					_selectedElement = value;
					HeaderMenuItemClick(cmdSort1.Key);
				}
			}
		}

		#endregion

		private string SortMode
		{
			get { return sortMode; }
			set
			{
				sortMode = value;
				// The grid is emptied before the sort changes, and ShowProperties sets the new
				// object afterward.
				builtInPropertyGrid.SelectedObject = null;
				// The key cmdSort1 selects categorized order and cmdSort2 selects alphabetical
				// order. Any other key, including builtInUICommand, gives NoSort.
				if (sortMode == "cmdSort1")
					builtInPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
				else if (sortMode == "cmdSort2")
					builtInPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
				else
				{
					try
					{
						builtInPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
					}
					catch(Exception ex)
					{
						MessageBox.Show(ex.ToString());
					}
				}
				ShowProperties();
			}
		}
		private void ShowProperties()
		{
			if (_selectedElement != null)
			{
				// A new JNSDJ is built on each call from the current sort key. In categorized
				// view, all groups start collapsed.
				builtInPropertyGrid.SelectedObject = new JNSDJ(_selectedElement, sortMode);
				if (builtInPropertyGrid.PropertySort == PropertySort.Categorized)
					builtInPropertyGrid.CollapseAllGridItems();
			}
			else
			{
				builtInPropertyGrid.SelectedObject = null;
			}
		}


	}
}
