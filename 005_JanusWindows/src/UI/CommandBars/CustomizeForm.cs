/*
 * Implements the Customize dialog for a UICommandManager. A Toolbars tab lists the manager's
 * command bars with visibility check boxes. A Commands tab lists commands by category and starts
 * drag operations from them, and an Options tab writes its settings straight through to manager
 * properties. Bind must run before the form loads, because OnLoad reads CommandManager to fill the
 * lists and subscribe to bar events, and Dispose detaches those subscriptions again. When called,
 * SetDraggingMessageLoop pumps the thread's messages itself: it swallows input aimed at other
 * windows and routes mouse input over bar captions and popup forms to the bar held by
 * BarToReceivedDragEvents, until killFloatingThread is set.
 */
namespace Janus.Windows.UI.CommandBars
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Security;
	using System.Security.Permissions;
	using System.Security.Policy;

	using Janus.Windows.Common;
	using Janus.Windows.EditControls;
	using Janus.Windows.UI.Tab;

	using Janus.Windows.UI.Internal;
	using CustomToolTip = Janus.Windows.UI.Internal.CustomToolTip;

	/// <summary>
	/// CustomizeForm
	/// </summary>
	public class CustomizeForm : System.Windows.Forms.Form
	{
		public Janus.Windows.UI.Tab.UITab janusTab;
		public Janus.Windows.EditControls.UIButton btnClose;
		public Janus.Windows.EditControls.UIButton btnKeyboard;
		public Janus.Windows.UI.Tab.UITabPage jtpToolbars;
		public Janus.Windows.UI.Tab.UITabPage jtpCommands;
		public Janus.Windows.UI.Tab.UITabPage jtpOptions;
		private System.ComponentModel.Container components = null;
		public Janus.Windows.EditControls.UIButton btnNew;
		public Janus.Windows.EditControls.UIButton btnRename;
		public Janus.Windows.EditControls.UIButton btnDelete;
		public System.Windows.Forms.Label lblToolbars;
		public System.Windows.Forms.Label lblPersonalize;
		public Janus.Windows.EditControls.UIButton btnResetUsageData;
		public System.Windows.Forms.Label lblOther;
		public Janus.Windows.EditControls.UIComboBox jcboAnimation;
		public System.Windows.Forms.Label lblAnimation;
		public System.Windows.Forms.ListView lvwToolbars;
		public Janus.Windows.EditControls.UIButton btnReset;
		public System.Windows.Forms.ColumnHeader columnHeader1;
		public System.Windows.Forms.Label lblInfo1;
		public System.Windows.Forms.Label lblCategories;
		public System.Windows.Forms.Label lblCommands;
		public System.Windows.Forms.ListBox lbCategories;
		public Janus.Windows.EditControls.UIButton btnModifySelection;
		public System.Windows.Forms.ListBox lbCommands;
		public System.Windows.Forms.Label lblSelected;
		public Janus.Windows.EditControls.UIButton btnDescription;
		public Janus.Windows.EditControls.UICheckBox chkAlwaysShow;
		public Janus.Windows.EditControls.UICheckBox chkShowAfterDelay;
		public Janus.Windows.EditControls.UICheckBox chkLargeIcons;
		public Janus.Windows.EditControls.UICheckBox chkFontName;
		public Janus.Windows.EditControls.UICheckBox chkScreenTips;
		public Janus.Windows.EditControls.UICheckBox chkShortcutTips;

		/// <summary>
		/// Lazy cache behind CommandCollectionToEdit; null until first read.
		/// </summary>
		private UICommandCollection filteredCommandCollection = null;
		/// <summary>
		/// Animation caption overrides; an empty value makes InitializeAnimationCombo use the
		/// English default text, and allCommandsText plays the same role for the first category
		/// entry.
		/// </summary>
		private string		animationTextSystem			= "";
		private string		animationTextFade			= "";
		private string      animationTextNone			= "";
		private string      animationTextSlide			= "";
		private string      allCommandsText				= "";
		private string      animationTextUnfold			= "";
		private string      animationTextRandom         = "";
		/// <summary>
		/// Lazy cache behind FilteredCategories.
		/// </summary>
		private UICommandCategoryCollection filteredCategories = null;
		private UICommandManager uiCommandManager = null;
		/// <summary>
		/// Created in OnLoad once a manager is bound; measures and paints every entry of
		/// lbCommands.
		/// </summary>
		private JNSCG paintInfo = null;
		/// <summary>
		/// Per-item paint data for lbCommands, kept in list order: MeasureItem appends one entry
		/// per measured item and DrawItem reads it back by item index, so PersonalizeCategory
		/// clears it together with the list.
		/// </summary>
		private ControlItemCollection lsmItems = null;
		/// <summary>
		/// Bar currently fed mouse input by SetDraggingMessageLoop; read through
		/// BarToReceivedDragEvents and changed only through SetBarToReceivedDragEvents.
		/// </summary>
		private UICommandBar _comemntBarForUI = null;
		/// <summary>
		/// Non-zero while SetCursorFloating has set the caption cursor, so that cursor is loaded
		/// only once per stay over a caption.
		/// </summary>
		private IntPtr hCursor = IntPtr.Zero;
		/// <summary>
		/// Stop flag for SetDraggingMessageLoop, set by Dispose, OnClosing and any exception inside
		/// the loop; nothing here clears it, so after any of those a new call to the loop returns
		/// at once.
		/// </summary>
		private bool killFloatingThread = false;
		/// <summary>
		/// Description popup opened by btnDescription_Click; null when none is shown.
		/// </summary>
		private CustomToolTip pop = null;


		public CustomizeForm()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			// Set before the disposing check so the message loop stops even when disposing is
			// false.
			killFloatingThread = true;
			if (disposing)
			{
				if(uiCommandManager != null)
				{
					// Each handler attached in Bind, OnLoad and CommandManager_CommandBarAdded is
					// detached here, so the manager and its bars no longer hold delegates into the
					// disposed form.
					uiCommandManager.UICommandChanged -= new EventHandler(uiManager_CommandChanged);
					uiCommandManager.CommandBarAdded -= new CommandBarEventHandler(CommandManager_CommandBarAdded);
					uiCommandManager.CommandBarRemoved -= new CommandBarEventHandler(CommandManager_CommandBarRemoved);
					foreach(UICommandBar bar in uiCommandManager.CommandBars)
						bar.VisibleChanged -= new EventHandler(onCommandBarVisibleChanged);
				}
				if (components != null)
				{
					components.Dispose();
				}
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
			this.janusTab = new Janus.Windows.UI.Tab.UITab();
			this.jtpToolbars = new Janus.Windows.UI.Tab.UITabPage();
			this.lvwToolbars = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.btnReset = new Janus.Windows.EditControls.UIButton();
			this.btnNew = new Janus.Windows.EditControls.UIButton();
			this.btnRename = new Janus.Windows.EditControls.UIButton();
			this.btnDelete = new Janus.Windows.EditControls.UIButton();
			this.lblToolbars = new System.Windows.Forms.Label();
			this.jtpCommands = new Janus.Windows.UI.Tab.UITabPage();
			this.btnModifySelection = new Janus.Windows.EditControls.UIButton();
			this.lbCategories = new System.Windows.Forms.ListBox();
			this.lblCategories = new System.Windows.Forms.Label();
			this.lblInfo1 = new System.Windows.Forms.Label();
			this.lblCommands = new System.Windows.Forms.Label();
			this.lbCommands = new System.Windows.Forms.ListBox();
			this.lblSelected = new System.Windows.Forms.Label();
			this.btnDescription = new Janus.Windows.EditControls.UIButton();
			this.jtpOptions = new Janus.Windows.UI.Tab.UITabPage();
			this.chkAlwaysShow = new Janus.Windows.EditControls.UICheckBox();
			this.lblAnimation = new System.Windows.Forms.Label();
			this.jcboAnimation = new Janus.Windows.EditControls.UIComboBox();
			this.lblOther = new System.Windows.Forms.Label();
			this.btnResetUsageData = new Janus.Windows.EditControls.UIButton();
			this.lblPersonalize = new System.Windows.Forms.Label();
			this.chkShowAfterDelay = new Janus.Windows.EditControls.UICheckBox();
			this.chkLargeIcons = new Janus.Windows.EditControls.UICheckBox();
			this.chkFontName = new Janus.Windows.EditControls.UICheckBox();
			this.chkScreenTips = new Janus.Windows.EditControls.UICheckBox();
			this.chkShortcutTips = new Janus.Windows.EditControls.UICheckBox();
			this.btnClose = new Janus.Windows.EditControls.UIButton();
			this.btnKeyboard = new Janus.Windows.EditControls.UIButton();
			((System.ComponentModel.ISupportInitialize)(this.janusTab)).BeginInit();
			this.janusTab.SuspendLayout();
			this.jtpToolbars.SuspendLayout();
			this.jtpCommands.SuspendLayout();
			this.jtpOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// janusTab
			// 
			this.janusTab.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.jtpToolbars,
																				   this.jtpCommands,
																				   this.jtpOptions});
			this.janusTab.Location = new System.Drawing.Point(8, 12);
			this.janusTab.Name = "janusTab";
			this.janusTab.Size = new System.Drawing.Size(364, 284);
			this.janusTab.TabIndex = 0;
			this.janusTab.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
																					 this.jtpToolbars,
																					 this.jtpCommands,
																					 this.jtpOptions});
			// 
			// jtpToolbars
			// 
			this.jtpToolbars.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.lvwToolbars,
																					  this.btnReset,
																					  this.btnNew,
																					  this.btnRename,
																					  this.btnDelete,
																					  this.lblToolbars});
			this.jtpToolbars.Location = new System.Drawing.Point(1, 22);
			this.jtpToolbars.Name = "jtpToolbars";
			this.jtpToolbars.Size = new System.Drawing.Size(360, 259);
			this.jtpToolbars.TabIndex = 0;
			this.jtpToolbars.Text = "Toolbars";
			// 
			// lvwToolbars
			// 
			this.lvwToolbars.CheckBoxes = true;
			this.lvwToolbars.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.columnHeader1});
			this.lvwToolbars.FullRowSelect = true;
			this.lvwToolbars.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvwToolbars.HideSelection = false;
			this.lvwToolbars.LabelWrap = false;
			this.lvwToolbars.Location = new System.Drawing.Point(8, 28);
			this.lvwToolbars.MultiSelect = false;
			this.lvwToolbars.Name = "lvwToolbars";
			this.lvwToolbars.Size = new System.Drawing.Size(264, 228);
			this.lvwToolbars.TabIndex = 11;
			this.lvwToolbars.View = System.Windows.Forms.View.Details;
			this.lvwToolbars.SelectedIndexChanged += new System.EventHandler(this.lvwToolbars_SelectedIndexChanged);
			this.lvwToolbars.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvwToolbars_ItemCheck);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Width = 260;
			// 
			// btnReset
			// 
			this.btnReset.Location = new System.Drawing.Point(280, 118);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(73, 23);
			this.btnReset.TabIndex = 9;
			this.btnReset.Text = "&Reset...";
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// btnNew
			// 
			this.btnNew.Location = new System.Drawing.Point(280, 28);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(73, 23);
			this.btnNew.TabIndex = 6;
			this.btnNew.Text = "&New...";
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// btnRename
			// 
			this.btnRename.Enabled = false;
			this.btnRename.Location = new System.Drawing.Point(280, 58);
			this.btnRename.Name = "btnRename";
			this.btnRename.Size = new System.Drawing.Size(73, 23);
			this.btnRename.TabIndex = 7;
			this.btnRename.Text = "Rena&me...";
			this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Enabled = false;
			this.btnDelete.Location = new System.Drawing.Point(280, 88);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(73, 23);
			this.btnDelete.TabIndex = 8;
			this.btnDelete.Text = "&Delete...";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// lblToolbars
			// 
			this.lblToolbars.AutoSize = true;
			this.lblToolbars.BackColor = System.Drawing.Color.Transparent;
			this.lblToolbars.Location = new System.Drawing.Point(8, 8);
			this.lblToolbars.Name = "lblToolbars";
			this.lblToolbars.Size = new System.Drawing.Size(51, 14);
			this.lblToolbars.TabIndex = 10;
			this.lblToolbars.Text = "&Toolbars:";
			// 
			// jtpCommands
			// 
			this.jtpCommands.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.btnModifySelection,
																					  this.lbCategories,
																					  this.lblCategories,
																					  this.lblInfo1,
																					  this.lblCommands,
																					  this.lbCommands,
																					  this.lblSelected,
																					  this.btnDescription});
			this.jtpCommands.Location = new System.Drawing.Point(1, 22);
			this.jtpCommands.Name = "jtpCommands";
			this.jtpCommands.Size = new System.Drawing.Size(360, 259);
			this.jtpCommands.TabIndex = 1;
			this.jtpCommands.Text = "Commands";
			// 
			// btnModifySelection
			// 
			this.btnModifySelection.Location = new System.Drawing.Point(116, 228);
			this.btnModifySelection.Name = "btnModifySelection";
			this.btnModifySelection.Size = new System.Drawing.Size(100, 24);
			this.btnModifySelection.TabIndex = 3;
			this.btnModifySelection.Text = "&Modify Selection";
			this.btnModifySelection.Click += new System.EventHandler(this.btnModifySelection_Click);
			// 
			// lbCategories
			// 
			this.lbCategories.Location = new System.Drawing.Point(8, 56);
			this.lbCategories.Name = "lbCategories";
			this.lbCategories.Size = new System.Drawing.Size(120, 147);
			this.lbCategories.TabIndex = 1;
			this.lbCategories.SelectedIndexChanged += new System.EventHandler(this.lbCategories_SelectedIndexChanged);
			// 
			// lblCategories
			// 
			this.lblCategories.AutoSize = true;
			this.lblCategories.BackColor = System.Drawing.Color.Transparent;
			this.lblCategories.Location = new System.Drawing.Point(8, 36);
			this.lblCategories.Name = "lblCategories";
			this.lblCategories.Size = new System.Drawing.Size(61, 14);
			this.lblCategories.TabIndex = 0;
			this.lblCategories.Text = "Ca&tegories:";
			// 
			// lblInfo1
			// 
			this.lblInfo1.BackColor = System.Drawing.Color.Transparent;
			this.lblInfo1.Location = new System.Drawing.Point(8, 4);
			this.lblInfo1.Name = "lblInfo1";
			this.lblInfo1.Size = new System.Drawing.Size(344, 32);
			this.lblInfo1.TabIndex = 0;
			this.lblInfo1.Text = "To modify or remove a UI element, select that element on this page, and drag it o" +
				"ut of the UI into this menu.  To restore the removed element, click Reset button" +
				" under the Toolbars menu, or on Toolbars tab.";
			// 
			// lblCommands
			// 
			this.lblCommands.AutoSize = true;
			this.lblCommands.BackColor = System.Drawing.Color.Transparent;
			this.lblCommands.Location = new System.Drawing.Point(144, 36);
			this.lblCommands.Name = "lblCommands";
			this.lblCommands.Size = new System.Drawing.Size(64, 14);
			this.lblCommands.TabIndex = 2;
			this.lblCommands.Text = "&Commands:";
			// 
			// lbCommands
			// 
			this.lbCommands.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.lbCommands.Location = new System.Drawing.Point(144, 56);
			this.lbCommands.Name = "lbCommands";
			this.lbCommands.Size = new System.Drawing.Size(208, 148);
			this.lbCommands.TabIndex = 1;
			this.lbCommands.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbCommands_MouseDown);
			this.lbCommands.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.lbCommands_MeasureItem);
			this.lbCommands.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbCommands_DrawItem);
			// 
			// lblSelected
			// 
			this.lblSelected.AutoSize = true;
			this.lblSelected.BackColor = System.Drawing.Color.Transparent;
			this.lblSelected.Location = new System.Drawing.Point(8, 208);
			this.lblSelected.Name = "lblSelected";
			this.lblSelected.Size = new System.Drawing.Size(103, 14);
			this.lblSelected.TabIndex = 0;
			this.lblSelected.Text = "Selected control(s):";
			// 
			// btnDescription
			// 
			this.btnDescription.Location = new System.Drawing.Point(8, 228);
			this.btnDescription.Name = "btnDescription";
			this.btnDescription.Size = new System.Drawing.Size(100, 24);
			this.btnDescription.TabIndex = 3;
			this.btnDescription.Text = "&Description";
			this.btnDescription.Click += new System.EventHandler(this.btnDescription_Click);
			// 
			// jtpOptions
			// 
			this.jtpOptions.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.chkAlwaysShow,
																					 this.lblAnimation,
																					 this.jcboAnimation,
																					 this.lblOther,
																					 this.btnResetUsageData,
																					 this.lblPersonalize,
																					 this.chkShowAfterDelay,
																					 this.chkLargeIcons,
																					 this.chkFontName,
																					 this.chkScreenTips,
																					 this.chkShortcutTips});
			this.jtpOptions.Location = new System.Drawing.Point(1, 22);
			this.jtpOptions.Name = "jtpOptions";
			this.jtpOptions.Size = new System.Drawing.Size(360, 259);
			this.jtpOptions.TabIndex = 2;
			this.jtpOptions.Text = "Options";
			// 
			// chkAlwaysShow
			// 
			this.chkAlwaysShow.BackColor = System.Drawing.Color.Transparent;
			this.chkAlwaysShow.Location = new System.Drawing.Point(20, 34);
			this.chkAlwaysShow.Name = "chkAlwaysShow";
			this.chkAlwaysShow.Size = new System.Drawing.Size(140, 16);
			this.chkAlwaysShow.TabIndex = 12;
			this.chkAlwaysShow.Text = "Always show &full menus";
			this.chkAlwaysShow.CheckedChanged += new System.EventHandler(this.chkAlwaysShow_CheckedChanged);
			// 
			// lblAnimation
			// 
			this.lblAnimation.AutoSize = true;
			this.lblAnimation.BackColor = System.Drawing.Color.Transparent;
			this.lblAnimation.Location = new System.Drawing.Point(8, 219);
			this.lblAnimation.Name = "lblAnimation";
			this.lblAnimation.Size = new System.Drawing.Size(93, 14);
			this.lblAnimation.TabIndex = 6;
			this.lblAnimation.Text = "Menu &animations:";
			// 
			// jcboAnimation
			// 
			this.jcboAnimation.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
			this.jcboAnimation.DropListFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.jcboAnimation.Location = new System.Drawing.Point(108, 216);
			this.jcboAnimation.Name = "jcboAnimation";
			this.jcboAnimation.Size = new System.Drawing.Size(148, 21);
			this.jcboAnimation.TabIndex = 5;
			this.jcboAnimation.SelectedValueChanged += new System.EventHandler(this.jcboAnimation_SelectedValueChanged);
			// 
			// lblOther
			// 
			this.lblOther.AutoSize = true;
			this.lblOther.BackColor = System.Drawing.Color.Transparent;
			this.lblOther.Location = new System.Drawing.Point(4, 108);
			this.lblOther.Name = "lblOther";
			this.lblOther.Size = new System.Drawing.Size(32, 14);
			this.lblOther.TabIndex = 4;
			this.lblOther.Text = "Other";
			// 
			// btnResetUsageData
			// 
			this.btnResetUsageData.Location = new System.Drawing.Point(20, 74);
			this.btnResetUsageData.Name = "btnResetUsageData";
			this.btnResetUsageData.Size = new System.Drawing.Size(216, 24);
			this.btnResetUsageData.TabIndex = 5;
			this.btnResetUsageData.Text = "R&eset My Usage Data";
			this.btnResetUsageData.Click += new System.EventHandler(this.btnResetUsageData_Click);
			// 
			// lblPersonalize
			// 
			this.lblPersonalize.AutoSize = true;
			this.lblPersonalize.BackColor = System.Drawing.Color.Transparent;
			this.lblPersonalize.Location = new System.Drawing.Point(4, 12);
			this.lblPersonalize.Name = "lblPersonalize";
			this.lblPersonalize.Size = new System.Drawing.Size(171, 14);
			this.lblPersonalize.TabIndex = 0;
			this.lblPersonalize.Text = "Personalized Menus and Toolbars";
			// 
			// chkShowAfterDelay
			// 
			this.chkShowAfterDelay.BackColor = System.Drawing.Color.Transparent;
			this.chkShowAfterDelay.Location = new System.Drawing.Point(36, 54);
			this.chkShowAfterDelay.Name = "chkShowAfterDelay";
			this.chkShowAfterDelay.Size = new System.Drawing.Size(200, 16);
			this.chkShowAfterDelay.TabIndex = 12;
			this.chkShowAfterDelay.Text = "Show full menus after a short &delay";
			this.chkShowAfterDelay.CheckedChanged += new System.EventHandler(this.chkShowAfterDelay_CheckedChanged);
			// 
			// chkLargeIcons
			// 
			this.chkLargeIcons.BackColor = System.Drawing.Color.Transparent;
			this.chkLargeIcons.Location = new System.Drawing.Point(20, 132);
			this.chkLargeIcons.Name = "chkLargeIcons";
			this.chkLargeIcons.Size = new System.Drawing.Size(84, 16);
			this.chkLargeIcons.TabIndex = 12;
			this.chkLargeIcons.Text = "&Large icons";
			this.chkLargeIcons.CheckedChanged += new System.EventHandler(this.chkLargeIcons_CheckedChanged);
			// 
			// chkFontName
			// 
			this.chkFontName.BackColor = System.Drawing.Color.Transparent;
			this.chkFontName.Location = new System.Drawing.Point(20, 153);
			this.chkFontName.Name = "chkFontName";
			this.chkFontName.Size = new System.Drawing.Size(160, 16);
			this.chkFontName.TabIndex = 12;
			this.chkFontName.Text = "&List font names in their font";
			this.chkFontName.CheckedChanged += new System.EventHandler(this.chkFontName_CheckedChanged);
			// 
			// chkScreenTips
			// 
			this.chkScreenTips.BackColor = System.Drawing.Color.Transparent;
			this.chkScreenTips.Location = new System.Drawing.Point(20, 174);
			this.chkScreenTips.Name = "chkScreenTips";
			this.chkScreenTips.Size = new System.Drawing.Size(168, 16);
			this.chkScreenTips.TabIndex = 12;
			this.chkScreenTips.Text = "Sho&w Screen Tips on toolbars";
			this.chkScreenTips.CheckedChanged += new System.EventHandler(this.chkScreenTips_CheckedChanged);
			// 
			// chkShortcutTips
			// 
			this.chkShortcutTips.BackColor = System.Drawing.Color.Transparent;
			this.chkShortcutTips.Location = new System.Drawing.Point(40, 195);
			this.chkShortcutTips.Name = "chkShortcutTips";
			this.chkShortcutTips.Size = new System.Drawing.Size(192, 16);
			this.chkShortcutTips.TabIndex = 12;
			this.chkShortcutTips.Text = "Show s&hortcut keys in Screen Tips";
			this.chkShortcutTips.CheckedChanged += new System.EventHandler(this.chkShortcutTips_CheckedChanged);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(296, 304);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnKeyboard
			// 
			this.btnKeyboard.Location = new System.Drawing.Point(212, 304);
			this.btnKeyboard.Name = "btnKeyboard";
			this.btnKeyboard.Size = new System.Drawing.Size(76, 23);
			this.btnKeyboard.TabIndex = 2;
			this.btnKeyboard.Text = "Key&board...";
			this.btnKeyboard.Click += new System.EventHandler(this.btnKeyboard_Click);
			// 
			// CustomizeForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(377, 332);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.janusTab,
																		  this.btnClose,
																		  this.btnKeyboard});
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CustomizeForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Customize";
			((System.ComponentModel.ISupportInitialize)(this.janusTab)).EndInit();
			this.janusTab.ResumeLayout(false);
			this.jtpToolbars.ResumeLayout(false);
			this.jtpCommands.ResumeLayout(false);
			this.jtpOptions.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		protected override void WndProc(ref Message m)
		{
			// Application activation changes close the description popup; when WParam is zero,
			// meaning the application is losing activation, every bar's drag-drop overlay is
			// cleared by passing null to OnDragDropOverlayed.
			if(m.Msg == WM.ACTIVATEAPP)
			{
				if(pop!=null)
					KillPopUpForm();
				
				if(m.WParam == IntPtr.Zero)
				{
					foreach(UICommandBar bar in this.CommandManager.CommandBars)
						bar.OnDragDropOverlayed(null);
				}
					
			}
			base.WndProc (ref m);
		}
		internal UICommandCollection CommandCollectionToEdit
		{
			get
			{
				// Built once and reused. Without a parent manager it is the manager's own live
				// Commands collection; with one it is a separate merge, this manager's commands
				// first and then each parent command whose Key this manager does not define. For
				// example own keys A, B and parent keys A, C give A (own), B, C (parent). The
				// merged copy is not rebuilt when either manager's commands change later.
				if(this.filteredCommandCollection != null)
					return filteredCommandCollection;
				else
					if(this.uiCommandManager.Parent == null)
					filteredCommandCollection = uiCommandManager.Commands;
				else
				{
					filteredCommandCollection =  new UICommandCollection(this.uiCommandManager);

					// handling the overridden commands.

					foreach(UICommand cmd in	this.CommandManager.Commands )
					{
						filteredCommandCollection.AddInternal(cmd);
					}
				
					foreach(UICommand cmd in this.CommandManager.Parent.Commands)
					{
						// skip the parent commands overridden by this manager.
						if(this.CommandManager.Commands.GetCommandByKey(cmd.Key)==null)
						filteredCommandCollection.AddInternal(cmd);
					}

				
				}

				return this.filteredCommandCollection;
			}

		}
		/// <summary>
		/// Each of these localizable captions replaces the English default of its animation combo
		/// entry, or of the All Commands category entry for AllCommandsText, but only when
		/// non-empty; they are read in OnLoad, so they must be set before the form loads.
		/// </summary>
		[Localizable(true),
		DefaultValue(""),
		Description("Represents the text for the System option in the AnimationStyle combo.")]
		public string AnimationTextSystem
		{
			get
			{
				return animationTextSystem;
			}
			set
			{
				animationTextSystem = value;
			}
		}

		[Localizable(true),
		DefaultValue(""),
		Description("Represents the text for the Fade option in the AnimationStyle combo.")	]
		public string AnimationTextFade
		{
			get
			{
				return animationTextFade;
			}
			set
			{
				animationTextFade = value;
			}
		}
		[Localizable(true),
		DefaultValue(""),
		Description("Represents the text for the None option in the AnimationStyle combo.")]
		public string AnimationTextNone
		{
			get
			{
				return animationTextNone;
			}
			set
			{
				animationTextNone = value;
			}
		}
		[Localizable(true),
		DefaultValue(""),
		Description("Represents the text for the Slide option in the AnimationStyle combo.")]
		public string AnimationTextSlide
		{
			get
			{
				return animationTextSlide;
			}
			set
			{
				animationTextSlide = value;
			}
		}
		[Localizable(true),
		DefaultValue(""),
		Description("Represents the text for the All Commands item in the categories list box.")	]
		public string AllCommandsText
		{
			get
			{
				return allCommandsText;
			}
			set
			{
				allCommandsText = value;
			}
		}
		[Localizable(true),
		DefaultValue(""),
		Description("Represents the text for the Unfold option in the AnimationStyle combo.")	]
		public string AnimationTextUnfold
		{
			get
			{
				return animationTextUnfold;
			}
			set
			{
				animationTextUnfold = value;
			}
		}
		[Localizable(true),
		DefaultValue(""),
		Description("Represents the text for the Random option in the AnimationStyle combo.")]
		public string AnimationTextRandom
		{
			get
			{
				return animationTextRandom;
			}
			set
			{
				animationTextRandom = value;
			}
		}

		internal UICommandCategoryCollection FilteredCategories
		{
			get
			{
				// Same caching and merge rule as CommandCollectionToEdit, matched by CategoryName:
				// own categories first, then parent categories whose name this manager lacks.
				if(this.filteredCategories != null)
					return this.filteredCategories;
				else if(this.uiCommandManager.Parent == null)
					this.filteredCategories = this.uiCommandManager.Categories;
				else 
				{
					// create a new category collection. 
					this.filteredCategories = new UICommandCategoryCollection(this.uiCommandManager);
					foreach(UICommandCategory cat in CommandManager.Categories)
						this.filteredCategories.Add(cat);


					foreach(UICommandCategory cat in this.CommandManager.Parent.Categories)
					{
						// skip the parent categories this manager already has.
						if(!CommandManager.Categories.Contains(cat.CategoryName))
							this.filteredCategories.Add(cat);
					}
				}

				return this.filteredCategories;

			}
		}
		[Browsable(false)]
		public UICommandManager CommandManager
		{
			get { return uiCommandManager; }
		}

		/// <summary>
		/// Must be called before the form is shown, since OnLoad and every handler read
		/// CommandManager. Both selection buttons start disabled until uiManager_CommandChanged
		/// reports a selected command. Setting the check boxes may raise their CheckedChanged
		/// handlers, which write the same values back to the manager and set the Enabled state of
		/// the dependent boxes. chkShowAfterDelay is checked for any delay of zero or more, and its
		/// handler leaves such a delay unchanged.
		/// </summary>
		internal void Bind(UICommandManager uiManager)
		{
			uiCommandManager = uiManager;
			uiCommandManager.UICommandChanged+= new EventHandler(uiManager_CommandChanged);
			this.btnModifySelection.Enabled = false;
			btnDescription.Enabled = false;
			chkFontName.Checked = this.CommandManager.UseFontInFontNames;
			chkLargeIcons.Checked = this.CommandManager.View == View.LargeIcons;
			chkScreenTips.Checked = this.CommandManager.ShowToolTips;
			chkAlwaysShow.Checked = this.CommandManager.AlwaysShowFullMenus;
			chkShowAfterDelay.Checked = (this.CommandManager.ShowFullMenuDelay>= 0);
			chkShortcutTips.Checked = this.CommandManager.ShowShortcutInToolTips;
			SetUIStyle(uiManager.UseThemes);

		}

		/// <summary>
		/// Passes the manager's theme flag to each themed control; the standard labels, list boxes
		/// and list view take no theme setting.
		/// </summary>
		private void SetUIStyle(bool useThemes)
		{
			btnClose.UseThemes = useThemes;
			btnDelete.UseThemes = useThemes;
			btnDescription.UseThemes = useThemes;
			btnKeyboard.UseThemes = useThemes;
			btnModifySelection.UseThemes = useThemes;
			btnNew.UseThemes = useThemes;
			btnRename.UseThemes = useThemes;
			btnReset.UseThemes = useThemes;
			btnResetUsageData.UseThemes = useThemes;
			chkAlwaysShow.UseThemes = useThemes;
			chkFontName.UseThemes = useThemes;
			chkLargeIcons.UseThemes = useThemes;
			chkScreenTips.UseThemes = useThemes;
			chkShortcutTips.UseThemes = useThemes;
			chkShowAfterDelay.UseThemes = useThemes;
			janusTab.UseThemes = useThemes;
			jcboAnimation.UseThemes = useThemes;
		}

		private void uiManager_CommandChanged(object sender, EventArgs e)
		{
			// An open description popup is closed first because it showed the previously selected
			// command's text; both buttons act on SelectedCommand, so they are enabled exactly
			// when one exists.
			this.KillPopUpForm();
			if(this.uiCommandManager.SelectedCommand != null)
			{
				btnModifySelection.Enabled = true;
				btnDescription.Enabled = true;
			}
			else
			{
				btnModifySelection.Enabled = false;
				btnDescription.Enabled = false;
			}
		}

        protected override void OnLoad(EventArgs e)
		{
            

			// In design mode this returns before base.OnLoad, so the Load event is not raised and
			// no manager data is read.
			if(DesignMode)
				return;
			
			base.OnLoad (e);
			lsmItems = new ControlItemCollection(lbCommands);
			lbCommands.BackColor = SystemColors.Control;

			if(CommandManager != null)
			{
				paintInfo = new JNSCG(CommandManager);
				CommandManager.CommandBarAdded += new  CommandBarEventHandler(CommandManager_CommandBarAdded);
				CommandManager.CommandBarRemoved += new CommandBarEventHandler(CommandManager_CommandBarRemoved);
				

				// Each row keeps its bar in Tag; the toolbar handlers below reach bars only
				// through that tag.
				foreach(UICommandBar bar in CommandManager.CommandBars)
				{
					bar.VisibleChanged += new EventHandler(onCommandBarVisibleChanged);
					ListViewItem item = new ListViewItem(bar.Text);
					item.Checked = bar.Visible;
					item.Tag = bar;
					lvwToolbars.Items.Add(item);
				}

				lbCategories.DisplayMember = "Text";
				lbCategories.ValueMember = "Object";
				// The first category entry wraps a null object; lbCategories_SelectedIndexChanged
				// passes that null to PersonalizeCategory, which then lists every command.
				string text = "All Commands";
				if(allCommandsText.Length> 0)
					text =allCommandsText;
				NamedObject on = new NamedObject(null,text);
				lbCategories.Items.Add(on);

				foreach(UICommandCategory cat in FilteredCategories)
				{
					on = new NamedObject(cat,cat.CategoryName);
					lbCategories.Items.Add(on);
				}

				// Selecting index 0 raises SelectedIndexChanged and fills lbCommands at once,
				// which is why lsmItems and paintInfo have to exist before this line.
				lbCategories.SelectedIndex = 0;
				// The dialog is owned by the form that contains the manager's container control.
				this.Owner = DrawingHelper.FindParentForm(CommandManager.ContainerControl);

			}
			// Selecting the first bar runs lvwToolbars_SelectedIndexChanged to set up the Rename,
			// Delete and Reset buttons.
			if(lvwToolbars.Items.Count> 0)
			lvwToolbars.Items[0].Selected = true;
			InitializeAnimationCombo();
		}


		/// <summary>
		/// Adds the six animation styles in a fixed order, Fade, None, Random, Slide, System,
		/// Unfold, each with its override caption or English default, then selects the manager's
		/// current MenuAnimation; that selection can raise jcboAnimation_SelectedValueChanged,
		/// which writes the same value back.
		/// </summary>
		private void InitializeAnimationCombo()
		{
			UIComboBoxItem item = null;
			item = new UIComboBoxItem(DropDownAnimation.Fade);
			if(	this.AnimationTextFade.Length >0 )
				item.Text = AnimationTextFade;
			else
				item.Text = "Fade";					
			this.jcboAnimation.Items.Add(item);
			item = new UIComboBoxItem(DropDownAnimation.None);
			if(	this.AnimationTextNone.Length >0 )	
				item.Text = AnimationTextNone;
			else
				item.Text = "None";
			this.jcboAnimation.Items.Add(item);
			item = new UIComboBoxItem(DropDownAnimation.Random);
			if(	AnimationTextRandom.Length >0 )	
				item.Text = AnimationTextRandom;
			else
				item.Text = "Random";
			this.jcboAnimation.Items.Add(item);
			item = new UIComboBoxItem(DropDownAnimation.Slide);
			if(	this.AnimationTextSlide.Length >0 )	
				item.Text=AnimationTextSlide;
			else
				item.Text="Slide";
			this.jcboAnimation.Items.Add(item);
			item = new UIComboBoxItem(DropDownAnimation.System);
			if(AnimationTextSystem.Length >0 )	
				item.Text = AnimationTextSystem;
			else
				item.Text = "System";
			this.jcboAnimation.Items.Add(item);
			item = new UIComboBoxItem(DropDownAnimation.Unfold);
			if(AnimationTextUnfold.Length >0 )	
				item.Text =AnimationTextUnfold;
			else
				item.Text = "Unfold";
			this.jcboAnimation.Items.Add(item);
			jcboAnimation.SelectedValue = this.CommandManager.MenuAnimation;
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();        
		}

		/// <summary>
		/// Refreshes each row's caption from the bar in its Tag; rows are neither added nor removed
		/// here.
		/// </summary>
		internal void UpdateToolbars()
		{
			if(lvwToolbars != null)
			{
				for(int i=0;i<lvwToolbars.Items.Count;i++)
				{
					ListViewItem li = lvwToolbars.Items[i];
					UICommandBar bar = (UICommandBar)li.Tag;
					li.Text = bar.Text;
				}
			}
		}

		private void onCommandBarVisibleChanged(object sender,  EventArgs e)
		{
			// The list may already be disposed when a bar raises this. Checked is written only
			// when it differs, because setting it raises lvwToolbars_ItemCheck, which sets the
			// bar's Visible again.
			if(lvwToolbars != null && !lvwToolbars.IsDisposed)
			{
				for(int i=0;i<lvwToolbars.Items.Count;i++)
				{
					ListViewItem li = lvwToolbars.Items[i];
					if(li.Tag == sender)
					{
						UICommandBar bar = (UICommandBar)li.Tag;
						if(li.Checked != bar.Visible)
							li.Checked = bar.Visible;
					}
				}
			}
		}

		private void CommandManager_CommandBarAdded(object sender, CommandBarEventArgs e)
		{
			// The VisibleChanged subscription is added whether or not the list still exists;
			// Dispose and CommandManager_CommandBarRemoved detach it.
			ListViewItem  item = new ListViewItem(e.CommandBar.Text);
			item.Checked = e.CommandBar.Visible;
			item.Tag = e.CommandBar;
			if(lvwToolbars != null && !lvwToolbars.IsDisposed)
			{
				this.lvwToolbars.Items.Add(item);
			}
			e.CommandBar.VisibleChanged+=new EventHandler(onCommandBarVisibleChanged);

		}

		private void CommandManager_CommandBarRemoved(object sender, CommandBarEventArgs e)
		{
			// Only the first row tagged with the removed bar is deleted, and the loop breaks right
			// after, so the collection is not enumerated further once it has changed.
			e.CommandBar.VisibleChanged -= new EventHandler(onCommandBarVisibleChanged);
			if(lvwToolbars != null && !lvwToolbars.IsDisposed)
			{
				foreach(ListViewItem item in lvwToolbars.Items )
				{
					if(item.Tag == e.CommandBar)
					{
						lvwToolbars.Items.Remove(item);
						break;
					}
				}
			}
		}

		private void btnNew_Click(object sender, EventArgs e)
		{
			// EditToolBar gets null here, whereas btnRename_Click passes the selected bar.
			CommandManager.EditToolBar(null);
			
		}

		private void btnRename_Click(object sender, EventArgs e)
		{
			if(lvwToolbars.SelectedItems.Count > 0 && lvwToolbars.SelectedItems[0].Tag is UICommandBar)
			{
				UICommandBar bar = (UICommandBar)lvwToolbars.SelectedItems[0].Tag;
				CommandManager.EditToolBar(bar);
			}
		}

		private void btnReset_Click(object sender, EventArgs e)
		{
			if(this.lvwToolbars.SelectedItems.Count > 0 && this.lvwToolbars.SelectedItems[0].Tag is UICommandBar)
			{

				DialogResult result;

				UICommandBar bar = (UICommandBar)lvwToolbars.SelectedItems[0].Tag;
				// The warning text may hold a {0} placeholder, filled with the bar's caption; for
				// example "Reset {0}?" with a bar named "Standard" shows "Reset Standard?".
				// Without a placeholder the text is shown unformatted. The box title is the
				// manager form's text, or empty when there is no form.
				string resetToolBarMessage = this.uiCommandManager.BuiltInTexts[CommandsBuiltInText.ResetToolBarWarning];
				string message = "";
				if(CommandManager.Form != null)
				message = CommandManager.Form.Text;
				
				if(resetToolBarMessage.IndexOf("{0}")>= 0)
					result =  MessageBox.Show(this,String.Format(resetToolBarMessage,bar.Text),message,MessageBoxButtons.OKCancel,MessageBoxIcon.Warning);
				else
					result =  MessageBox.Show(this,resetToolBarMessage,message,MessageBoxButtons.OKCancel,MessageBoxIcon.Warning);
			
				// Only OK resets the bar's commands; Cancel leaves it untouched.
				if(result == DialogResult.OK)
					bar.ResetCommands();
			}
			
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			if(lvwToolbars.SelectedItems.Count > 0 && lvwToolbars.SelectedItems[0].Tag is UICommandBar)
			{
				UICommandBar bar = (UICommandBar)lvwToolbars.SelectedItems[0].Tag;
				CommandManager.CommandBars.Remove(bar);
			}
		}

		private void btnResetUsageData_Click(object sender, EventArgs e)
		{
			string resetUsageDataMessage  = this.uiCommandManager.BuiltInTexts[CommandsBuiltInText.ResetUsageDataMessage];
			string message = "";
			if(CommandManager.Form != null)
				message = CommandManager.Form.Text;
			// Usage data is reset only on Yes.
			DialogResult result = MessageBox.Show(this,resetUsageDataMessage,message,MessageBoxButtons.YesNo,MessageBoxIcon.Warning);
			if(result == DialogResult.Yes)
				CommandManager.ResetUsageData();
		}

		private void btnKeyboard_Click(object sender, EventArgs e)
		{
			CommandManager.ShowKeyboardCustomizationDialog();
		}

		private void chkAlwaysShow_CheckedChanged(object sender, EventArgs e)
		{
			// The delay option is disabled while full menus are always shown; its own checked
			// state and the stored delay are kept.
			uiCommandManager.AlwaysShowFullMenus = chkAlwaysShow.Checked;
			if(chkAlwaysShow.Checked)
				this.chkShowAfterDelay.Enabled = false;
			else
				this.chkShowAfterDelay.Enabled = true;
			
		}

		private void chkShowAfterDelay_CheckedChanged(object sender, EventArgs e)
		{
			// Checked means a delay of 5000, in the manager's units, unless a delay is already set; unchecked stores -1.
			if(chkShowAfterDelay.Checked)
			{
				if(CommandManager.ShowFullMenuDelay < 0)
					CommandManager.ShowFullMenuDelay = 5000;
			}
			else
				CommandManager.ShowFullMenuDelay = -1;
		
		}

		private void chkLargeIcons_CheckedChanged(object sender, EventArgs e)
		{
			// Unchecking always selects SmallIcons, not whatever view was set before.
			if(chkLargeIcons.Checked)
				CommandManager.View = View.LargeIcons;
			else
				CommandManager.View = View.SmallIcons;
		
		}

		private void chkShortcutTips_CheckedChanged(object sender, EventArgs e)
		{
			CommandManager.ShowShortcutInToolTips = chkShortcutTips.Checked;
		}

		private void chkFontName_CheckedChanged(object sender, EventArgs e)
		{
			CommandManager.UseFontInFontNames = chkFontName.Checked;
			
		}

		private void chkScreenTips_CheckedChanged(object sender, EventArgs e)
		{
			// The shortcut option is editable only while screen tips are on; its stored value is
			// left as is when it is disabled.
			CommandManager.ShowToolTips = chkScreenTips.Checked;
			if(chkScreenTips.Checked)
			{
				chkShortcutTips.Enabled = true;
			}
			else
			{
				chkShortcutTips.Enabled = false;
			}
		}

		private void jcboAnimation_SelectedValueChanged(object sender, EventArgs e)
		{
			// Each combo item carries its DropDownAnimation value, so the cast recovers the enum
			// member directly.
			CommandManager.MenuAnimation = (DropDownAnimation)jcboAnimation.SelectedItem.Value;

		}


		private void lvwToolbars_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Rename and Delete are switched on here only for bars that allow it, and all three
			// buttons go off when nothing is selected. Reset needs the bar's command UI elements
			// to exist and updates not to be suppressed.
			if(lvwToolbars.SelectedItems.Count > 0)
			{
				if(lvwToolbars.SelectedItems[0].Tag is UICommandBar)
				{
					UICommandBar bar = (UICommandBar)lvwToolbars.SelectedItems[0].Tag;
					if (bar.AllowDelete)
						btnDelete.Enabled = true;
					if(bar.AllowRename)
						btnRename.Enabled = true;
					if(bar.Commands.UIElements!= null && !bar.Commands.SuppressUpdate)
					{
						btnReset.Enabled = true;
					}
					else
						btnReset.Enabled = false;
				}
			}
			else
			{
				btnRename.Enabled = false;
				btnDelete.Enabled = false;
				btnReset.Enabled = false;


			}
		}

		private void lvwToolbars_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// Unchecking hides the bar only when CanHide is true; checking makes it visible. In
			// both cases the row is then focused and selected, which can run
			// lvwToolbars_SelectedIndexChanged.
			UICommandBar bar = (UICommandBar)lvwToolbars.Items[e.Index].Tag;
			if(e.NewValue != CheckState.Checked)
			{
				if(bar.CanHide)
					bar.Visible = false;
			}
			else
				bar.Visible = (e.NewValue ==CheckState.Checked);
				ListViewItem toLV = lvwToolbars.Items[e.Index];
				toLV.Focused = true;
				toLV.Selected = true;
			
		}
	
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{


			// Stops the message loop before closing proceeds.
			killFloatingThread = true;
			base.OnClosing (e);


			// After the Closing handlers run, focus goes back to the manager's form. Activate runs
			// under an asserted UIPermission for all windows, so callers higher up the stack
			// without that permission do not block it, and RevertAssert in finally keeps the
			// assertion from outliving the call.
			if(this.CommandManager.Form != null)
			{
				UIPermission u = new UIPermission( UIPermissionWindow.AllWindows );
				u.Assert();
                try
                {
                    uiCommandManager.Form.Activate();
                }
                finally
                {
                    UIPermission.RevertAssert();
                }
			}
		}

		private Janus.Windows.UI.VisualStyle Style
		{
			get
			{
				return this.CommandManager.VisualStyle;		
			}
		}


		private void lbCommands_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// Each item is painted into a bitmap the size of its bounds at origin 0,0, then copied
			// to the list in one DrawImage call. Pressed follows the list selection and
			// InCustomizeList marks the item as drawn in this list. Objects disposed in the try
			// block are set to null so finally does not dispose them a second time.
			Bitmap offscreen = null;
			System.Drawing.Graphics g = null;
			try
			{
				offscreen = new Bitmap(e.Bounds.Width,e.Bounds.Height);
				g = Graphics.FromImage(offscreen);

				CommandItem updateParams = (CommandItem)lsmItems.GetItem(e.Index);
				updateParams.Pressed = (e.State & DrawItemState.Selected) != 0;
				updateParams.InCustomizeList = true;

				this.paintInfo.Paint(g,updateParams,new Rectangle(0,0,offscreen.Width,offscreen.Height));
				e.Graphics.DrawImage(offscreen,e.Bounds,0,0,offscreen.Width,offscreen.Height,GraphicsUnit.Pixel);
				g.Dispose();
				g = null;
				offscreen.Dispose();
				offscreen = null;
			}
			catch{}
			finally
			{
				if(g != null)
					g.Dispose();
				if(offscreen != null)
					offscreen.Dispose();
			}
			
		}

		private void lbCommands_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			try
			{
				// Builds the paint data while the item is measured: the shortcut text is the
				// formatted shortcut, or the command Key when the command has none, and the height
				// comes from paintInfo for the list's font.
				UICommand cmd = (UICommand)lbCommands.Items[e.Index];
				CommandItem jnscl = new CommandItem(cmd,cmd.Text);
				jnscl.theShortcut = JanusShortcutHandler.GetShortcutString(cmd.Shortcut);
				if(jnscl.theShortcut.Length == 0)
					jnscl.theShortcut = jnscl.Command.Key;

				e.ItemHeight = this.paintInfo.GetItemHeight(cmd,this.lbCommands.Font);
				lsmItems.Add(jnscl);
			}
			catch{}

		}

		private void lbCommands_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Dragging starts from the current SelectedIndex. Any bar still held from an earlier
			// drag is released first, which clears its hot command and overlay before the new
			// DragOperation begins.
			if(this.lbCommands.SelectedIndex>= 0)
			{
				// release the bar that receives the drag events.
				this.SetBarToReceivedDragEvents(null);

				UICommand cmd = (UICommand)lbCommands.Items[this.lbCommands.SelectedIndex];
				if(cmd!= null)
				{
					DragOperation drag = new DragOperation(uiCommandManager,cmd);
					drag.DragStart();
				}
			}
		}

		/// <summary>
		/// Overrides <see cref="Control.ProcessDialogKey">Control.ProcessDialogKey</see>.
		/// Processes a dialog key. This method is called
		/// during message preprocessing to handle dialog characters, such
		/// as TAB, RETURN, ESC, and arrow keys.
		/// </summary>
		/// <param name="keyData">Specified the key code and any combination of modifiers.</param>
		/// <returns>true if the keyData was processed; otherwise false.</returns>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Escape closes the dialog directly; no CancelButton is set on this form.
			if(keyData == Keys.Escape)
			{
				Close();
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}
		internal UICommandBar BarToReceivedDragEvents
		{
			get
			{
				return this._comemntBarForUI;
			}
		}

		/// <summary>
		/// Changing the bar first clears the old bar's hot command and drag-drop overlay. Assigning
		/// the same bar again does nothing, and null releases the current one.
		/// </summary>
		internal void SetBarToReceivedDragEvents(UICommandBar value)
		{
			if(this._comemntBarForUI != value)
			{
				if(this._comemntBarForUI != null)
				{
					_comemntBarForUI.SetHotCommand(null);
					_comemntBarForUI.OnDragDropOverlayed(null);
				}
				this._comemntBarForUI = value;
			}
		}

		/// <summary>
		/// A window belongs to the dialog when it is a child of the form, the animation combo's
		/// drop-down window, or one of the manager's associated popup forms. The message loop
		/// treats messages for such windows as its own.
		/// </summary>
		private bool IsParentOf(IntPtr hWnd)
		{
			if(BRARORA.isChildOf(Handle,hWnd))
				return true;

			if(this.jcboAnimation.DropWindowHandle == hWnd)
				return true;

			return  IsParentToAComboForm(hWnd);
		}

		private bool IsParentToAComboForm(IntPtr hWnd)
		{
			foreach(PopupMenuControl winForm in this.uiCommandManager.AssociatedPopupForms)
			{
				if(winForm.Handle == hWnd)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Scans the bars for a floating mini frame whose caption rectangle, in that bar's client
		/// coordinates, contains the cursor; the first match ends the scan. Over a caption it sets
		/// the cursor with id 32646, once, guarded by hCursor. Anywhere else it sets the cursor
		/// with id 32512 and clears hCursor.
		/// </summary>
		void SetCursorFloating()
		{
			System.Drawing.Point pt;
			foreach(UICommandBar bar in this.uiCommandManager.CommandBars)
			{
				pt = bar.PointToClient(Cursor.Position);

				if(bar.FloatingMiniFrame != null  &&  bar.FloatingMiniFrame.captionRect.Contains(pt))
				{
					if(hCursor == IntPtr.Zero)
					{
						hCursor = BRARORA.SetCursor(BRARORA.LoadCursor(IntPtr.Zero,32646));
					}
					return;
				}
			}
			// change back to normal. imporatnt to in case this form is closed
			// while we are customizing.
			BRARORA.SetCursor(BRARORA.LoadCursor(IntPtr.Zero,32512));
			hCursor = IntPtr.Zero;
		}

		/// <summary>
		/// Each pass waits on synchGetMessage, then drains queued messages one by one with
		/// synchPeekMessage and decides for each whether to discard it or to dispatch it. Messages
		/// for windows outside the dialog lose their input. Messages for the form while the cursor
		/// is outside it, or over another window, drive the drag on the command bars, and button
		/// releases close the description popup.
		/// </summary>
		internal void SetDraggingMessageLoop()
		{
			try
			{
				System.Drawing.Point pt;
                BRARORA.MSG _msg;
                _msg = new BRARORA.MSG();
				while (!killFloatingThread)
				{
					if(!BRARORA.synchGetMessage())
					{
						continue;
					}

					// killFloatingThread is checked again per message, so a close during a batch
					// stops dispatching at once.
					while( !killFloatingThread && BRARORA.synchPeekMessage(ref _msg,0,0,0,0) )
					{
						bool shouldTakeNoAction = false;
						bool messageAlreadyRemoved = false;
						// Messages for windows that are neither this form nor part of it have
						// their mouse, key and non-client input swallowed; any message type not
						// listed passes through unchanged.
						if(this.Handle != _msg.hwnd && !this.IsParentOf(_msg.hwnd))
							// some other form is now focused.
						{
							switch(_msg.message )
							{
								// eat  this while we are customizing
								case WM.SETCURSOR:
								case WM.NCLBUTTONDOWN:
								case WM.NCLBUTTONUP:
								case WM.NCRBUTTONDOWN:
								case WM.NCRBUTTONUP:
								case WM.NCMBUTTONDOWN:
								case WM.NCMBUTTONUP:
								case WM.NCXBUTTONDOWN:
								case WM.NCXBUTTONUP:
								case WM.SYSKEYDOWN:
								case WM.SYSKEYUP:
									shouldTakeNoAction = true;
									break;
								// A mouse move elsewhere updates the caption cursor and calls
								// SetFormForeground with true before being swallowed.
								case WM.MOUSEMOVE:
									this.SetCursorFloating();
									shouldTakeNoAction = true;
									DrawingHelper.SetFormForeground(this,true);
									break;
								case WM.KEYUP:
								case WM.KEYDOWN:									
									shouldTakeNoAction = true;
									break;
								case WM.LBUTTONUP:
								case WM.LBUTTONDOWN:
								case WM.RBUTTONUP:
								case WM.RBUTTONDOWN:
								case WM.MBUTTONUP:
								case WM.MBUTTONDOWN:
								case WM.XBUTTONUP:
								case WM.XBUTTONDOWN:
									shouldTakeNoAction = true;
									break;
							}
						}
						else 
						{
							// For the form itself the cursor position decides: input counts as
							// drag input when the cursor is outside the form's bounds or the
							// window under it is neither the form nor one of its children.
							if(this.Handle == _msg.hwnd)
							{
								System.Drawing.Point pt2 = Cursor.Position;
								IntPtr winPoint = BRARORA.WindowFromPoint(new BRARORA.POINTAPI() { x = pt2.X, y = pt2.Y });
								bool useThisRoutineMsg =  winPoint == Handle  ||  BRARORA.isChildOf(Handle,winPoint);
								// mouse is way out the form. 
								if( !Bounds.Contains(pt2) || !useThisRoutineMsg)
								{
									switch(_msg.message)
									{
										case WM.NCLBUTTONDOWN:
										case WM.NCRBUTTONDOWN:
										case WM.NCMBUTTONDOWN:
										case WM.NCXBUTTONDOWN:
										case WM.MBUTTONDOWN:
										case WM.XBUTTONDOWN:
											shouldTakeNoAction = true;
											break;
										// Any button release ends the active bar's DragOperation,
										// if there is one, and is swallowed.
										case WM.NCLBUTTONUP:
										case WM.NCRBUTTONUP:
										case WM.NCMBUTTONUP:
										case WM.NCXBUTTONUP:
										case WM.LBUTTONUP:
										case WM.RBUTTONUP:
										case WM.MBUTTONUP:
										case WM.XBUTTONUP:
											if((this.BarToReceivedDragEvents!= null) && (this.BarToReceivedDragEvents.DragOperation != null))
												this.BarToReceivedDragEvents.DragOperation.End();
											shouldTakeNoAction = true;
											break;
										case WM.MOUSEMOVE:
										{
											// With an active drag the move is forwarded to it and
											// then dispatched normally, because this break skips
											// setting shouldTakeNoAction.
											if(this.BarToReceivedDragEvents != null && this.BarToReceivedDragEvents.DragOperation != null)
											{
												this.BarToReceivedDragEvents.DragOperation.MouseMove(Cursor.Position);
												break;
											}
											shouldTakeNoAction = true;
											// Without a drag, a move over an associated popup form
											// is dispatched after SetFormForeground with false,
											// unless the popup control's HitTest claims the point.
											// A claimed point, or a point over no popup, is
											// swallowed after updating the cursor and calling
											// SetFormForeground with true.
											foreach(PopupMenuControl form in this.uiCommandManager.AssociatedPopupForms)
											{
												if(form.Bounds.Contains(pt2))
												{
													if(form.GetPopupControl().HitTest(pt2))
														break;
													DrawingHelper.SetFormForeground(this,false);
													shouldTakeNoAction = false;
													break;
												}
											}
											if(!shouldTakeNoAction)
												break;

											SetCursorFloating();
											DrawingHelper.SetFormForeground(this,true);
										}
											break;

										case WM.LBUTTONDOWN:
										{
											// A left press on the current bar's caption goes to
											// that bar. Otherwise the first bar whose caption is
											// hit becomes the drag target and gets the press. A
											// press on no caption is dispatched only when it falls
											// inside an associated popup form, and swallowed
											// otherwise.
											pt = Cursor.Position;
											shouldTakeNoAction = true;
											bool handled = false;

											if(this.BarToReceivedDragEvents != null && this.BarToReceivedDragEvents.HitTestCaption(pt))
											{
												this.BarToReceivedDragEvents.ProcessLButtonDown(pt);
												DrawingHelper.SetFormForeground(this,true);
												break;
											}

											foreach(UICommandBar bar in CommandManager.CommandBars)
											{
												if(bar.HitTestCaption(pt))
												{
													this.SetBarToReceivedDragEvents(bar);
													this.BarToReceivedDragEvents.ProcessLButtonDown(pt);
													DrawingHelper.SetFormForeground(this,true);
													handled = true;
													break;
												}
											}
											if(handled)
												break;

											foreach(PopupMenuControl form in this.CommandManager.AssociatedPopupForms)
											{
												if(form.Bounds.Contains(pt))
												{
													DrawingHelper.SetFormForeground(this,false);
													shouldTakeNoAction = false;
												}
											}
										}
											break;

										case WM.RBUTTONDOWN:
										{
											shouldTakeNoAction = true;
											pt = Cursor.Position;

											// Right presses are always swallowed. On a caption the
											// message is removed before ProcessRButtonDown runs,
											// and messageAlreadyRemoved stops the common code
											// below from removing a second message.
											if(this.BarToReceivedDragEvents != null && this.BarToReceivedDragEvents.HitTestCaption(pt))
											{
												DrawingHelper.SetFormForeground(this,true);
                                                BRARORA.MSG dummyMsgToEat1;
												dummyMsgToEat1  = new BRARORA.MSG();

												BRARORA.synchRemoveMessage(ref dummyMsgToEat1, IntPtr.Zero,0,0);
												messageAlreadyRemoved = true;
												this.BarToReceivedDragEvents.ProcessRButtonDown(Cursor.Position);

												DrawingHelper.SetFormForeground(this,true);
                                                break;
											}

											foreach(UICommandBar bar in CommandManager.CommandBars)
											{
												if(bar.HitTestCaption(pt))
												{
													DrawingHelper.SetFormForeground(this,true);
                                                    BRARORA.MSG dummyMsgToEat2;
													dummyMsgToEat2  = new BRARORA.MSG();
													BRARORA.synchRemoveMessage(ref dummyMsgToEat2, IntPtr.Zero,0,0);
													messageAlreadyRemoved = true;

													this.SetBarToReceivedDragEvents(bar);
													this.BarToReceivedDragEvents.ProcessRButtonDown(pt);
													DrawingHelper.SetFormForeground(this,true);
													break;
												}
											}
										}
											break;
									}
								}
								else if(_msg.message == WM.MOUSEMOVE)
								{
									// Inside the form, mouse moves call SetFormForeground with
									// false unless the message window is an associated popup form,
									// and are then dispatched.
									if(!this.IsParentToAComboForm(_msg.hwnd))
										DrawingHelper.SetFormForeground(this,false);
								}
								else if(this.pop != null)
								{
									// While a description popup is open, any button release on the
									// form closes it.
									switch(_msg.message)
									{
										case WM.NCLBUTTONUP:
										case WM.NCRBUTTONUP:
										case WM.NCMBUTTONUP:
										case WM.NCXBUTTONUP:
										case WM.LBUTTONUP:
										case WM.RBUTTONUP:
										case WM.MBUTTONUP:
										case WM.XBUTTONUP:
											this.KillPopUpForm();
											break;
									}

								}
							}
							else
							{
								// Child windows are handled the same way, except that a release on
								// btnDescription leaves the popup open so that
								// btnDescription_Click can close it as a toggle.
								if(_msg.message == WM.MOUSEMOVE)
								{
									if(!this.IsParentToAComboForm(_msg.hwnd))
										DrawingHelper.SetFormForeground(this,false);
								}
								else if(this.pop != null)
								{
									switch(_msg.message)
									{
										case WM.NCLBUTTONUP:
										case WM.NCRBUTTONUP:
										case WM.NCMBUTTONUP:
										case WM.NCXBUTTONUP:
										case WM.LBUTTONUP:
										case WM.RBUTTONUP:
										case WM.MBUTTONUP:
										case WM.XBUTTONUP:
											if(_msg.hwnd != this.btnDescription.Handle)
											{
												this.KillPopUpForm();
											}
											break;
									}

								}
							}
						}
						{
							// Swallowed messages are removed into a throwaway MSG. Everything else
							// is removed, offered to PreProcessMessage so dialog keys still work,
							// and translated and dispatched only if not preprocessed.
							if(shouldTakeNoAction)
							{
                                BRARORA.MSG FSUnWantedMessage;
								FSUnWantedMessage	= new BRARORA.MSG();
								if(!messageAlreadyRemoved)
									BRARORA.synchRemoveMessage(ref FSUnWantedMessage, IntPtr.Zero,0,0);
							}
							else if(BRARORA.synchRemoveMessage(ref _msg,IntPtr.Zero,0,0))
							{
								Message m = Message.Create(_msg.hwnd,_msg.message,_msg.wParam,_msg.lParam);
								if(!this.PreProcessMessage(ref m))
								{
									BRARORA.synchTranslateMessage(ref _msg);
									BRARORA.synchDispatchMessage(ref _msg);
								}
							}

						}
					}
				}
			}
			catch
			{
				// Any exception ends the loop by raising the stop flag instead of reaching the
				// caller.
				killFloatingThread = true;
			}
		}
		/// <summary>
		/// Rebuilds lbCommands for one category, or for all commands when it is null. Commands for
		/// which ToBeDisplayedOnForm returns true, and ControlContainer or ControlPopup commands,
		/// are left out. lsmItems is cleared first so the entries MeasureItem adds for the new
		/// items start again at index 0.
		/// </summary>
		private void PersonalizeCategory(UICommandCategory selectedCategory)
		{
			if(lsmItems != null)
				lsmItems.Clear();
			lbCommands.Items.Clear();			

			UICommand[] commands;

			if(selectedCategory == null)
			{
				foreach(UICommand cmd in CommandCollectionToEdit)
				{
					if(!cmd.ToBeDisplayedOnForm() && cmd.CommandType != CommandType.ControlContainer &&
						cmd.CommandType != CommandType.ControlPopup )
					this.lbCommands.Items.Add(cmd);
				}
			}
			else
			{
				commands = this.CommandCollectionToEdit.GetCommandsByCategory(selectedCategory);

				foreach(UICommand cmd in commands)
				{
					if(!cmd.ToBeDisplayedOnForm() && cmd.CommandType != CommandType.ControlContainer &&
						cmd.CommandType != CommandType.ControlPopup )
					this.lbCommands.Items.Add(cmd);
				}
			}
			this.lbCommands.Invalidate();
	
		}

		private void lbCategories_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(lbCategories.SelectedItem != null)
			{
				NamedObject on = (NamedObject)lbCategories.SelectedItem;
				UICommandCategory cat = null;
				if(on.Object != null)
					cat = (UICommandCategory)on.Object;
				this.PersonalizeCategory(cat);
			}
		}

		/// <summary>
		/// Hides the popup and drops the reference; with no popup open it does nothing.
		/// </summary>
		internal void KillPopUpForm()
		{
			if(this.pop != null)
			{
				this.pop.HideAll();
				this.pop = null;
			}
			
		}

		private void btnDescription_Click(object sender, EventArgs e)
		{

			// A second click while the popup is open only closes it.
			if(this.pop != null)
			{
				KillPopUpForm();
				return;
			}

			if(this.CommandManager.SelectedCommand != null)
			{
				string desc = this.CommandManager.SelectedCommand.Description;
				// An empty description is replaced by the manager's NoDescriptionAvailable text.
				if(desc.Length <= 0)
					desc = uiCommandManager.BuiltInTexts[CommandsBuiltInText.NoDescriptionAvailable];
				pop = new CustomToolTip(this.Font);
				pop.UseScreenPosition = true;
				
				// The popup is placed at the button's left edge, 8 pixels below its top, in screen
				// coordinates.
				Point pt = btnDescription.PointToScreen( new Point(0,8));
				pop.ScreenLocation = pt;
				pop.Popup(desc,this);
			}

		}

		private void btnModifySelection_Click(object sender, EventArgs e)
		{
			if(this.uiCommandManager.SelectedCommand != null)
			{
				// The manager receives the button's top-left point in screen coordinates together
				// with the button's height.
				Point pt = btnModifySelection.PointToScreen( new Point(0,0));
				this.uiCommandManager.ShowCommandProperties(pt,this.btnModifySelection.Height);

			}
		}
	}
}
