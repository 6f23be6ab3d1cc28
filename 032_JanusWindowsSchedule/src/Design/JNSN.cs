/*
 * Runs a modal editor for one Schedule. EditSchedule stores the schedule, builds the editor
 * control for the selected tab and then blocks in ShowDialog. Every tab switch goes through
 * CurrentTab, which asks the active IScheduleEditorPage to commit. If the commit is refused the
 * old selection is restored; otherwise CurrentEditor swaps in a fresh editor, so only one editor
 * control is hosted at a time. Closing with any result other than Cancel also requires a
 * successful commit. Window size, position and state are written to a per-user registry key on
 * closing and read back, clamped to the virtual screen, on load.
 */
namespace Janus.Windows.Schedule.Design
{
    using Janus.Windows.Schedule;
    using Microsoft.Win32;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog that edits a Schedule on two tabs, each hosting one IScheduleEditorPage editor; size, position and
    /// window state persist under the current user's registry hive.
    /// </summary>
    [ToolboxItem(false)]
    internal class JNSN : Form
    {
        /// <summary>
        /// Owns ImageList1, so disposing the form also releases the image list.
        /// </summary>
        private IContainer components;
        private Panel Panel1;
        private TabControl TabControl1;
        private TabPage TabPage1;
        private TabPage TabPage2;
        private Button Button2;
        private Button Button1;
        private ImageList ImageList1;
        private Schedule schedule;
        /// <summary>
        /// Both this field and currentEditor start null, so the first CurrentTab assignment in
        /// EditSchedule always passes the checks and builds an editor.
        /// </summary>
        private TabPage currentTab;
        private IScheduleEditorPage currentEditor;

