/*
 * Modal dialog with a Style Design tab and a Data Source tab, each filled on demand with a
 * property page bound to the timeline passed to Show. Every tab change goes through the
 * selectedTabPage setter, which first asks the current page to commit and puts the old tab back if
 * it refuses; otherwise it builds the new tab's page and hands it to currentTabControl, which
 * swaps it in. Closing with any result other than Cancel also commits the current page, and the
 * window's size, position and state are saved to and restored from the current user's registry.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using Janus.Windows.TimeLine.Design.Dialogs;


namespace Janus.Windows.TimeLine.Design.Designer
{
	/// <summary>
	/// Summary description for TimeLineDesignerDialog.
	/// </summary>
	[ToolboxItem(false)]
	public class TimeLineDesignerDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TabControl tabPages;
		private System.Windows.Forms.TabPage tabStyle;
		private System.Windows.Forms.TabPage tabData;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.ImageList ilTimeLine;
		private TimeLine timeline = null;
		private TabPage selectedTab = null;
		private IPropertyPage currentPageControl = null;

		internal TimeLineDesignerDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
		}
 
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager (typeof(TimeLineDesignerDialog));
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.tabPages = new System.Windows.Forms.TabControl();
			this.tabStyle = new System.Windows.Forms.TabPage();
			this.tabData = new System.Windows.Forms.TabPage();
			this.ilTimeLine = new System.Windows.Forms.ImageList(this.components);
			this.panel1.SuspendLayout();
			this.tabPages.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnApply);
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Controls.Add(this.btnOK);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(4, 350);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(640, 44);
			this.panel1.TabIndex = 2;
			// 
			// btnApply
			// 
			this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnApply.Enabled = false;
			this.btnApply.Location = new System.Drawing.Point(560, 12);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(80, 24);
			this.btnApply.TabIndex = 2;
			this.btnApply.Text = "Apply";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(476, 12);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(392, 12);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// tabPages
			// 
			this.tabPages.Controls.Add(this.tabStyle);
			this.tabPages.Controls.Add(this.tabData);
			this.tabPages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabPages.ImageList = this.ilTimeLine;
			this.tabPages.Location = new System.Drawing.Point(4, 4);
			this.tabPages.Multiline = true;
			this.tabPages.Name = "tabPages";
			this.tabPages.SelectedIndex = 0;
			this.tabPages.Size = new System.Drawing.Size(640, 346);
			this.tabPages.TabIndex = 3;
			this.tabPages.SelectedIndexChanged += new System.EventHandler(this.tabPages_SelectedIndexChanged);
			// 
			// tabStyle
			// 
			this.tabStyle.ImageIndex = 0;
			this.tabStyle.Location = new System.Drawing.Point(4, 23);
			this.tabStyle.Name = "tabStyle";
			this.tabStyle.Size = new System.Drawing.Size(632, 319);
			this.tabStyle.TabIndex = 0;
			this.tabStyle.Text = "Style Design";
			// 
			// tabData
			// 
			this.tabData.ImageIndex = 1;
			this.tabData.Location = new System.Drawing.Point(4, 23);
			this.tabData.Name = "tabData";
			this.tabData.Size = new System.Drawing.Size(632, 319);
			this.tabData.TabIndex = 1;
			this.tabData.Text = "Data Source";
			this.tabData.Visible = false;
			// 
			// ilTimeLine
			// 
			this.ilTimeLine.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilTimeLine.ImageSize = new System.Drawing.Size(16, 16);
			this.ilTimeLine.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTimeLine.ImageStream")));
			this.ilTimeLine.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// TimeLineDesignerDialog
			// 
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(648, 398);
			this.Controls.Add(this.tabPages);
			this.Controls.Add(this.panel1);
			this.DockPadding.All = 4;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "TimeLineDesignerDialog";
			this.panel1.ResumeLayout(false);
			this.tabPages.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A null timeline throws. The page for the first tab is built here, before ShowDialog,
		/// because InitializeComponent sets SelectedIndex before it attaches the
		/// SelectedIndexChanged handler, so no event has built that page.
		/// </summary>
		internal void Show( TimeLine timeline )
		{
			if (timeline == null) 
				throw new ArgumentNullException();
			this.timeline = timeline;
			this.Text = "Designer for " + this.timeline.Name ;
			this.iOnTabIndexChanged( tabPages.SelectedTab );
			ShowDialog();
		}

		#region tabs
		private TabPage selectedTabPage
		{
			get
			{
				return selectedTab;
			}
			set
			{
				if (this.selectedTab != value)
				{
					// Reselecting the old tab raises SelectedIndexChanged again, but the setter
					// then sees a value equal to selectedTab and does nothing, so the revert
					// cannot loop.
					if (currentPageControl != null && !currentPageControl.CommitChanges())
					{
						this.tabPages.SelectedTab = selectedTab;
						return;
					}
					this.selectedTab =  value;

					// The page is chosen by the tab's Name; an unknown name installs no page.
					switch (selectedTab.Name)
					{
						case "tabData":
							this.iOnTabChanged(new DataSourcePage());
							break;
						case "tabStyle":
							this.iOnTabChanged(new GeneralPage());
							break;
						default:
							this.iOnTabChanged(null);
							break;
					}
				}
			}
		}
		private void tabPages_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.iOnTabIndexChanged( (TabPage)this.tabPages.SelectedTab );
		}

		/// <summary>
		/// current tab control
		/// </summary>
		private IPropertyPage currentTabControl
		{
			get
			{
				return currentPageControl;
			}
			set
			{
				// The old page is unhooked from SelectTab and disposed before the new one is
				// added, so the dialog holds at most one page control. The new page goes into
				// tabPages.SelectedTab, which has already moved to the new tab by the time the
				// selectedTabPage setter calls this.
				if (this.currentPageControl != value)
				{
					//remove current tab first
					if (this.currentPageControl != null)
					{
						this.currentPageControl.SelectTab -= new EventHandler(Child_OnSelectTab); 
						((Control)this.currentPageControl).Dispose();
					}
					//add the new one
					this.currentPageControl = value;
					if (this.currentPageControl != null)
					{
						((Control)this.currentPageControl).Dock = System.Windows.Forms.DockStyle.Fill;
						this.currentPageControl.TimeLine = this.timeline;
						this.currentPageControl.SelectTab += new EventHandler(Child_OnSelectTab); 
						((TabPage)this.tabPages.SelectedTab).Controls.Add((Control)this.currentPageControl);
					}
				}  
			}
		}

		private void iOnTabIndexChanged( TabPage tabPage )
		{
			selectedTabPage = (TabPage)this.tabPages.SelectedTab;
		}

		private void iOnTabChanged( IPropertyPage ctrl)
		{ 
			currentTabControl = ctrl;
		}

		/// <summary>
		/// Whenever a page raises SelectTab, the dialog switches to the Style Design tab.
		/// </summary>
		private void Child_OnSelectTab( Object sender, System.EventArgs e)
		{
			this.tabPages.SelectedTab = this.tabStyle;
		}
		#endregion
		#region events
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing (e);
			// A Cancel result skips the commit. Any other result with a page that fails to commit
			// keeps the dialog open.
			if ((DialogResult != DialogResult.Cancel) && 
				currentTabControl != null && 
				!currentTabControl.CommitChanges())
			{
				e.Cancel = true;
			}
			// The window geometry is written on every closing attempt, and registry errors are
			// swallowed so they cannot block closing. WindowState is not an Int32, so the registry
			// stores it as its name in text form.
			try 
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey( "Software\\Janus\\TimeLine Designer" ))
				{
				key.SetValue("Width", this.Width);
				key.SetValue("Height", this.Height);
				key.SetValue("Top", this.Top);
				key.SetValue("Left", this.Left);
				key.SetValue("WindowState", this.WindowState);
				}
			}
			catch {}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			try 
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey( "Software\\Janus\\TimeLine Designer" ))
				{
				// The state is read back as that name. Only Normal and Maximized are applied, and
				// any other text leaves the form's current state; any exception falls to the empty
				// catch below.
				string str = (string)key.GetValue("WindowState", FormWindowState.Normal);
				if (str == "Normal")
				{
					this.WindowState = FormWindowState.Normal; 
				}
				else if (str == "Maximized")
				{ 
					this.WindowState = FormWindowState.Maximized; 
				}

				if (this.WindowState != FormWindowState.Minimized)
				{
					Rectangle rcBounds = Rectangle.Empty;
					rcBounds.Width = (int)key.GetValue("Width", this.Width);
					rcBounds.Height = (int)key.GetValue("Height", this.Height);
					rcBounds.Y = (int )key.GetValue("Top", this.Top);
					rcBounds.X = (int)key.GetValue("Left", this.Left);

					//check resize parameter to see it is inside screen area
					if (rcBounds.Width > SystemInformation.VirtualScreen.Width)rcBounds.Width = SystemInformation.VirtualScreen.Width;
					if (rcBounds.Height > SystemInformation.VirtualScreen.Height) rcBounds.Height = SystemInformation.VirtualScreen.Height;
					if (rcBounds.Right > SystemInformation.VirtualScreen.Right) rcBounds.X = SystemInformation.VirtualScreen.Right - rcBounds.Width;
					if (rcBounds.X < SystemInformation.VirtualScreen.Left) rcBounds.X = SystemInformation.VirtualScreen.Left;
					if (rcBounds.Bottom > SystemInformation.VirtualScreen.Bottom) rcBounds.Y = SystemInformation.VirtualScreen.Bottom - rcBounds.Height;
					if (rcBounds.Y < SystemInformation.VirtualScreen.Top) rcBounds.Y = SystemInformation.VirtualScreen.Top;

					this.Bounds = rcBounds;
				} 
				}
			}
			catch {}
		}
		#endregion
 
		/// <summary>
		/// btnOK's DialogResult of OK is the value that OnClosing and ShowTimeLineDesigner check
		/// after Close ends the modal loop.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
