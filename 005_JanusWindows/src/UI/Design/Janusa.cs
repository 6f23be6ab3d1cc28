/*
 * Runs a modal designer for either a panel manager or a command manager, whichever the caller
 * passes to an a overload. Before showing, the manager's layout is saved into an in-memory stream.
 * Cancel, or answering No to the save prompt, reloads that stream. Each tab change swaps in a
 * Janusm page that is given the manager and three event handlers, and that page can veto leaving
 * its tab or closing the dialog. Window bounds and state persist in a per-user registry key that
 * is written on closing and read on load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace Janus.Windows.UI.Design
{
    [ToolboxItem(false)]
    internal class Janusa : System.Windows.Forms.Form
    {

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the layout saved when the dialog opened. It is rewound before each load and
        /// replaced by a fresh save after every restore.
        /// </summary>
        private System.IO.MemoryStream backupStream;
        private Panel panel;
        private TabControl tabControl;
        private TabPage defaultTab;
        private TabPage otherTab;
        private Button okButton;
        private Button cancelButton;
        private ImageList imageList;
        /// <summary>
        /// Only one of these two managers is set in a session, and code that handles both checks
        /// panelManager first.
        /// </summary>
        private UICommandManager commandManager;
        private UIPanelManager panelManager;
        private TabPage currentTab;
        private Janusm currentPage;
        /// <summary>
        /// Set by a page's modified event and cleared after each backup and by OK. It decides
        /// whether closing asks to save.
        /// </summary>
        private bool modified;
        protected override void Dispose(bool disposing){
			if(disposing && components != null){
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// The page and tab are set up before the backup is taken, so the backup reflects the
		/// layout as the dialog opens. Any failure, including a null manager, is shown in a message
		/// box and returns DialogResult.None.
		/// </summary>
		internal DialogResult a(UIPanelManager manager){
			try{
				if(manager == null)
					throw new ArgumentNullException();
				panelManager = manager;
				this.Text = "PanelManager Designer - " + manager.Site.Name;
				this.SetCurrentTab(this.tabControl.SelectedTab);
				this.BackupPanelManager();
				return base.ShowDialog();
			}
			catch(Exception er){
				MessageBox.Show(er.ToString());
			}
			return DialogResult.None;
		}
		/// <summary>
		/// Unlike the panel overload, this one returns no result and lets exceptions reach the
		/// caller.
		/// </summary>
		internal void a(UICommandManager manager){
			if(manager == null)
				throw new ArgumentNullException();
			this.commandManager = manager;
			this.Text = "CommandManager Designer - " + manager.Site.Name;
			this.SetCurrentTab(this.tabControl.SelectedTab);
			this.BackupCommandManager();
			base.ShowDialog();
		}
		private void  BackupCommandManager(){
			this.backupStream = new System.IO.MemoryStream();
			this.commandManager.SaveLayoutFile(this.backupStream);
			this.backupStream.Position = 0;
			this.ScanLayouts(this.commandManager.Layouts, null);
			this.modified = false;
		}
		private void  BackupPanelManager(){
			this.backupStream = new System.IO.MemoryStream();
			this.panelManager.SaveLayoutFile(this.backupStream);
			this.backupStream.Position = 0;
			this.ScanLayouts(this.panelManager.Layouts, null);
			this.modified = false;
		}
		private void  ScanLayouts(UIPanelLayoutCollection layouts, int[] path){
			for(int i=0; i<layouts.Count; i++){
				if(layouts[i].ChildLayouts.Count > 0){
					int[] Ln;
					if(path == null){
						Ln = new int[1];
						Ln[0] = i;
					}
					else{
						Ln = new int[(path.Length + 1)];
						for(int j = 0; j < path.Length; j++){
							Ln[j] = path[j];
						}
						Ln[Ln.Length - 1] = i;
					}
					this.ScanLayouts(layouts[i].ChildLayouts, Ln);
				}
			}
		}

		private void  ScanLayouts(UICommandBarsLayoutCollection layouts, int[] path){
			for(int i=0; i<layouts.Count; i++){
				if(layouts[i].ChildLayouts.Count > 0){
					int[] Ln;
					if(path == null){
						Ln = new int[1];
						Ln[0] = i;
					}
					else{
						Ln = new int[(path.Length + 1)];
						for(int j = 0; j < path.Length; j++){
							Ln[j] = path[j];
						}
						Ln[Ln.Length - 1] = i;
					}
					this.ScanLayouts(layouts[i].ChildLayouts, Ln);
				}
			}
		}
		/// <summary>
		/// After a reload the stream is closed and a new backup is taken, so a second restore still
		/// has a stream to read from. If panelManager is null, commandManager is assumed to be set.
		/// </summary>
		private void  RestoreBackup(){
			if (this.backupStream != null){
				this.backupStream.Position = 0;
                if (panelManager != null)
                {
                    this.panelManager.LoadLayoutFile(this.backupStream);
                    this.backupStream.Close();
                    this.backupStream = null;
                    this.BackupPanelManager();
                }
                else
                {
                    this.commandManager.LoadLayoutFile(this.backupStream);
                    this.backupStream.Close();
                    this.backupStream = null;
                    this.BackupCommandManager();
                }
			}
		}
		private TabPage GetCurrentTab(){
			return this.currentTab;
		}

		/// <summary>
		/// When a.() returns false on the current page, the selection is put back. That fires
		/// OnTabSelectedIndexChanged again with currentTab, which equals the stored tab, so the
		/// second call does nothing.
		/// </summary>
		private void  SetCurrentTab(TabPage tab){
			if (this.currentTab != tab){
				if (this.currentPage != null && !this.currentPage.a())
				{
					this.tabControl.SelectedTab = this.currentTab;
					return;
				}
				this.currentTab = tab;
				// Tabs are matched by control name. "tabLayouts" gets a Janusp and "tabGeneral"
				// gets a Janusq, while any other tab has no page.
				switch (this.currentTab.Name){
								
					case ("tabLayouts"):
						this.SetCurrentPage(new Janusp());
						break;
										
					case ("tabGeneral"):
						this.SetCurrentPage(new Janusq());
						break;
					
					default:
						this.SetCurrentPage(null);
						break;
				}
			}
		}

		private void  OnTabSelectedIndexChanged(object sender, EventArgs e){
            this.SetCurrentTab(this.tabControl.SelectedTab);
		}
		private Janusm GetCurrentPage(){
			return this.currentPage;
		}

		/// <summary>
		/// The outgoing page is handed the same three handlers through b, f and d before it is
		/// disposed. The incoming page is filled into the selected tab and receives the manager and
		/// the handlers through a, e and c.
		/// </summary>
		private void  SetCurrentPage(Janusm page){
			if (this.currentPage != page){
				if (this.currentPage != null){
					this.currentPage.b(new EventHandler(this.OnDisableCancel));
					this.currentPage.f(new EventHandler(this.OnShowDefaultTab));
					this.currentPage.d(new EventHandler(this.OnModified));
					this.currentPage.Dispose();
				}
				this.currentPage = page;
				if (this.currentPage != null){
					this.currentPage.Dock = DockStyle.Fill;
                    if (panelManager != null)
                        this.currentPage.a(this.panelManager);
                    else
					    this.currentPage.a(this.commandManager);
					this.currentPage.a(new EventHandler(this.OnDisableCancel));
					this.currentPage.e(new EventHandler(this.OnShowDefaultTab));
					this.currentPage.c(new EventHandler(this.OnModified));
					this.tabControl.SelectedTab.Controls.Add(this.currentPage);
				}
			}
		}
		private void OnShowDefaultTab(object sender, EventArgs e){
            this.tabControl.SelectedTab = defaultTab;
		}
		private void  OnDisableCancel(object sender, EventArgs e){
            this.cancelButton.Enabled = false;
		}
		private void  OnModified(object sender, EventArgs e){
			this.modified = true;
		}
		private void  OnOkClick(object sender, EventArgs e){
			try{
                // Clearing the flag first means OnClosing skips the save prompt for OK.
                this.modified = false;
				this.Close();
			}
			catch(Exception er){
				MessageBox.Show(er.ToString());
			}
		}
		protected override void OnClosing(CancelEventArgs e){
			base.OnClosing(e);
			// A Cancel result skips page validation. The flag is saved and put back around a() so
			// that the check cannot change whether the prompt appears.
			if((this.DialogResult != DialogResult.Cancel) && this.currentPage != null){
				bool flag;
				flag = this.modified;
				if(! this.currentPage.a()){
					e.Cancel = true;
				}
				this.modified = flag;
			}
			// No prompt appears once a page has disabled Cancel. Yes marks the result OK, No
			// reverts to the backup, and Cancel keeps the dialog open.
			if(this.modified && this.cancelButton.Enabled){
				DialogResult result = MessageBox.Show("Save Changes?", "CommandBars Designer", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if(result == DialogResult.Cancel)
					e.Cancel = true;
				else if(result == DialogResult.No)
					this.RestoreBackup();
				else
					DialogResult = DialogResult.OK;
			}
			try{
				if(commandManager != null)
				{
					// Designer selection and drop state are reset on every command bar.
					foreach(UICommandBar commandBar in commandManager.CommandBars)
					{
						commandBar.SelectedDesignerCommand = null;
						commandBar.DropIndex = -1;
						commandBar.ChildMenu = null;
					}
				}
				using(RegistryKey mo=Registry.CurrentUser.CreateSubKey("Software\\Janus Systems\\CommandManager Control")){
				// Size and position are saved only in the Normal state, so a maximized window
				// keeps the last normal bounds.
				if(this.WindowState == FormWindowState.Normal)
				{
					mo.SetValue("Width",this.Width);
					mo.SetValue("Height",this.Height);
					mo.SetValue("Top",this.Top);
					mo.SetValue("Left",this.Left);
				}
				mo.SetValue("Window State",this.WindowState);
				}
			}
			catch{}
		}

		/// <summary>
		/// Bounds are applied only when the stored state text reads "Normal". "Maximized" only
		/// maximizes the window, and any exception leaves the form at its default size.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			try{
				using(RegistryKey fm=Registry.CurrentUser.CreateSubKey("Software\\Janus Systems\\CommandManager Control")){
				Rectangle uw=Rectangle.Empty;
				string wState=(string)fm.GetValue("Window State",FormWindowState.Normal);
				if(wState == "Normal")
				{
					uw.Width = (int)fm.GetValue("Width", this.Width);
					uw.Height	= (int)fm.GetValue("Height", this.Height);
					uw.Y =(int)fm.GetValue("Top", this.Top);
					uw.X = (int)fm.GetValue("Left", this.Left);
					this.Bounds = uw;
				}
				else if(wState == "Maximized")
				{
					this.WindowState = FormWindowState.Maximized;
				}
				}
			}
			catch{}
		}
		private void  OnCancelClick(object sender, EventArgs e){
			this.RestoreBackup();
			this.Close();
		}
	}
}