        internal JNSN()
        {
            this.InitializeComponent();
            // Set after InitializeComponent so the fixed pixel sizes laid out there are not
            // rescaled.
            this.AutoScaleMode = AutoScaleMode.None;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a bottom-docked button panel and a fill-docked two-page TabControl whose page
        /// icons, at indexes 0 and 1, come from an image stream in this form's own resources.
        /// Button1 is also the CancelButton, so Esc closes with DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ResourceManager manager = new ResourceManager(typeof(JNSN));
            this.Panel1 = new Panel();
            this.Button1 = new Button();
            this.Button2 = new Button();
            this.TabControl1 = new TabControl();
            this.TabPage1 = new TabPage();
            this.TabPage2 = new TabPage();
            this.ImageList1 = new ImageList(this.components);
            this.Panel1.SuspendLayout();
            this.TabControl1.SuspendLayout();
            base.SuspendLayout();
            this.Panel1.Controls.AddRange(new Control[] { this.Button1, this.Button2 });
            this.Panel1.Dock = DockStyle.Bottom;
            this.Panel1.Location = new Point(4, 350);
            this.Panel1.Name = global::a.bck("ᓙᓊᓗᓎᓕᒚ");
            this.Panel1.Size = new Size(640, 0x2c);
            this.Panel1.TabIndex = 2;
            this.Button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.Button1.DialogResult = DialogResult.Cancel;
            this.Button1.Location = new Point(0x220, 12);
            this.Button1.Name = global::a.bck("ᓋᓝᓗᒬᓊᓗᓌᓎᓕ");
            this.Button1.Size = new Size(80, 0x18);
            this.Button1.TabIndex = 1;
            this.Button1.Text = global::a.bck("ᒬᓊᓗᓌᓎᓕ");
            this.Button1.Click += new EventHandler(this.Button1_Click);
            this.Button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.Button2.DialogResult = DialogResult.OK;
            this.Button2.Location = new Point(0x1c8, 12);
            this.Button2.Name = global::a.bck("ᓋᓝᓗᒸᒴ");
            this.Button2.Size = new Size(80, 0x18);
            this.Button2.TabIndex = 0;
            this.Button2.Text = global::a.bck("ᒸᒴ");
            this.Button2.Click += new EventHandler(this.Button2_Click);
            this.TabControl1.Controls.AddRange(new Control[] { this.TabPage1, this.TabPage2 });
            this.TabControl1.Dock = DockStyle.Fill;
            this.TabControl1.ImageList = this.ImageList1;
            this.TabControl1.Location = new Point(4, 4);
            this.TabControl1.Multiline = true;
            this.TabControl1.Name = global::a.bck("ᓝᓊᓋᒬᓘᓗᓝᓛᓘᓕᒚ");
            this.TabControl1.SelectedIndex = 0;
            this.TabControl1.Size = new Size(640, 0x15a);
            this.TabControl1.TabIndex = 3;
            this.TabControl1.SelectedIndexChanged += new EventHandler(this.TabControl1_SelectedIndexChanged);
            this.TabPage1.ImageIndex = 0;
            this.TabPage1.Location = new Point(4, 0x17);
            this.TabPage1.Name = global::a.bck("ᓝᓊᓋᒰᓎᓗᓎᓛᓊᓕ");
            this.TabPage1.Size = new Size(0x278, 0x13f);
            this.TabPage1.TabIndex = 0;
            this.TabPage1.Text = global::a.bck("ᒰᓎᓗᓎᓛᓊᓕᒉᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜ");
            this.TabPage2.ImageIndex = 1;
            this.TabPage2.Location = new Point(4, 0x17);
            this.TabPage2.Name = global::a.bck("ᓝᓊᓋᒵᓊᓢᓘᓞᓝᓜ");
            this.TabPage2.Size = new Size(0x278, 0x13f);
            this.TabPage2.TabIndex = 1;
            this.TabPage2.Text = global::a.bck("ᒵᓊᓢᓘᓞᓝᒉᒶᓊᓗᓊᓐᓎᓛ");
            this.TabPage2.Visible = false;
            this.ImageList1.ColorDepth = ColorDepth.Depth8Bit;
            this.ImageList1.ImageSize = new Size(0x10, 0x10);
            this.ImageList1.ImageStream = (ImageListStreamer) manager.GetObject(global::a.bck("ᓒᓌᓘᓗᓜᒗᒲᓖᓊᓐᓎᒼᓝᓛᓎᓊᓖ"));
            this.ImageList1.TransparentColor = Color.Transparent;
            base.CancelButton = this.Button1;
            base.ClientSize = new Size(0x288, 0x18e);
            base.Controls.AddRange(new Control[] { this.TabControl1, this.Panel1 });
            base.DockPadding.All = 4;
            this.Font = new Font(global::a.bck("ᒽᓊᓑᓘᓖᓊ"), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.Name = global::a.bck("ᒼᓌᓑᓎᓍᓞᓕᓎᒭᓎᓜᓒᓐᓗᓎᓛᒭᓒᓊᓕᓘᓐ");
            this.Panel1.ResumeLayout(false);
            this.TabControl1.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Throws ArgumentNullException before any state changes, and returns only after the dialog
        /// has closed.
        /// </summary>
        internal void EditSchedule(Schedule schedule)
        {
            if (schedule == null)
            {
                throw new ArgumentNullException();
            }
            this.schedule = schedule;
            base.Text = global::a.bck("ᒼᓌᓑᓎᓍᓞᓕᓎᒉᒬᓘᓗᓝᓛᓘᓕᒉᒭᓎᓜᓒᓐᓗᓎᓛᒉᒖᒉ") + schedule.Name;
            // Runs the CurrentTab setter directly because SelectedIndexChanged only fires on a
            // change, and the first page is already selected; this creates the first editor before
            // the dialog appears.
            this.CurrentTab = this.TabControl1.SelectedTab;
            base.ShowDialog();
        }

        private TabPage CurrentTab
        {
            get
            {
                return this.currentTab;
            }
            set
            {
                // Equal values are a no-op, and that ends the re-entry below. Setting SelectedTab
                // back raises SelectedIndexChanged, which calls this setter with currentTab
                // itself, and it returns at once.
                if (this.currentTab != value)
                {
                    // A refused commit keeps the user on the current page, and that page's editor
                    // stays alive with its state.
                    if ((this.currentEditor != null) && !this.currentEditor.CommitChanges())
                    {
                        this.TabControl1.SelectedTab = this.currentTab;
                    }
                    else
                    {
                        this.currentTab = value;
                        string name = this.currentTab.Name;
                        // The compared literals are the same ones assigned to TabPage2.Name and
                        // TabPage1.Name in InitializeComponent. TabPage2 therefore gets
                        // LayoutManagerTab, TabPage1 gets PropertiesTab, and any other page gets
                        // no editor.
                        if (name == global::a.bck("ᓝᓊᓋᒵᓊᓢᓘᓞᓝᓜ"))
                        {
                            this.CurrentEditor = new LayoutManagerTab();
                        }
                        else if (name == global::a.bck("ᓝᓊᓋᒰᓎᓗᓎᓛᓊᓕ"))
                        {
                            this.CurrentEditor = new PropertiesTab();
                        }
                        else
                        {
                            this.CurrentEditor = null;
                        }
                    }
                }
            }
        }

        private void TabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.CurrentTab = this.TabControl1.SelectedTab;
        }

        /// <summary>
        /// The editor must be a Control, since the setter casts it in order to dock, dispose and
        /// host it. The new editor is added to whatever page is selected at that moment, which is
        /// the new page because CurrentTab runs after the selection has changed.
        /// </summary>
        private IScheduleEditorPage CurrentEditor
        {
            get
            {
                return this.currentEditor;
            }
            set
            {
                if (this.currentEditor != value)
                {
                    if (this.currentEditor != null)
                    {
                        // Unhooked before disposal so a disposed editor no longer routes SelectTab
                        // into this form.
                        this.currentEditor.SelectTab -= new EventHandler(this.Editor_SelectTab);
                        ((Control) this.currentEditor).Dispose();
                    }
                    this.currentEditor = value;
                    if (this.currentEditor != null)
                    {
                        ((Control) this.currentEditor).Dock = DockStyle.Fill;
                        this.currentEditor.Schedule = this.schedule;
                        this.currentEditor.SelectTab += new EventHandler(this.Editor_SelectTab);
                        Control.ControlCollection controls = this.TabControl1.SelectedTab.Controls;
                        controls.Add((Control) this.currentEditor);
                    }
                }
            }
        }

        /// <summary>
        /// Lets an editor send the user to TabPage1. The change goes through SelectedIndexChanged
        /// and CurrentTab, so the current editor must commit before the switch happens.
        /// </summary>
        private void Editor_SelectTab(object sender, EventArgs e)
        {
            this.TabControl1.SelectedTab = this.TabPage1;
        }

        /// <summary>
        /// The OK button's DialogResult is OK, so OnClosing requires a commit; if the commit fails,
        /// the close is cancelled and the dialog stays open.
        /// </summary>
        private void Button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // A Cancel result skips the commit. The geometry below is saved even when this check
            // cancels the close.
            if (((base.DialogResult != DialogResult.Cancel) && (this.currentEditor != null)) && !this.currentEditor.CommitChanges())
            {
                e.Cancel = true;
            }
            RegistryKey key = null;
            try
            {
                // CreateSubKey opens the key or creates it. Any registry error is swallowed so
                // closing never fails because of it, and the finally block closes the key.
                key = Registry.CurrentUser.CreateSubKey(global::a.bck("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒳᓊᓗᓞᓜᒉᒼᓢᓜᓝᓎᓖᓜᓅᒼᓌᓑᓎᓍᓞᓕᓎᒉᒬᓘᓗᓝᓛᓘᓕ"));
                key.SetValue(global::a.bck("ᓀᓒᓍᓝᓑ"), this.Width);
                key.SetValue(global::a.bck("ᒱᓎᓒᓐᓑᓝ"), this.Height);
                key.SetValue(global::a.bck("ᒽᓘᓙ"), this.Top);
                key.SetValue(global::a.bck("ᒵᓎᓏᓝ"), this.Left);
                // SetValue stores the enum as its name text, which is why OnLoad reads this value
                // back as a string.
                key.SetValue(global::a.bck("ᓀᓒᓗᓍᓘᓠᒉᒼᓝᓊᓝᓎ"), base.WindowState);
            }
            catch
            {
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            RegistryKey key = null;
            try
            {
                key = Registry.CurrentUser.CreateSubKey(global::a.bck("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒳᓊᓗᓞᓜᒉᒼᓢᓜᓝᓎᓖᓜᓅᒼᓌᓑᓎᓍᓞᓕᓎᒉᒬᓘᓗᓝᓛᓘᓕ"));
                // Only the two names compared below change WindowState; any other text leaves the
                // current state. A value that is not a string throws InvalidCastException here,
                // and the catch then skips the rest of the restore, bounds included.
                string str = (string) key.GetValue(global::a.bck("ᓀᓒᓗᓍᓘᓠᒉᒼᓝᓊᓝᓎ"), FormWindowState.Normal);
                if (str == global::a.bck("ᒷᓘᓛᓖᓊᓕ"))
                {
                    base.WindowState = FormWindowState.Normal;
                }
                else if (str == global::a.bck("ᒶᓊᓡᓒᓖᓒᓣᓎᓍ"))
                {
                    base.WindowState = FormWindowState.Maximized;
                }
                if (base.WindowState != FormWindowState.Minimized)
                {
                    Rectangle startRectangle = Rectangle.Empty;
                    startRectangle.Width = (int) key.GetValue(global::a.bck("ᓀᓒᓍᓝᓑ"), this.Width);
                    startRectangle.Height = (int) key.GetValue(global::a.bck("ᒱᓎᓒᓐᓑᓝ"), this.Height);
                    startRectangle.Y = (int) key.GetValue(global::a.bck("ᒽᓘᓙ"), this.Top);
                    startRectangle.X = (int) key.GetValue(global::a.bck("ᒵᓎᓏᓝ"), this.Left);
                    // Size is clamped before position, so the right and bottom corrections use the
                    // final size. Example with a virtual screen 1920 wide starting at 0: a saved
                    // Left of 1500 and Width of 800 give Right 2300, so X becomes 1120. A saved
                    // Width of 2500 is first cut to 1920, and X then becomes 0. The left and top
                    // checks run last, so the top-left corner stays on screen.
                    if (startRectangle.Width > SystemInformation.VirtualScreen.Width)
                    {
                        startRectangle.Width = SystemInformation.VirtualScreen.Width;
                    }
                    if (startRectangle.Height > SystemInformation.VirtualScreen.Height)
                    {
                        startRectangle.Height = SystemInformation.VirtualScreen.Height;
                    }
                    if (startRectangle.Right > SystemInformation.VirtualScreen.Right)
                    {
                        startRectangle.X = SystemInformation.VirtualScreen.Right - startRectangle.Width;
                    }
                    if (startRectangle.X < SystemInformation.VirtualScreen.Left)
                    {
                        startRectangle.X = SystemInformation.VirtualScreen.Left;
                    }
                    if (startRectangle.Bottom > SystemInformation.VirtualScreen.Bottom)
                    {
                        startRectangle.Y = SystemInformation.VirtualScreen.Bottom - startRectangle.Height;
                    }
                    if (startRectangle.Y < SystemInformation.VirtualScreen.Top)
                    {
                        startRectangle.Y = SystemInformation.VirtualScreen.Top;
                    }
                    base.Bounds = startRectangle;
                }
            }
            catch
            {
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
        }

        /// <summary>
        /// DialogResult is Cancel here, so OnClosing does not ask the editor to commit.
        /// </summary>
        private void Button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
