/*
 * A modal designer dialog for a GridEX grid that hosts one settings editor at a time inside a tab
 * control and keeps a snapshot of the grid's layouts so edits can be rolled back. ShowDesigner
 * binds the grid, loads the editor for the selected tab, takes the snapshot and then shows the
 * dialog. Switching tabs first asks the current editor to commit, and a failed commit keeps the
 * old tab. Apply drops the snapshot and takes a fresh one. Cancel reloads the snapshot and
 * restores each layout's data source and member by its index path. Window bounds and state are
 * saved to the current user's registry on closing and read back on load.
 */
namespace Janus.Windows.GridEX.Design.Designer
{
	using System;
    using System.IO;
	using System.Data;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Media;
	using System.Windows.Forms;
	using Janus.Windows.GridEX.Design;  
	using Janus.Windows.GridEX.EditControls;
	using System.Drawing.Printing;
    using System.Drawing.Design;
    using System.Drawing.Imaging;
    using Microsoft.Win32;

	[ToolboxItem(false)]
	internal class JNSG : Form
	{
        /// <summary>
        /// Saved layout file from the last snapshot; null between Apply and the next snapshot,
        /// which makes Cancel and Apply do nothing.
        /// </summary>
        private MemoryStream layoutStream;
        private IContainer components;
        private Panel buttonPanel;
        private TabControl tabControl;
        private TabPage columnsPage;
        private TabPage stylesPage;
        private Button okButton;
        private Button cancelButton;
        private ImageList imageList;
        private Button applyButton;
        private GridEX gridEX;
        private TabPage currentPage;
        /// <summary>
        /// Editor shown in the selected tab; it is replaced and disposed whenever the tab changes.
        /// </summary>
        private JNSE currentSettings;
		/// <summary>
		/// One LayoutData per layout in the snapshot, in depth-first order, so data bindings can be
		/// reassigned after reloading the layout file.
		/// </summary>
		private ArrayList layoutData;
		/// <summary>
		/// Set by an editor's DataChanged event; when still true at closing, the user is asked
		/// whether to keep the changes.
		/// </summary>
		private bool dataChanged = false;

