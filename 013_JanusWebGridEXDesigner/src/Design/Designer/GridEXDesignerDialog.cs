/*
 * A modal form that edits a GridEX component at design time. ShowDesigner stores the grid and its
 * designer, saves a snapshot of the grid's layout into a memory stream and shows the dialog. Each
 * tab switch commits the current IDesignerTabControl editor and replaces it: JNSAP for the general page, LayoutsPage for
 * the layouts page. An editor's DataChanged enables Apply. Apply and the restore on cancel both
 * report through NotifyChanged to the designer host. The window's bounds are kept under the
 * current user's registry key, and when assemblies are passed in, failed loads in the app domain
 * are resolved against that list by name.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.ComponentModel.Design;
using System.Globalization;
using System.Resources;
using Microsoft.Win32;

using Janus.Web.GridEX;
using Janus.Web.GridEX.Design;
using Janus.Web.GridEX.Designer.Internal;
using Janus.Web.GridEX.Designer.EditControls;

namespace Janus.Web.GridEX.Designer.Design.Designer
{
	[ToolboxItem(false)]
	public class GridEXDesignerDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Searched by OnAssemblyResolve. It stays null when the parameterless constructor is used.
		/// </summary>
		private Assembly[] assembliesToUse;
		private System.Windows.Forms.Panel buttonsPanel;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabGeneral;
		private System.Windows.Forms.TabPage tabLayouts;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Button btnApply;
		internal GridEX gridEX;
		internal GridEXDesigner gridEXDesigner;

		public GridEXDesignerDialog(Assembly[] assembliesToUse)
		{
			this.assembliesToUse = assembliesToUse;
			// Until Dispose, every failed assembly load in the app domain consults this dialog's
			// list.
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(this.OnAssemblyResolve);
			this.InitializeComponent();
		}

		public GridEXDesignerDialog()
		{
			this.InitializeComponent();
		}

		private string GetAssemblyName(string fullName)
		{
			// Returns the trimmed, lowercased text before the first separator. It returns null
			// when the separator is missing or starts the string.
			int num = fullName.IndexOf(global::a.adj("ᒕ"));
			if (num > 0)
			{
				string item = fullName.Substring(0, num).ToLower().Trim();
				return item;
			}
			return null;
		}

		private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
            if (this.assembliesToUse != null)
            {
				string strValue = this.GetAssemblyName(args.Name);
				Assembly[] array = this.assembliesToUse;
				for (int i = 0; i < array.Length; i++)
				{
					Assembly assembly = array[i];
					if (string.Compare(strValue, this.GetAssemblyName(assembly.FullName), true, CultureInfo.InvariantCulture) == 0)
					{
						return assembly;
					}
				}
            }
			// Null lets the runtime go on with its own failure handling.
			return null;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && this.components != null)
			{
				this.components.Dispose();
			}
			AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(this.OnAssemblyResolve);
			base.Dispose( disposing );
		}

		/// <summary>
		/// The tab control fills the client area above a 44-pixel bottom button panel. Apply starts
		/// disabled until an editor reports a change.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ResourceManager resourceManager = new ResourceManager(typeof(GridEXDesignerDialog));
			this.buttonsPanel = new System.Windows.Forms.Panel();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabGeneral = new System.Windows.Forms.TabPage();
			this.tabLayouts = new System.Windows.Forms.TabPage();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.buttonsPanel.SuspendLayout();
			this.tabControl.SuspendLayout();
			base.SuspendLayout();
			this.buttonsPanel.Controls.AddRange(new System.Windows.Forms.Control[]
			{
				this.btnApply,
				this.btnCancel,
				this.btnOK
			});
			this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonsPanel.Location = new System.Drawing.Point(4, 350);
			this.buttonsPanel.Name = global::a.adj("ᓙᓊᓗᓎᓕᒚ");
			this.buttonsPanel.Size = new System.Drawing.Size(640, 44);
			this.buttonsPanel.TabIndex = 2;
			this.btnApply.Anchor = (AnchorStyles.Right | AnchorStyles.Bottom);
			this.btnApply.Enabled = false;
			this.btnApply.Font = new System.Drawing.Font(global::a.adj("ᒽᓊᓑᓘᓖᓊ"), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.btnApply.Location = new System.Drawing.Point(560, 12);
			this.btnApply.Name = global::a.adj("ᓋᓝᓗᒪᓙᓙᓕᓢ");
			this.btnApply.Size = new System.Drawing.Size(80, 24);
			this.btnApply.TabIndex = 2;
			this.btnApply.Text = global::a.adj("ᒪᓙᓙᓕᓢ");
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			this.btnCancel.Anchor = (AnchorStyles.Right | AnchorStyles.Bottom);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(476, 12);
			this.btnCancel.Name = global::a.adj("ᓋᓝᓗᒬᓊᓗᓌᓎᓕ");
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = global::a.adj("ᒬᓊᓗᓌᓎᓕ");
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.btnOK.Anchor = (AnchorStyles.Right | AnchorStyles.Bottom);
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(392, 12);
			this.btnOK.Name = global::a.adj("ᓋᓝᓗᒸᒴ");
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = global::a.adj("ᒸᒴ");
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.tabControl.Controls.AddRange(new System.Windows.Forms.Control[]
			{
				this.tabGeneral,
				this.tabLayouts
			});
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.ImageList = this.imageList;
			this.tabControl.Location = new System.Drawing.Point(4, 4);
			this.tabControl.Multiline = true;
			this.tabControl.Name = global::a.adj("ᓝᓊᓋᒬᓘᓗᓝᓛᓘᓕᒚ");
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(640, 346);
			this.tabControl.TabIndex = 3;
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
			this.tabGeneral.ImageIndex = 0;
			this.tabGeneral.Location = new System.Drawing.Point(4, 23);
			this.tabGeneral.Name = global::a.adj("ᓝᓊᓋᒰᓎᓗᓎᓛᓊᓕ");
			this.tabGeneral.Size = new System.Drawing.Size(632, 319);
			this.tabGeneral.TabIndex = 0;
			this.tabGeneral.Text = global::a.adj("ᒰᓎᓗᓎᓛᓊᓕᒉᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜ");
			this.tabLayouts.ImageIndex = 1;
			this.tabLayouts.Location = new System.Drawing.Point(4, 23);
			this.tabLayouts.Name = global::a.adj("ᓝᓊᓋᒵᓊᓢᓘᓞᓝᓜ");
			this.tabLayouts.Size = new System.Drawing.Size(632, 319);
			this.tabLayouts.TabIndex = 1;
			this.tabLayouts.Text = global::a.adj("ᒵᓊᓢᓘᓞᓝᒉᒶᓊᓗᓊᓐᓎᓛ");
			this.tabLayouts.Visible = false;
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList.ImageSize = new Size(16, 16);
			this.imageList.ImageStream = (ImageListStreamer)resourceManager.GetObject(global::a.adj("ᓒᓌᓘᓗᓜᒗᒲᓖᓊᓐᓎᒼᓝᓛᓎᓊᓖ"));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			base.AutoScaleDimensions = new System.Drawing.SizeF(5f, 14f);
			base.ClientSize = new System.Drawing.Size(648, 398);
			this.Controls.AddRange(new System.Windows.Forms.Control[]
			{
				this.tabControl,
				this.buttonsPanel
			});
			this.DockPadding.All = 4;
			this.Font = new System.Drawing.Font(global::a.adj("ᒽᓊᓑᓘᓖᓊ"), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			base.Icon = (System.Drawing.Icon)resourceManager.GetObject(global::a.adj("ᒍᓝᓑᓒᓜᒗᒲᓌᓘᓗ"));
			this.Name = global::a.adj("ᒰᓛᓒᓍᒮᓁᒭᓎᓜᓒᓐᓗᓎᓛᒭᓒᓊᓕᓘᓐ");
			this.buttonsPanel.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public DialogResult ShowDesigner(object grid, object gridEXDesigner)
		{
			try
			{
				if (grid == null)
				{
					throw new ArgumentNullException();
				}
				// A grid that is not a GridEX throws InvalidCastException.
				this.gridEX = (GridEX)grid;
				this.gridEXDesigner = (GridEXDesigner)gridEXDesigner;
				this.Text = global::a.adj("ᒳᓊᓗᓞᓜᒉᓀᓎᓋᒉᒰᓛᓒᓍᒮᓁᒉᓏᓘᓛᒉᒪᒼᒹᒗᒷᒮᒽᒉᒭᓎᓜᓒᓐᓗᓎᓛᒉᒖᒉ") + this.gridEX.ID;
				// This creates the editor for the page selected at startup. The snapshot is taken
				// before ShowDialog, so it holds the state from before any edit.
				this.CurrentTab = this.tabControl.SelectedTab;
				this.DesignerControl.GridEXDesigner = this.gridEXDesigner;
				this.SaveOriginalLayout();
				return base.ShowDialog();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.StackTrace);
				throw ex;
			}
		}

		private TabPage currentTab;

		private TabPage CurrentTab
		{
			get
			{
				return this.currentTab;
			}
			set
			{
				if (this.currentTab != value)
				{
					// If the current editor refuses to commit, the selection goes back to the old
					// page and that editor is kept. Setting SelectedTab raises
					// SelectedIndexChanged again, but then value equals currentTab, so nothing
					// happens.
					if (this.designerControl != null && !this.designerControl.CommitChanges())
					{
						this.tabControl.SelectedTab = this.currentTab;
						return;
					}
					this.currentTab = value;
					string name = this.currentTab.Name;
					if (name != null)
					{
						// Page names are compared with the same strings given to tabLayouts.Name
						// and tabGeneral.Name. Any other page gets no editor.
						if (name == global::a.adj("ᓝᓊᓋᒵᓊᓢᓘᓞᓝᓜ"))
						{
							this.DesignerControl = new LayoutsPage();
							return;
						}
						if (name == global::a.adj("ᓝᓊᓋᒰᓎᓗᓎᓛᓊᓕ"))
						{
							this.DesignerControl = new JNSAP();
							return;
						}
					}
					this.DesignerControl = null;
				}
			}
		}

		private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.CurrentTab = this.tabControl.SelectedTab;
			// Editors created on a tab switch start without a designer, so it is attached here.
			if (this.DesignerControl != null && this.DesignerControl.GridEXDesigner == null)
			{
				this.DesignerControl.GridEXDesigner = this.gridEXDesigner;
			}
		}

		private IDesignerTabControl designerControl;

		private IDesignerTabControl DesignerControl
		{
			get
			{
				return this.designerControl;
			}
			set
			{
				if (this.designerControl != value)
				{
					// The old editor is unsubscribed and disposed first, so its events no longer
					// reach this form.
					if (this.designerControl != null)
					{
						this.designerControl.SelectTab -= new EventHandler(this.designerControl_SelectTab);
						this.designerControl.DataChanged -= new EventHandler(this.designerControl_DataChanged);
						((Control)this.designerControl).Dispose();
					}
					this.designerControl = value;
					if (this.designerControl != null)
					{
						((Control)this.designerControl).Dock = DockStyle.Fill;
						this.designerControl.SelectTab += new EventHandler(this.designerControl_SelectTab);
						this.designerControl.DataChanged += new EventHandler(this.designerControl_DataChanged);
						this.tabControl.SelectedTab.Controls.Add((Control)this.designerControl);
						// The grid is assigned only after the editor is placed on the selected
						// page.
						this.designerControl.GridEX = this.gridEX;
					}
				}
			}
		}

		private void designerControl_SelectTab(object sender, EventArgs e)
		{
			this.tabControl.SelectedTab = this.tabGeneral;
		}

		private void designerControl_DataChanged(object sender, EventArgs e)
		{
			this.hasChanges = true;
			this.btnApply.Enabled = true;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Clearing hasChanges before Close skips the save prompt in OnClosing, so the edits
			// are kept as they are.
			this.hasChanges = false;
			base.Close();
		}

		private bool hasChanges;

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			// Unless the dialog is cancelling, the editor's pending edits are committed. If that
			// fails, the dialog stays open.
			if (this.DialogResult != System.Windows.Forms.DialogResult.Cancel && this.designerControl != null && !this.designerControl.CommitChanges())
			{
				e.Cancel = true;
			}
			if (this.hasChanges)
			{
				// Yes keeps the edits, No reloads the snapshot, and Cancel keeps the dialog open.
				DialogResult dialogResult = MessageBox.Show(global::a.adj("ᒼᓊᓟᓎᒉᒬᓑᓊᓗᓐᓎᓜᒨ"), global::a.adj("ᒳᓊᓗᓞᓜᒉᓀᓎᓋᒉᒰᓛᓒᓍᒮᓁᒉᒭᓎᓜᓒᓐᓗᓎᓛ"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (dialogResult == System.Windows.Forms.DialogResult.Cancel)
				{
					e.Cancel = true;
				}
				else if (dialogResult == System.Windows.Forms.DialogResult.No)
				{
					this.RestoreLayout();
				}
			}
			try
			{
				// Geometry is written on every close attempt, even a cancelled one. Registry
				// errors are ignored.
				using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(global::a.adj("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒳᓊᓗᓞᓜᒉᒼᓢᓜᓝᓎᓖᓜᓅᒰᓛᓒᓍᒮᓁᒉᓀᓎᓋᒉᒬᓘᓗᓝᓛᓘᓕ")))
				{
					registryKey.SetValue(global::a.adj("ᓀᓒᓍᓝᓑ"), this.Width);
					registryKey.SetValue(global::a.adj("ᒱᓎᓒᓐᓑᓝ"), this.Height);
					registryKey.SetValue(global::a.adj("ᒽᓘᓙ"), this.Top);
					registryKey.SetValue(global::a.adj("ᒵᓎᓏᓝ"), this.Left);
					registryKey.SetValue(global::a.adj("ᓀᓒᓗᓍᓘᓠᒉᒼᓝᓊᓝᓎ"), (int)this.WindowState);
				}
			}
			catch
			{
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			try
			{
				using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(global::a.adj("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒳᓊᓗᓞᓜᒉᒼᓢᓜᓝᓎᓖᓜᓅᒰᓛᓒᓍᒮᓁᒉᓀᓎᓋᒉᒬᓘᓗᓝᓛᓘᓕ")))
				{
					Rectangle empty = Rectangle.Empty;
					// Each missing value falls back to the current one. WindowState is applied after
					// Bounds.
					empty.Width = (int)registryKey.GetValue(global::a.adj("ᓀᓒᓍᓝᓑ"), this.Width);
					empty.Height = (int)registryKey.GetValue(global::a.adj("ᒱᓎᓒᓐᓑᓝ"), this.Height);
					empty.Y = (int)registryKey.GetValue(global::a.adj("ᒽᓘᓙ"), this.Top);
					empty.X = (int)registryKey.GetValue(global::a.adj("ᒵᓎᓏᓝ"), this.Left);
					this.Bounds = empty;
					this.WindowState = (FormWindowState)(int)registryKey.GetValue(global::a.adj("ᓀᓒᓗᓍᓘᓠᒉᒼᓝᓊᓝᓎ"), (int)FormWindowState.Normal);
				}
			}
			catch
			{
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// The restore happens before Close. NotifyChanged then clears hasChanges, so OnClosing
			// does not prompt. This holds only when a snapshot exists.
			this.RestoreLayout();
			base.Close();
		}

		private void btnApply_Click(object sender, EventArgs e)
		{
			// Pending edits are committed first. With no editor, the change is reported directly.
			if (this.designerControl == null || this.designerControl.CommitChanges())
			{
				this.NotifyChanged();
			}
		}

		private MemoryStream originalLayout;

		private void RestoreLayout()
		{
			if (this.originalLayout != null)
			{
				this.gridEX.LoadLayoutFile(this.originalLayout);
				this.NotifyChanged();
			}
		}

		private void NotifyChanged()
		{
			// This requires a sited grid, because Site is dereferenced.
			IComponentChangeService componentChangeService = (IComponentChangeService)this.gridEX.Site.GetService(typeof(IComponentChangeService));
			if (componentChangeService != null)
			{
				string dataMember = this.gridEX.DataMember;
				componentChangeService.OnComponentChanged(this.gridEX, null, null, null);
				// If the notification emptied a DataMember that had a value, the old value goes
				// back through the designer. For example, "Orders" becomes "" and is then set back
				// to "Orders".
				if (this.gridEX.DataMember.Length == 0 && dataMember.Length >  0)
				{
					this.gridEXDesigner.DataMember = dataMember;
				}
			}
			// Apply is disabled after every notification, even when no change service exists.
			this.hasChanges = false;
			this.btnApply.Enabled = false;
		}

		private void SaveOriginalLayout()
		{
			this.originalLayout = new MemoryStream();
			this.gridEX.SaveLayoutFile(this.originalLayout);
			// The stream is rewound so that LoadLayoutFile reads from the start.
			this.originalLayout.Position = 0L;
			this.hasChanges = false;
		}
	}
}
