/*
 * Hosts a modal editor for either a panel manager or a command manager. ShowDesigner or
 * ShowCommandDesigner stores the manager and its designer, then selects the current tab before
 * showing the dialog. That creates a page control for the tab and wires its DisableCancel,
 * SelectTab and DataChanged events back to the dialog. When the tab changes or the dialog closes,
 * the current page's CommitChanges decides whether to proceed. Window bounds are saved to and
 * restored from one per-user registry key. PropsEditor is a property-grid page whose toolbar can
 * create a root panel for a panel manager that has none.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ManagerDesigner = Janus.Web.UI.Design.UIPanelManagerDesigner;
using CommandManagerDesigner = Janus.Web.UI.Design.UICommandManagerDesigner;

namespace Janus.Web.UI.Designer.Design
{
	/// <summary>
	/// Hidden from the toolbox because it is only opened from the Show methods below.
	/// </summary>
	[ToolboxItem(false)]	
	public class UIBarsDesignerDialog : Form
	{
		private IContainer			components			= null;
		/// <summary>
		/// Set by a page's DataChanged event, and cleared by OK, so OnClosing asks about discarding
		/// only when edits exist and the dialog is not closing through OK.
		/// </summary>
		private bool				isModified			= false;
        private Panel pnlButtons;
        private TabControl tabControl;
        private TabPage tabDesign;
        private TabPage tabAdd;
        private Button btnOK;
        private Button btnCancel;
		/// <summary>
		/// Assemblies that _ResolveAssembly may return; they are used only through the second
		/// constructor.
		/// </summary>
		private System.Reflection.Assembly[]	ishellAssemblies	= null;
        private ImageList ilSmall;
		private ManagerDesigner							mPanelManagerDesigner;
		private Janus.Web.UI.Dock.UIPanelManager		mPanelManager;
		private CommandManagerDesigner					mCommandManagerDesigner;
		private Janus.Web.UI.CommandBars.UICommandManager	mCommandManager;
		/// <summary>
		/// Backing field for mSelectedTab; it stays null until a Show method first selects a tab.
		/// </summary>
		private TabPage									mSelectedTabValue;
		private IManagerEditorPage							mCurrentDataControllerValue;

		public UIBarsDesignerDialog()
		{
			InitializeComponent();
			this.AutoScaleMode = AutoScaleMode.Inherit;
		}

		public UIBarsDesignerDialog(System.Reflection.Assembly[] assembliesToUse)
		{
			ishellAssemblies = assembliesToUse;
			// Hooked before InitializeComponent, so types the form's resources need can already be
			// resolved from the given assemblies.
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(_ResolveAssembly);
			InitializeComponent();
			this.AutoScaleMode = AutoScaleMode.Inherit;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(_ResolveAssembly);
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UIBarsDesignerDialog));
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabDesign = new System.Windows.Forms.TabPage();
			this.tabAdd = new System.Windows.Forms.TabPage();
			this.ilSmall = new System.Windows.Forms.ImageList(this.components);
			this.pnlButtons.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Controls.Add(this.btnOK);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtons.Location = new System.Drawing.Point(4, 350);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(640, 44);
			this.pnlButtons.TabIndex = 2;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(544, 12);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new EventHandler(_ClickCancel);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnOK.Location = new System.Drawing.Point(456, 12);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new EventHandler(_ClickOK);
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabDesign);
			this.tabControl.Controls.Add(this.tabAdd);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.ImageList = this.ilSmall;
			this.tabControl.Location = new System.Drawing.Point(4, 4);
			this.tabControl.Multiline = true;
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(640, 346);
			this.tabControl.TabIndex = 3;
			this.tabControl.SelectedIndexChanged += new EventHandler(this._DesignChanged);
			// 
			// tabDesign
			// 
			this.tabDesign.ImageIndex = 0;
			this.tabDesign.Location = new System.Drawing.Point(4, 23);
			this.tabDesign.Name = "tabDesign";
			this.tabDesign.Size = new System.Drawing.Size(632, 319);
			this.tabDesign.TabIndex = 0;
			this.tabDesign.Text = "Design";
			// 
			// tabAdd
			// 
			this.tabAdd.ImageIndex = 1;
			this.tabAdd.Location = new System.Drawing.Point(4, 23);
			this.tabAdd.Name = "tabAdd";
			this.tabAdd.Size = new System.Drawing.Size(632, 319);
			this.tabAdd.TabIndex = 1;
			this.tabAdd.Text = "Add";
			this.tabAdd.Visible = false;
			// 
			// ilSmall
			// 
			this.ilSmall.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilSmall.ImageSize = new System.Drawing.Size(16, 16);
			this.ilSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSmall.ImageStream")));
			this.ilSmall.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// UIBarsDesignerDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(648, 398);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.pnlButtons);
			this.DockPadding.All = 4;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "UIBarsDesignerDialog";
			this.ShowInTaskbar = false;
			this.pnlButtons.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Design Methods

		/// <summary>
		/// Returns DialogResult.None when either argument is null or showing fails, because every
		/// exception is caught and shown in a message box.
		/// </summary>
		public DialogResult ShowDesigner(Janus.Web.UI.Dock.UIPanelManager panelManager, ManagerDesigner managerDesigner)
		{
			DialogResult	result	= DialogResult.None;

			try
			{
				if( panelManager == null || managerDesigner == null)
				{
					throw new ArgumentNullException();
				}

				mPanelManager	= panelManager;
				mPanelManagerDesigner = managerDesigner;

				this.Text		= "Bars Designer - " + panelManager.Site.Name;

				// With mSelectedTabValue still null this always differs, so it builds the page for
				// the initially selected tab, which is Design at index 0.
				mSelectedTab = this.tabControl.SelectedTab;

				result = ShowDialog();
			}
			catch(Exception exc)
			{
				MessageBox.Show( exc.ToString() , "Design" );
			}

			return result;
		}

		/// <summary>
		/// Same flow as ShowDesigner, but for a command manager; the page gets the command manager
		/// only because no panel manager is stored on this instance.
		/// </summary>
		public DialogResult ShowCommandDesigner(Janus.Web.UI.CommandBars.UICommandManager commandManager, CommandManagerDesigner managerDesigner)
		{
			DialogResult	result	= DialogResult.None;

			try
			{
				if( commandManager == null || managerDesigner == null)
				{
					throw new ArgumentNullException();
				}

				mCommandManager	= commandManager;
				mCommandManagerDesigner = managerDesigner;

				this.Text		= "Command Designer - " + commandManager.Site.Name;

				mSelectedTab = this.tabControl.SelectedTab;

				result = ShowDialog();
			}
			catch(Exception exc)
			{
				MessageBox.Show( exc.ToString() , "Design" );
			}

			return result;
		}

		private void _CancelChanges()
		{
		}

		/// <summary>
		/// Switching is refused when the current page's CommitChanges returns false.
		/// </summary>
		private TabPage mSelectedTab
		{
			get {return this.mSelectedTabValue;}
			set
			{
				if( this.mSelectedTabValue != value )
				{
					if( this.mCurrentDataController != null && !this.mCurrentDataController.CommitChanges() )
					{
						// Reselecting the old tab raises SelectedIndexChanged again, but
						// _DesignChanged then assigns the value already stored, so the setter does
						// nothing and cannot recurse.
						this.tabControl.SelectedTab = this.mSelectedTabValue;
						return;
					}
					this.mSelectedTabValue = value;
					// Pages are matched by control name, so renaming tabAdd or tabDesign leaves
					// that tab with no page.
					switch(this.mSelectedTabValue.Name)
					{
						case "tabAdd"	:
							mCurrentDataController = new JNSD();
							break;
						case "tabDesign":
							mCurrentDataController = new JNSK();
							break;
						default			:
							mCurrentDataController = null;
							break;
					}
				}
			}
		}

		private void _DesignChanged(object Sender, EventArgs e)
		{
			mSelectedTab = this.tabControl.SelectedTab;
		}

		/// <summary>
		/// Swaps the active page: the old one is unhooked and disposed, and the new one is
		/// configured, hooked and placed on the tab that is now selected.
		/// </summary>
		private IManagerEditorPage	mCurrentDataController
		{
			get {return this.mCurrentDataControllerValue;}
			set
			{
				if( this.mCurrentDataControllerValue != value)
				{
					if( this.mCurrentDataControllerValue != null)
					{
						this.mCurrentDataControllerValue.DisableCancel	-= new EventHandler(_DisableCancel);
						this.mCurrentDataControllerValue.SelectTab		-= new EventHandler(_SelectTab);
						this.mCurrentDataControllerValue.DataChanged	-= new EventHandler(_DataChanged);
						((Control)this.mCurrentDataControllerValue).Dispose();
					}
					this.mCurrentDataControllerValue = value;
					if( this.mCurrentDataControllerValue != null)
					{
						((Control)this.mCurrentDataControllerValue).Dock		= DockStyle.Fill;
						// The panel manager takes precedence; command-manager properties are set
						// only when no panel manager and designer pair is stored.
						if(this.mPanelManager != null && this.mPanelManagerDesigner != null)
						{
							mCurrentDataControllerValue.PanelManager			= this.mPanelManager;
							mCurrentDataControllerValue.PanelManagerDesigner	= this.mPanelManagerDesigner;
						}
						else if (this.mCommandManager != null && this.mCommandManagerDesigner != null)
						{
							mCurrentDataControllerValue.CommandManager			= this.mCommandManager;
							mCurrentDataControllerValue.CommandManagerDesigner	= this.mCommandManagerDesigner;
						}
						
						this.mCurrentDataControllerValue.DisableCancel	+= new EventHandler(_DisableCancel);
						this.mCurrentDataControllerValue.SelectTab		+= new EventHandler(_SelectTab);
						this.mCurrentDataControllerValue.DataChanged	+= new EventHandler(_DataChanged);
						// SelectedTab already refers to the new tab, because this runs from the
						// tab-change path.
						this.tabControl.SelectedTab.Controls.Add(((Control)this.mCurrentDataControllerValue));
					}
				}
			}
		}

		/// <summary>
		/// Lets a page send the user back to the Design tab.
		/// </summary>
		private void _SelectTab(object sender, EventArgs e)
		{
			this.tabControl.SelectedTab = this.tabDesign;
		}

		/// <summary>
		/// After a page raises this, the discard prompt in OnClosing is skipped, because it
		/// requires an enabled Cancel button.
		/// </summary>
		private void _DisableCancel(object sender, EventArgs e)
		{
			this.btnCancel.Enabled	= false;
		}

		private void _DataChanged(object sender, EventArgs e)
		{
			this.isModified	= true;
		}

		private void _ClickOK(object sender, EventArgs e)
		{
			try
			{
				// Clearing the flag before the result closes the dialog means an OK close never shows the discard prompt.
				this.isModified = false;
				this.DialogResult = DialogResult.OK;
			}
			catch (Exception exc)
			{
				MessageBox.Show( exc.ToString() );
			}
		}
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing (e);
			// Closing through Cancel skips the commit; any other close, including the window's
			// close box, asks the page to commit and stays open if that fails.
			if(this.DialogResult != DialogResult.Cancel && this.mCurrentDataControllerValue != null)
			{
				// The flag is restored after the commit, so DataChanged events raised while
				// committing do not trigger the discard prompt.
				bool			currentModified		= this.isModified;
				if(this.mCurrentDataControllerValue.CommitChanges() == false)
				{
					e.Cancel = true;
				}
				this.isModified = currentModified;
			}
			if(this.isModified && this.btnCancel.Enabled)
			{
				DialogResult	result;

				// Yes lets the close continue, No also calls _CancelChanges, and Cancel keeps the
				// dialog open.
				result = MessageBox.Show( "Do you want to discard all changes ?", "UI Manager Designer", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

				if(result == DialogResult.Cancel)
				{
					e.Cancel = true;
				}
				else if (result == DialogResult.No)
				{
					_CancelChanges();
				}
			}
			// Runs even when e.Cancel was set above, and any registry error is ignored.
			try
			{
				Microsoft.Win32.RegistryKey registryKey		= Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\Janus Systems\\Designer\\UIPanelManager");

				// Bounds are saved only in the Normal state, so a maximized window does not
				// overwrite the last normal size.
				if (WindowState == FormWindowState.Normal)
				{
					registryKey.SetValue("Width"	,	this.Width);
					registryKey.SetValue("Height"	,	this.Height);
					registryKey.SetValue("Top"		,	this.Top);
					registryKey.SetValue("Left"		,	this.Left);
				}
				
				// An enum value is stored as its name in string form, which OnLoad compares with
				// "Normal" and "Maximized".
				registryKey.SetValue("WindowState"	,	this.WindowState);
				registryKey.Close();
			}
			catch
			{
			}
		}
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			try
			{
				Microsoft.Win32.RegistryKey registryKey		= Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\Janus Systems\\Designer\\UIPanelManager");
				System.Drawing.Rectangle	rctBounds		= new System.Drawing.Rectangle();
				// Any other stored state, such as Minimized, leaves the designer size unchanged;
				// any failure while reading is ignored.
				string						strWindowState	= (System.String)registryKey.GetValue("WindowState",System.Windows.Forms.FormWindowState.Normal);

				if (strWindowState == "Normal")
				{
					rctBounds.Width		= (System.Int32)registryKey.GetValue("Width",this.Width);
					rctBounds.Height	= (System.Int32)registryKey.GetValue("Height",this.Height);
					rctBounds.Y			= (System.Int32)registryKey.GetValue("Top", this.Top);
					rctBounds.X			= (System.Int32)registryKey.GetValue("Left",this.Left);

					this.Bounds			= rctBounds;

				}
				else if (strWindowState == "Maximized")
				{
					this.WindowState	= FormWindowState.Maximized;
				}
				registryKey.Close();
			
			}
			catch
			{
			}
		}

		private void _ClickCancel(object sender, EventArgs e)
		{
			_CancelChanges();
			Close();
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// Returns the lowercased, trimmed text before the first comma of an assembly name, such as
		/// "MyLib, Culture=neutral" giving "mylib". It returns null when there is no comma or the
		/// comma comes first.
		/// </summary>
		private string _GetClassName(string fullName)
		{
			int i = fullName.IndexOf(",");
			if (i > 0)
			{
				string strName = fullName.Substring(0, i).ToLower().Trim();
				return strName;
			}
			return null;
		}

		/// <summary>
		/// Matches only the simple name, without regard to case, so any version of an assembly from
		/// ishellAssemblies satisfies the request; returning null leaves resolution to the runtime.
		/// </summary>
		private System.Reflection.Assembly _ResolveAssembly(object Sender, ResolveEventArgs e)
		{
			if (ishellAssemblies != null)
			{
				string className = _GetClassName(e.Name);
				foreach (System.Reflection.Assembly a in ishellAssemblies)
				{
					if (String.Compare(className, _GetClassName(a.FullName), true, System.Globalization.CultureInfo.InvariantCulture) == 0)
						return a;
				}
			}
			return null;
		}
		#endregion
	}

	/// <summary>
	/// A property-grid page that implements IItemEditorPage, exposing SelectedObject,
	/// CommitChanges, Support and the tree-refresh events.
	/// </summary>
	[ToolboxItem(false)]	
	internal class PropsEditor : UserControl, IItemEditorPage
	{
		private IContainer				components;
		
		private ImageList					ilToolbar;
		private ToolBar					tbToolBar;
		private PropertyGrid			pgProps;
		private ImageList				ilToolbarOver;
		private ToolBarButton			tbbHammer;
		private object					mSelectedObject;
		private ToolbarOptions			mToolbarValue;

		internal PropsEditor()
		{
			InitializeComponent();
			// Overrides the designer-set value, so the grid never shows its command links.
			pgProps.CommandsVisibleIfAvailable	= false;
		}

		protected override void Dispose( bool disposing )
		{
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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PropsEditor));
			this.ilToolbar = new System.Windows.Forms.ImageList(this.components);
			this.tbToolBar = new System.Windows.Forms.ToolBar();
			this.tbbHammer = new System.Windows.Forms.ToolBarButton();
			this.ilToolbarOver = new System.Windows.Forms.ImageList(this.components);
			this.pgProps = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// ilToolbar
			// 
			this.ilToolbar.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilToolbar.ImageSize = new System.Drawing.Size(16, 16);
			this.ilToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilToolbar.ImageStream")));
			this.ilToolbar.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// tbToolBar
			// 
			this.tbToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tbToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						 this.tbbHammer});
			this.tbToolBar.ButtonSize = new System.Drawing.Size(116, 22);
			this.tbToolBar.Divider = false;
			this.tbToolBar.DropDownArrows = true;
			this.tbToolBar.ImageList = this.ilToolbarOver;
			this.tbToolBar.Name = "tbToolBar";
			this.tbToolBar.ShowToolTips = true;
			this.tbToolBar.Size = new System.Drawing.Size(456, 23);
			this.tbToolBar.TabIndex = 0;
			this.tbToolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.tbToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this._CreateSubclass);
			// 
			// tbbHammer
			// 
			this.tbbHammer.ImageIndex = 0;
			this.tbbHammer.Tag = "SubClass";
			this.tbbHammer.Text = "   Subclass";
			// 
			// ilToolbarOver
			// 
			this.ilToolbarOver.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilToolbarOver.ImageSize = new System.Drawing.Size(16, 16);
			this.ilToolbarOver.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilToolbarOver.ImageStream")));
			this.ilToolbarOver.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// pgProps
			// 
			this.pgProps.CommandsVisibleIfAvailable = true;
			this.pgProps.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pgProps.LargeButtons = false;
			this.pgProps.LineColor = System.Drawing.SystemColors.Control;
			this.pgProps.Location = new System.Drawing.Point(0, 23);
			this.pgProps.Name = "pgProps";
			this.pgProps.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.pgProps.Size = new System.Drawing.Size(456, 369);
			this.pgProps.TabIndex = 2;
			this.pgProps.Text = "Properties";
			this.pgProps.ToolbarVisible = false;
			this.pgProps.ViewBackColor = System.Drawing.SystemColors.Window;
			this.pgProps.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.pgProps.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this._PropertyValueChanged);
			// 
			// PropsEditor
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pgProps,
																		  this.tbToolBar});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "PropsEditor";
			this.Size = new System.Drawing.Size(456, 392);
			this.ResumeLayout(false);

		}
		#endregion

		#region IItemEditorPage Members

		object IItemEditorPage.SelectedObject
		{
			get {return this.mSelectedObject;}
			// Every assignment refreshes the toolbar and the grid, even when the same object is
			// assigned again.
			set {this.mSelectedObject = value;_SetupControls();}
		}

		private void _SetupControls()
		{
			// Uses an exact type comparison, so a subclass of UIPanelManager never shows the
			// toolbar.
			if(this.mSelectedObject != null && this.mSelectedObject.GetType() == typeof(Janus.Web.UI.Dock.UIPanelManager))
			{
				Janus.Web.UI.Dock.UIPanelManager	pManager		= (Janus.Web.UI.Dock.UIPanelManager)this.mSelectedObject;

				// The Subclass button is offered only while the manager has no root panel.
				if(pManager.RootPanel == null)
				{
					this.tbToolBar.Visible							= true;
				}
				else
				{
					this.tbToolBar.Visible							= false;
				}
			}
			else
			{
				this.tbToolBar.Visible								= false;
			}
			this.pgProps.SelectedObject						= this.mSelectedObject;
			this.pgProps.Enabled							= _EnablePropertyGrid();
			this.pgProps.Invalidate();
			this.pgProps.Update();
		}

		private bool _EnablePropertyGrid()
		{
			return true;
		}

		bool IItemEditorPage.CommitChanges()
		{
			return true;
		}

		System.Drawing.Image IItemEditorPage.ItemImage
		{
			get {return null;}
			set {}
		}

		private EventHandler	mDisableCancel;
		public event EventHandler DisableCancel
		{
			add		{this.mDisableCancel += value;}
			remove	{this.mDisableCancel -= value;}
		}

		protected virtual void OnDisableCancel( EventArgs e )
		{
			if(this.mDisableCancel != null)
			{
				this.mDisableCancel( this , e);
			}
		}

		/// <summary>
		/// Tests whether any bit of option is present in mToolbarValue.
		/// </summary>
		bool IItemEditorPage.Support(ToolbarOptions option)
		{
			return (this.mToolbarValue & option) == 0?false:true;
		}

		private EventHandler	mDataChanged;
		public event EventHandler DataChanged
		{
			add		{this.mDataChanged += value;}
			remove	{this.mDataChanged -= value;}
		}

		protected virtual void OnDataChanged( EventArgs e )
		{
			if(this.mDataChanged != null)
			{
				this.mDataChanged( this , e);
			}
		}

		/// <summary>
		/// Keys into the control's Events list, so handlers for the explicit interface events live
		/// there rather than in fields.
		/// </summary>
		private static object	eventRefreshTree	= new object();
		private static object	eventSelectedObject	= new object();

		event EventHandler IItemEditorPage.SelectedObjectChanged
		{
			add		{base.Events.AddHandler(eventSelectedObject	, value); }
			remove	{base.Events.RemoveHandler(eventSelectedObject	, value); }
		}

		event EventHandler IItemEditorPage.RefreshTree
		{
			add		{base.Events.AddHandler(eventRefreshTree	, value); }
			remove	{base.Events.RemoveHandler(eventRefreshTree	, value); }
		}

		private void	onRefreshTree(EventArgs e)
		{
			EventHandler	handler = (System.EventHandler)(Events[eventRefreshTree]);
			if( handler != null) handler(this, e);		
		}
		#endregion

		#region Private Methods

		private void _SelectedObjectChanged()
		{
			this.onRefreshTree(System.EventArgs.Empty);
		}

		/// <summary>
		/// Every change marks the data as modified, but only properties that change how the item is
		/// shown raise RefreshTree.
		/// </summary>
		private void _PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			OnDataChanged(System.EventArgs.Empty);
			string	strDisplayName	= e.ChangedItem.PropertyDescriptor.DisplayName;
			if(strDisplayName == "Name" || strDisplayName == "Text" || strDisplayName == "PanelPreferredOrientation")
			{
				_SelectedObjectChanged();
			}
		}

		private void _CreateSubclass(object sender, ToolBarButtonClickEventArgs e)
		{
			try
			{
				// The tag comparison ignores case.
				if(string.Compare((string)e.Button.Tag, "SubClass", true) == 0 )
				{
					AddPanelWizard	wzrd	= new AddPanelWizard();
					wzrd.CreatePanelMode	= CreatePanelMode.SetRootPanel;
					// In SetRootPanel mode the wizard creates a panel for the selected manager; a
					// null result leaves the manager untouched.
					Janus.Web.UI.Dock.UIPanelBase	uip		= wzrd.CreatePanel((Janus.Web.UI.Dock.UIPanelManager)this.mSelectedObject, false);
					if(uip != null)
					{
						((Janus.Web.UI.Dock.UIPanelManager)this.mSelectedObject).RootPanel	= uip;
						this._SelectedObjectChanged();
					}
				}
			}
			catch(Exception exc)
			{
				// Failures, including a selected object that is not a UIPanelManager, are reported
				// in a message box instead of propagating.
				MessageBox.Show(exc.ToString());
			}
		}
		#endregion

	}
}