		internal JNSG()
		{
			InitializeComponent();
			// Turns off font-based automatic scaling so the sizes set in InitializeComponent are
			// kept as given.
			this.AutoScale = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Janus.Windows.GridEX.Design.Designer.JNSG));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.columnsPage = new System.Windows.Forms.TabPage();
            this.stylesPage = new System.Windows.Forms.TabPage();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.applyButton = new System.Windows.Forms.Button();
            this.buttonPanel.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.applyButton);
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Controls.Add(this.okButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(4, 350);
            this.buttonPanel.Name = "G";
            this.buttonPanel.Size = new System.Drawing.Size(640, 44);
            this.buttonPanel.TabIndex = 2;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(476, 12);
            this.cancelButton.Name = "L";
            this.cancelButton.Size = new System.Drawing.Size(80, 24);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(392, 12);
            this.okButton.Name = "K";
            this.okButton.Size = new System.Drawing.Size(80, 24);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.columnsPage);
            this.tabControl.Controls.Add(this.stylesPage);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.ImageList = this.imageList;
            this.tabControl.Location = new System.Drawing.Point(4, 4);
            this.tabControl.Multiline = true;
            this.tabControl.Name = "H";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(640, 346);
            this.tabControl.TabIndex = 3;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // columnsPage
            // 
            this.columnsPage.ImageIndex = 0;
            this.columnsPage.Location = new System.Drawing.Point(4, 23);
            this.columnsPage.Name = "I";
            this.columnsPage.Size = new System.Drawing.Size(632, 319);
            this.columnsPage.TabIndex = 0;
            this.columnsPage.Text = "Column Alignment & Formatting";
            // 
            // stylesPage
            // 
            this.stylesPage.ImageIndex = 1;
            this.stylesPage.Location = new System.Drawing.Point(4, 23);
            this.stylesPage.Name = "J";
            this.stylesPage.Size = new System.Drawing.Size(632, 319);
            this.stylesPage.TabIndex = 1;
            this.stylesPage.Text = "Visual Styles";
            this.stylesPage.Visible = false;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("M.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // applyButton
            // 
            this.applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.applyButton.Enabled = false;
            this.applyButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.applyButton.Location = new System.Drawing.Point(560, 12);
            this.applyButton.Name = "N";
            this.applyButton.Size = new System.Drawing.Size(80, 24);
            this.applyButton.TabIndex = 2;
            this.applyButton.Text = "Apply";
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // JNSG
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(648, 398);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.buttonPanel);
            this.DockPadding.All = 4;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "JNSG";
            this.buttonPanel.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		internal void ShowDesigner(GridEX gridEX)
		{
			if (gridEX == null)
				throw new ArgumentNullException();
			this.gridEX = gridEX;
			this.Text = "Janus GridEX Designer - " + gridEX.Name + "";
			// The editor must be attached before the snapshot, and both must be ready before the
			// modal ShowDialog call blocks.
			ShowTabPage(this.tabControl.SelectedTab);
			UpdateLayoutsCollection();
			this.ShowDialog();
		}

		private TabPage CurrentPage
		{
			get {return currentPage;}
		}

		private void ShowTabPage(TabPage value)
		{
			if (currentPage != value)
			{
                // A failed commit selects the previous tab again; the SelectedIndexChanged this
                // raises reaches ShowTabPage with the unchanged page and does nothing.
                if (currentSettings != null && !currentSettings.CommitChanges())
                {
                    this.tabControl.SelectedTab = currentPage;
                    return;
                }
				currentPage = value;
                // Pages are matched by the Name values given in InitializeComponent: "J" is the
                // styles page and "I" is the columns page.
                if (currentPage.Name == "J")
                {
                    ShowSettings(new Janus.Windows.GridEX.Design.Designer.JNSH());
                }
                else if (currentPage.Name == "I")
                    ShowSettings(new Janus.Windows.GridEX.Design.Designer.JNSF());
                else
                    ShowSettings(null);
            }
		}

		private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			ShowTabPage(this.tabControl.SelectedTab);
		}
        
        private JNSE CurrentSettings
		{
            get { return this.currentSettings; }
		}

		private void ShowSettings(JNSE value)
		{
            if (this.currentSettings != value)
			{
				// Handlers are removed before Dispose so the old editor holds no references back
				// to this form.
				if (this.currentSettings != null)
				{
                    this.currentSettings.SelectTab -= new EventHandler(settings_SelectTab);
                    this.currentSettings.DataChanged -= new EventHandler(settings_DataChanged);
					this.currentSettings.Dispose();
				}
                this.currentSettings = value;
				if (this.currentSettings != null)
				{
                    this.currentSettings.Dock = DockStyle.Fill;
                    this.currentSettings.SelectTab += new EventHandler(settings_SelectTab);
                    this.currentSettings.DataChanged += new EventHandler(settings_DataChanged);
                    // SelectedTab is already the new page here, because this runs from the tab
                    // selection change; the grid is assigned only after the editor is placed and
                    // docked.
                    this.tabControl.SelectedTab.Controls.Add(this.currentSettings);
                    this.currentSettings.GridEX = this.gridEX;
				}
			}
		}

		/// <summary>
		/// An editor can raise SelectTab to move the user to the columns page.
		/// </summary>
		private void settings_SelectTab(object sender, EventArgs e)
		{
			this.tabControl.SelectedTab = this.columnsPage;
		}

        private void settings_DataChanged(object sender, EventArgs e)
        {
            dataChanged = true;
            applyButton.Enabled = true;
        }

        private void okButton_Click(object sender, EventArgs e)
		{
			// Clearing the flag skips the keep-changes prompt in OnClosing, so OK keeps the edits.
			dataChanged = false;
			Close();
		}

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            // Closing by any means except Cancel commits the editor first; if the commit fails,
            // the close is cancelled.
            if (DialogResult != DialogResult.Cancel && this.currentSettings != null && !this.currentSettings.CommitChanges())
                e.Cancel = true;

            if (dataChanged)
            {
                DialogResult result = MessageBox.Show("Apply changes to your GridEX layout(s) before closing this designer?", "Janus GridEX Designer", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                // Yes leaves the edits in place, No rolls them back through Cancel, and Cancel
                // keeps the dialog open.
                if (result == DialogResult.Cancel) e.Cancel = true;
                else if (result == DialogResult.No) Cancel();
            }

            if (CurrentSettings != null)
                CurrentSettings.Unload();

            // Any registry error is ignored, so failing to save the window position never blocks
            // closing.
            try
            {
                using (RegistryKey r = Registry.CurrentUser.CreateSubKey("Software\\Janus\\Janus Windows GridEX Designer"))
                {
                    r.SetValue("Width", Width);
                    r.SetValue("Height", Height);
                    r.SetValue("Top", Top);
                    r.SetValue("Left", Left);
                    r.SetValue("WindowState", (int)WindowState);
                }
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
                using (RegistryKey r = Registry.CurrentUser.CreateSubKey("Software\\Janus\\Janus Windows GridEX Designer"))
                {
                    // Each stored value falls back to the form's current value; WindowState is set
                    // after Bounds so the normal bounds are in place first. A missing key or a bad
                    // cast is swallowed by the empty catch.
                    Rectangle q = Rectangle.Empty;
                    q.Width = (int)r.GetValue("Width", Width);
                    q.Height = (int)r.GetValue("Height", Height);
                    q.Y = (int)r.GetValue("Top", Top);
                    q.X = (int)r.GetValue("Left", Left);
                    Bounds = q;
                    WindowState = (FormWindowState)r.GetValue("WindowState", FormWindowState.Normal);
                }
            }
            catch { }
        }

		#region Layout Designer

		private void cancelButton_Click(object sender, EventArgs e)
		{
			Cancel();
			Close();
		}

		private void applyButton_Click(object sender, EventArgs e)
		{
			if (this.currentSettings != null && !this.currentSettings.CommitChanges())
				return;
			Apply();
		}

		/// <summary>
		/// Reloading the layout file alone does not restore the bindings, so each recorded layout
		/// has its DataSource and DataMember set again. Apply then takes a new snapshot of the
		/// restored state.
		/// </summary>
		private void Cancel()
		{
            if (layoutStream != null)
			{
				gridEX.LoadLayoutFile(layoutStream);
				foreach(LayoutData ai in this.layoutData)
					UpdateLayout(ai);
				Apply();
			}
		}

        private void UpdateLayout(LayoutData path)
		{
			GridEXLayoutCollection c = gridEX.Layouts;
            // Example: path [0, 2] gives h = 2, the loop moves c to Layouts[0].ChildLayouts, and
            // c[2] is the layout updated. A one-element path uses gridEX.Layouts directly.
            int h = path.Path[path.Path.Length - 1];
            for (int i = 1; i < path.Path.Length; i++)
                c = c[path.Path[i - 1]].ChildLayouts;

            c[h].DataMember = path.DataMember;
            c[h].DataSource = path.DataSource;
			// Only the layout currently shown is rebound on the grid itself.
			if (gridEX.CurrentLayout == c[h])
                gridEX.SetDataBinding(path.DataSource, path.DataMember);
		}

		/// <summary>
		/// Marks the current state as accepted by dropping the old snapshot and taking a new one.
		/// </summary>
		private void Apply()
		{
			if (layoutStream != null)
			{
				layoutStream.Close();
				layoutStream = null;
				UpdateLayoutsCollection();
				applyButton.Enabled = false;
			}
		}

		private void UpdateLayoutsCollection()
		{
			layoutStream = new MemoryStream();
			gridEX.SaveLayoutFile(layoutStream);
			// Rewinding is needed so a later LoadLayoutFile reads from the start of the stream.
			layoutStream.Position = 0;
			layoutData = new ArrayList();
			UpdateLayoutsCollection(layoutData, gridEX.Layouts, null);
            dataChanged = false;
		}

        /// <summary>
        /// Walks the layout tree depth-first; indexes is the path of the parent collection and is
        /// null at the root.
        /// </summary>
        private void UpdateLayoutsCollection(ArrayList list, GridEXLayoutCollection c, int[] indexes)
		{
            for (int i = 0; i < c.Count; i++)
			{
                list.Add(CreateLayoutData(indexes, i, c[i]));
                if (c[i].ChildLayouts.Count > 0)
				{
                    // Builds a new array rather than extending indexes, so sibling branches do not
                    // share one path array.
                    int[] j;
                    if (indexes == null)
						j = new int[] { i };
					else
					{
						j = new int[indexes.Length + 1];
                        for (int k = 0; k < indexes.Length; k++)
						{
                            j[k] = indexes[k];
						}
                        j[j.Length - 1] = i;
					}
                    UpdateLayoutsCollection(list, c[i].ChildLayouts, j);
				}
			}
		}

        /// <summary>
        /// Path is the parent path plus idx; for example, index [1] and idx 3 give [1, 3].
        /// </summary>
        private LayoutData CreateLayoutData(int[] index, int idx, GridEXLayout value)
        {
            LayoutData r = new LayoutData();

            if (index == null)
                r.Path = new int[] { idx };
            else
            {
                r.Path = new int[index.Length + 1];
                for (int i = 0; i < index.Length; i++)
                    r.Path[i] = index[i];
                r.Path[r.Path.Length - 1] = idx;
            }
            r.DataMember = value.DataMember;
            r.DataSource = value.DataSource;

            return r;
        }

		private struct LayoutData
		{
			internal int[] Path;
			internal object DataSource;
			internal string DataMember;
		}

		#endregion
	}
}
