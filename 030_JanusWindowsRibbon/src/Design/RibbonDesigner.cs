/*
 * Modal dialog that edits either a Ribbon or a RibbonStatusBar through one design page at a time,
 * hosted inside a two-tab control. Each a overload stores its target, sets the caption and selects
 * the current tab. That selection builds the matching page through the SelectedPage and
 * EditorPanel setters, and then the dialog is shown. For a ribbon, the layout is first saved to a
 * memory stream so that Cancel, or answering No when asked to save on close, can reload it. Pages
 * report edits, Cancel lockout and tab moves through events, and the window bounds are kept in a
 * per-user registry key between openings.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Janus.Windows.Ribbon.Design
{
	[System.ComponentModel.ToolboxItem(false)]
	internal class RibbonDesigner : System.Windows.Forms.Form
	{
		#region Designer Code

		/// <summary>
		/// Owns the image list created in InitializeComponent and is released in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		internal RibbonDesigner()
		{
			this.InitializeComponent();
			// Set after InitializeComponent so the pixel sizes given there are used as they are,
			// without scaling.
			this.AutoScaleMode = AutoScaleMode.None;

		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() 
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RibbonDesigner));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.layoutPage = new System.Windows.Forms.TabPage();
            this.formatPage = new System.Windows.Forms.TabPage();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.buttonPanel.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Controls.Add(this.okButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(4, 350);
            this.buttonPanel.Name = "panel1";
            this.buttonPanel.Size = new System.Drawing.Size(640, 44);
            this.buttonPanel.TabIndex = 2;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(544, 12);
            this.cancelButton.Name = "Janus.Windows.Ribbon.RibbonEditor.RibbonDesigner.cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(80, 24);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.okButton.Location = new System.Drawing.Point(456, 12);
            this.okButton.Name = "Janus.Windows.Ribbon.RibbonEditor.RibbonDesigner.okButton";
            this.okButton.Size = new System.Drawing.Size(80, 24);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.OkButtonClick);
            // 
            // tabControl1
            // 
            this.tabControl.Controls.Add(this.layoutPage);
            this.tabControl.Controls.Add(this.formatPage);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.ImageList = this.imageList;
            this.tabControl.Location = new System.Drawing.Point(4, 4);
            this.tabControl.Multiline = true;
            this.tabControl.Name = "tabControl1";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(640, 346);
            this.tabControl.TabIndex = 3;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.TabControlSelectedIndexChanged);
            // 
            // tabPageLayout
            // 
            this.layoutPage.ImageIndex = 0;
            this.layoutPage.Location = new System.Drawing.Point(4, 23);
            this.layoutPage.Name = "tabPageLayout";
            this.layoutPage.Size = new System.Drawing.Size(632, 319);
            this.layoutPage.TabIndex = 0;
            this.layoutPage.Text = "Layout";
            // 
            // tabPageFormat
            // 
            this.formatPage.ImageIndex = 1;
            this.formatPage.Location = new System.Drawing.Point(4, 23);
            this.formatPage.Name = "tabPageFormat";
            this.formatPage.Size = new System.Drawing.Size(632, 319);
            this.formatPage.TabIndex = 1;
            this.formatPage.Text = "Apply Style";
            this.formatPage.Visible = false;
            // 
            // imageList1
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            // 
            // RibbonEditor
            // 
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(648, 398);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.buttonPanel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "Janus.Windows.Ribbon.RibbonEditor.RibbonDesigner";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.ShowInTaskbar = false;
            this.buttonPanel.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion


        /// <summary>
        /// In this mode the format tab is removed and Cancel is disabled, so no layout is saved and
        /// closing never asks to save. Any exception is shown in a message box and reported as
        /// DialogResult.None.
        /// </summary>
        internal DialogResult a(RibbonStatusBar ribbonStatusBar)
        {
            try
            {
                this.statusBar = ribbonStatusBar;
                this.Text = "StatusBar Items Collection Editor";
                if (this.statusBar.Site != null)
                {
                    // The site name is appended straight after the caption, with no separator.
                    this.Text = this.Text + ribbonStatusBar.Site.Name;
                }
                // selectedPage starts null, so assigning the already selected tab still counts as
                // a change and creates its page.
                this.SelectedPage = this.tabControl.SelectedTab;
                this.tabControl.TabPages.Remove(this.formatPage);
                this.cancelButton.Enabled = false;
                DialogResult result = this.ShowDialog();
                return result;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString());
                return DialogResult.None;
            }
        }

		/// <summary>
		/// A null ribbon throws inside the try, so the caller gets a message box and
		/// DialogResult.None rather than an exception.
		/// </summary>
		internal DialogResult a( Ribbon ribbon )
		{
			try
			{
				if ( ribbon == null )
				{
					throw new ArgumentNullException();
				}
                this.ribbon = ribbon;
				if ( this.ribbon.Site != null )
				{
                    this.Text = "Ribbon Editor - " + ribbon.Site.Name;
				}
				else
				{
                    this.Text = "Ribbon Editor - ";
				}
                this.SelectedPage = this.tabControl.SelectedTab;
				// The page is created before the snapshot is taken. SaveOriginalLayout then clears
				// dataChanged, so any DataChanged raised while the page was set up does not count
				// as an edit.
				this.SaveOriginalLayout();
				DialogResult dr = this.ShowDialog();
				return dr;
			}
			catch ( Exception ex )
			{
				MessageBox.Show( ex.ToString() );
				return DialogResult.None;
			}
		}
        /// <summary>
        /// Serializes the ribbon layout and rewinds the stream so that a later LoadLayoutFile reads
        /// it from the start.
        /// </summary>
        private void SaveOriginalLayout()
        {
            this.originalLayout = new System.IO.MemoryStream();
            this.ribbon.SaveLayoutFile(this.originalLayout);
            this.originalLayout.Position = 0;
            this.WalkLayouts(this.ribbon.Layouts, null);
            this.dataChanged = false;
        }
        /// <summary>
        /// Recursively visits every layout that has child layouts, carrying the index path from the
        /// root. For example, the children of top-level layout 1 are walked with path {1}, and
        /// those of its child 2 with {1, 2}.
        /// </summary>
        private void WalkLayouts(RibbonLayoutCollection ribbonLayoutCollection, int[] path)
        {
            for (int i = 0; i < ribbonLayoutCollection.Count; i++)
            {
                if (ribbonLayoutCollection[i].ChildLayouts.Count > 0)
                {
                    int[] array;
                    if (path == null)
                    {
                        array = new Int32[] { i };
                    }
                    else
                    {
                        array = new Int32[path.Length + 1];
                        for (Int32 j = 0; j < path.Length; j++)
                        {
                            array[j] = path[j];
                        }
                        array[array.Length - 1] = i;
                    }
                    this.WalkLayouts(ribbonLayoutCollection[i].ChildLayouts, array);
                }
            }
        }
        /// <summary>
        /// Reloads the saved layout, then takes a fresh snapshot, which also clears dataChanged, so
        /// a later restore still has a stream. When a status bar is being edited, originalLayout
        /// stays null and nothing happens.
        /// </summary>
        private void RestoreOriginalLayout()
        {
            if (this.originalLayout != null)
            {
                this.originalLayout.Position = 0;
                if (this.ribbon != null)
                {
                    this.ribbon.LoadLayoutFile(this.originalLayout);
                    this.originalLayout.Close();
                    this.originalLayout = null;
                    this.SaveOriginalLayout();
                }
            }
        }
        /// <summary>
        /// Before switching, the current page must commit its changes. If it refuses, the tab
        /// control is set back to the previous tab. The page type is chosen by the Name strings set
        /// in InitializeComponent, and any other name leaves no page.
        /// </summary>
        private TabPage SelectedPage
        {
            get
            {
                return this.selectedPage;
            }
            set
            {
                if (this.selectedPage != value)
                {
                    if (this.editorPanel != null && !this.editorPanel.CommitChanges())
                    {
                        // This raises SelectedIndexChanged again, but the value then equals
                        // selectedPage, so the setter does nothing and does not loop.
                        this.tabControl.SelectedTab = this.selectedPage;
                    }
                    else
                    {
                        this.selectedPage = value;
                        if (this.selectedPage.Name != null)
                        {
                            if (this.selectedPage.Name == "tabPageFormat")
                            {
                                this.EditorPanel = new JNSCX();
                                return;
                            }
                            else if (this.selectedPage.Name == "tabPageLayout")
                            {
                                this.EditorPanel = new RibbonLayoutPage();
                                return;
                            }
                        }
                        this.EditorPanel = null;
                    }
                }
            }
        }

        private void TabControlSelectedIndexChanged(Object sender, EventArgs e)
        {
            this.SelectedPage = this.tabControl.SelectedTab;
        }
        /// <summary>
        /// The old page is unsubscribed and disposed before it is replaced. The new page is added
        /// to whichever tab is selected at that moment, so SelectedTab must already point at the
        /// intended tab.
        /// </summary>
        private IRibbonDesignerPage EditorPanel
        {
            get
            {
                return this.editorPanel;
            }
            set
            {
                if (this.editorPanel != value)
                {
                    if (this.editorPanel != null)
                    {
                        this.editorPanel.DisableCancel -= new EventHandler(this.EditorDisableCancel);
                        this.editorPanel.SelectTab -= new EventHandler(this.MoveTabPageEvent);
                        this.editorPanel.DataChanged -= new EventHandler(this.EditorDataChanged);
                        ((Control)this.editorPanel).Dispose();
                    }
                    this.editorPanel = value;
                    if (this.editorPanel != null)
                    {
                        ((Control)this.editorPanel).Dock = DockStyle.Fill;
                        if (this.ribbon != null)
                        {
                            // A page receives the ribbon when there is one, otherwise the status
                            // bar, never both.
                            this.editorPanel.Ribbon = this.ribbon;
                        }
                        else
                        {
                            this.editorPanel.StatusBar = this.statusBar;
                        }
                        this.editorPanel.DisableCancel += new EventHandler(this.EditorDisableCancel);
                        this.editorPanel.SelectTab += new EventHandler(this.MoveTabPageEvent);
                        this.editorPanel.DataChanged += new EventHandler(this.EditorDataChanged);
                        this.tabControl.SelectedTab.Controls.Add((Control)this.editorPanel);
                    }
                }
            }
        }
        /// <summary>
        /// Whatever the page asks for, this moves to the layout tab, which goes through the
        /// SelectedPage commit check.
        /// </summary>
        private void MoveTabPageEvent(object sender, EventArgs e)
        {
            this.tabControl.SelectedTab = this.layoutPage;
        }
        private void EditorDisableCancel(object sender, EventArgs e)
        {
            // Nothing here re-enables Cancel. While it is disabled, OnClosing also skips the save
            // prompt.
            this.cancelButton.Enabled = false;
        }
        private void EditorDataChanged(object sender, EventArgs e)
        {
            this.dataChanged = true;
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            try
            {
                // dataChanged is cleared before DialogResult closes the form, so OnClosing does
                // not ask to save changes the user is already accepting.
                this.dataChanged = false;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString());
            }
        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // Unless the dialog closes through Cancel, the page must commit, and a refused commit
            // keeps the dialog open. dataChanged is restored afterwards, so a DataChanged raised
            // by the commit itself does not trigger the prompt.
            if (DialogResult != System.Windows.Forms.DialogResult.Cancel && this.editorPanel != null)
            {
                bool hasChanged = this.dataChanged;
                if (!this.editorPanel.CommitChanges())
                {
                    e.Cancel = true;
                }
                this.dataChanged = hasChanged;
            }
            // Answering Cancel keeps the dialog open, No reloads the saved layout, and Yes turns
            // the result into OK.
            if (this.dataChanged && this.cancelButton.Enabled)
            {
                DialogResult dr = MessageBox.Show("Some changes have been made. Would you like to save them?", "Ribbon Editor", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (dr == System.Windows.Forms.DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
                else if (dr == System.Windows.Forms.DialogResult.No)
                {
                    this.RestoreOriginalLayout();
                }
                else
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
            try
            {
                // Bounds are written only in the Normal state, so closing while maximized keeps
                // the last normal size. Registry errors are ignored.
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Janus\\Windows\\Janus.Windows.Ribbon.RibbonEditor\\Janus.Windows.Ribbon.RibbonEditor.RibbonDesigner");
                if (WindowState == System.Windows.Forms.FormWindowState.Normal)
                {
                    key.SetValue("Width", this.Width);
                    key.SetValue("Height", this.Height);
                    key.SetValue("Top", this.Top);
                    key.SetValue("Left", this.Left);
                }
                // The enum is stored as text, and OnLoad compares that text with "Normal" and
                // "Maximized".
                key.SetValue("WindowState", WindowState);
            }
            catch
            {
            }
        }
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Janus\\Windows\\Janus.Windows.Ribbon.RibbonEditor\\Janus.Windows.Ribbon.RibbonEditor.RibbonDesigner");
                Rectangle rectangle = new Rectangle();
                // Stored values other than these two leave both the window state and the bounds
                // untouched.
                string windowState = (string)key.GetValue("WindowState", System.Windows.Forms.FormWindowState.Normal);
                if (windowState == "Normal")
                {
                    WindowState = System.Windows.Forms.FormWindowState.Normal;
                }
                else if (windowState == "Maximized")
                {
                    WindowState = System.Windows.Forms.FormWindowState.Maximized;
                }
                if (windowState == "Normal")
                {
                    rectangle.Width = (int)key.GetValue("Width", this.Width);
                    rectangle.Height = (int)key.GetValue("Height", this.Height);
                    rectangle.Y = (int)key.GetValue("Top", this.Top);
                    rectangle.X = (int)key.GetValue("Left", this.Left);
                    // Horizontal clamp, for example: with a virtual-screen right edge of 1920,
                    // Left 1500 and Width 648, the right edge is 2148, so X becomes 1920 - 648 =
                    // 1272. A position left of the screen is then moved to the left edge.
                    Rectangle vs = SystemInformation.VirtualScreen;
                    if (rectangle.Right > vs.Right)
                    {
                        rectangle.X = vs.Right - rectangle.Width;
                    }
                    if (rectangle.X < vs.Left)
                    {
                        Rectangle vs2 = SystemInformation.VirtualScreen;
                        rectangle.X = vs2.Left;
                    }
                    // When the stored bottom passes the virtual-screen bottom, Y is compared with
                    // the screen bottom less the rectangle's bottom. The result either moves the
                    // window up by its own height, but not above the screen top, or replaces its
                    // height.
                    if (rectangle.Y + rectangle.Height > vs.Bottom)
                    {
                        if (rectangle.Y > vs.Bottom - rectangle.Bottom)
                        {
                            rectangle.Y = rectangle.Y - rectangle.Height;
                            if (rectangle.Y < SystemInformation.VirtualScreen.Top)
                            {
                                rectangle.Y = SystemInformation.VirtualScreen.Top;
                            }
                        }
                        else
                        {
                            rectangle.Height = vs.Bottom - rectangle.Bottom;
                        }
                    }
                    // Bounds are applied only for the Normal state. Registry errors leave the size
                    // from InitializeComponent.
                    Bounds = rectangle;
                }
                else if (windowState == "Maximized")
                {
                    WindowState = System.Windows.Forms.FormWindowState.Maximized;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Restoring first also clears dataChanged through the new snapshot, so Close does not ask
        /// to save.
        /// </summary>
        private void CancelButtonClick(object sender, EventArgs e)
        {
            this.RestoreOriginalLayout();
            this.Close();
        }

		#region Fields

		#region Private Fields

        /// <summary>
        /// Set by page DataChanged events and cleared by a snapshot or by OK. Together with an
        /// enabled Cancel button, it decides whether closing asks to save.
        /// </summary>
        private bool dataChanged;
        /// <summary>
        /// Holds the layout as it was when the dialog opened, or after the last restore. It stays
        /// null while a status bar is edited.
        /// </summary>
        private System.IO.MemoryStream originalLayout;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage layoutPage;
        private System.Windows.Forms.TabPage formatPage;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ImageList imageList;
		/// <summary>
		/// The Ribbon used by the dialog as reference
		/// </summary>
        private Ribbon ribbon;
        /// <summary>
        /// Used only when ribbon is null.
        /// </summary>
        private RibbonStatusBar statusBar;
        /// <summary>
        /// Starts null, so the first assignment always builds a page.
        /// </summary>
        private System.Windows.Forms.TabPage selectedPage;
        /// <summary>
        /// Owned by the dialog, which disposes it when it is replaced.
        /// </summary>
        private IRibbonDesignerPage editorPanel;

		#endregion Private Fields

		#endregion Fields
	}
}
