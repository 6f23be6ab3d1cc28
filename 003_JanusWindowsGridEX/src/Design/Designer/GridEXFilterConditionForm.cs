/*
 * Modal dialog for editing the filter condition of a MultiColumnCombo or CheckedComboBox
 * drop-down. A ShowDialog overload stores the combo and sets the title. InitDialog then puts a
 * condition editor, bound to the combo's drop-down grid, into the panel. OK commits the edited
 * condition before closing, and Preview commits and opens a one-row preview drop-down. The form's
 * size, position and window state are written to a current-user registry key on closing and read
 * back on load, clamped to the virtual screen.
 */
namespace Janus.Windows.GridEX.Design.Designer
{
    using Janus.Windows.GridEX.EditControls;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    internal class GridEXFilterConditionForm : Form
    {
        // Fields
        private IContainer components;
        private Panel panelEX;
        private Button btnOK;
        private Button btnCancel;
        private Button btnPreview;
        private Janus.Windows.GridEX.EditControls.MultiColumnCombo cmbPreview;
        /// <summary>
        /// Each ShowDialog call sets only one of this field and checkedComboBox1; InitDialog and
        /// btnPreview_Click test this one first.
        /// </summary>
        private Janus.Windows.GridEX.EditControls.MultiColumnCombo multiColumnCombo1;
        private Janus.Windows.GridEX.EditControls.CheckedComboBox checkedComboBox1;
        private GridEXFilterConditionControl conditionControl;

        // Methods
        internal GridEXFilterConditionForm()
        {
            this.InitializeComponent();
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
        /// A null combo throws ArgumentNullException before the form is touched.
        /// </summary>
        internal DialogResult ShowDialog(MultiColumnCombo columnCombo)
        {
            if (columnCombo == null)
            {
                throw new ArgumentNullException();
            }
            this.multiColumnCombo1 = columnCombo;
            this.Text = global::a.cli("ᒭᓛᓘᓙᒭᓘᓠᓗᒉᒬᓘᓗᓝᓛᓘᓕᒉᒭᓎᓜᓒᓐᓗᓎᓛᒉᒖᒉ") + columnCombo.Name;
            // InitDialog runs after the combo is stored, because it reads that field to bind the
            // editor.
            this.InitDialog();
            return base.ShowDialog();
        }

        internal DialogResult ShowDialog(CheckedComboBox columnCombo)
        {
            if (columnCombo == null)
            {
                throw new ArgumentNullException();
            }
            this.checkedComboBox1 = columnCombo;
            this.Text = global::a.cli("ᒭᓛᓘᓙᒭᓘᓠᓗᒉᒬᓘᓗᓝᓛᓘᓕᒉᒭᓎᓜᓒᓐᓗᓎᓛᒉᒖᒉ") + this.checkedComboBox1.Name;
            this.InitDialog();
            return base.ShowDialog();
        }

        private void InitDialog()
        {
            this.conditionControl = new GridEXFilterConditionControl();
            this.conditionControl.Dock = DockStyle.Fill;
            // The MultiColumnCombo takes precedence if both fields are set; with neither, the
            // editor gets no grid.
            if (this.multiColumnCombo1 != null)
            {
                this.conditionControl.GridEX = this.multiColumnCombo1.DropDownList;
            }
            else if (this.checkedComboBox1 != null)
            {
                this.conditionControl.GridEX = this.checkedComboBox1.DropDownList;
            }
            this.panelEX.Controls.Add(this.conditionControl);
        }

        private void InitializeComponent()
        {
            GridEXLayout layout = new GridEXLayout();
            this.panelEX = new Panel();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.btnPreview = new Button();
            this.cmbPreview = new Janus.Windows.GridEX.EditControls.MultiColumnCombo();
            base.SuspendLayout();
            this.panelEX.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
            this.panelEX.Location = new Point(4, 4);
            this.panelEX.Name = global::a.cli("ᓙᓊᓗᓎᓕᒚ");
            this.panelEX.Size = new Size(620, 0x157);
            this.panelEX.TabIndex = 0;
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(460, 0x163);
            this.btnOK.Name = global::a.cli("ᓋᓝᓗᒸᒴ");
            this.btnOK.Size = new Size(80, 0x1c);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(0x220, 0x163);
            this.btnCancel.Name = global::a.cli("ᓋᓝᓗᒬᓊᓗᓌᓎᓕ");
            this.btnCancel.Size = new Size(80, 0x1c);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = global::a.cli("ᒬᓊᓗᓌᓎᓕ");
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnPreview.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnPreview.Location = new Point(0x178, 0x163);
            this.btnPreview.Name = global::a.cli("ᓋᓝᓗᒹᓛᓎᓟᓒᓎᓠ");
            this.btnPreview.Size = new Size(80, 0x1c);
            this.btnPreview.TabIndex = 4;
            this.btnPreview.Text = global::a.cli("ᒹᓛᓎᓟᓒᓎᓠᒗᒗᒗ");
            this.btnPreview.Click += new EventHandler(this.btnPreview_Click);
            this.btnPreview.MouseDown += new MouseEventHandler(this.btnPreview_MouseDown);
            this.cmbPreview.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmbPreview.BackColor = SystemColors.Window;
            this.cmbPreview.ControlStyle.ButtonAppearance = ButtonAppearance.Regular;
            layout.LayoutString = global::a.cli("ᒥᒰᓛᓒᓍᒮᓁᒵᓊᓢᓘᓞᓝᒭᓊᓝᓊᒧᒥᒻᓘᓘᓝᒽᓊᓋᓕᓎᒧᒥᒰᓛᓘᓞᓙᒬᓘᓗᓍᓒᓝᓒᓘᓗᒉᒲᒭᒦᒋᒋᒉᒘᒧᒥᒘᒻᓘᓘᓝᒽᓊᓋᓕᓎᒧᒥᓀᓊᓝᓎᓛᓖᓊᓛᓔᒲᓖᓊᓐᓎᒉᒘᒧᒥᒫᓊᓌᓔᒬᓘᓕᓘᓛᒧᒬᓘᓗᓝᓛᓘᓕᒵᓒᓐᓑᓝᒥᒘᒫᓊᓌᓔᒬᓘᓕᓘᓛᒧᒥᒪᓕᓕᓘᓠᒮᓍᓒᓝᒧᒯᓊᓕᓜᓎᒥᒘᒪᓕᓕᓘᓠᒮᓍᓒᓝᒧᒥᒮᓡᓙᓊᓗᓍᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜᒧᒯᓊᓕᓜᓎᒥᒘᒮᓡᓙᓊᓗᓍᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜᒧᒥᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒿᓒᓜᓒᓋᓕᓎᒧᒯᓊᓕᓜᓎᒥᒘᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒿᓒᓜᓒᓋᓕᓎᒧᒥᒱᓒᓍᓎᒼᓎᓕᓎᓌᓝᓒᓘᓗᒧᒱᓒᓐᓑᓕᓒᓐᓑᓝᒥᒘᒱᓒᓍᓎᒼᓎᓕᓎᓌᓝᓒᓘᓗᒧᒥᒘᒰᓛᓒᓍᒮᓁᒵᓊᓢᓘᓞᓝᒭᓊᓝᓊᒧ");
            this.cmbPreview.DesignTimeLayout = layout;
            this.cmbPreview.DisplayMember = "";
            this.cmbPreview.ForeColor = SystemColors.WindowText;
            this.cmbPreview.ImageVerticalAlignment = ImageVerticalAlignment.Center;
            this.cmbPreview.Location = new Point(0x178, 360);
            this.cmbPreview.Name = global::a.cli("ᓖᓞᓕᓝᓒᒬᓘᓕᓞᓖᓗᒬᓘᓖᓋᓘᒚ");
            this.cmbPreview.Size = new Size(0x48, 20);
            this.cmbPreview.TabIndex = 5;
            this.cmbPreview.ValueMember = "";
            this.cmbPreview.Enter += new EventHandler(this.cmbPreview_Enter);
            this.cmbPreview.CloseUp += new EventHandler(this.cmbPreview_CloseUp);
            base.AcceptButton = this.btnOK;
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(0x274, 0x185);
            base.Controls.AddRange(new Control[] { this.btnCancel, this.btnOK, this.panelEX, this.btnPreview, this.cmbPreview });
            this.Name = global::a.cli("ᒭᓛᓘᓙᒭᓘᓠᓗᒭᓎᓜᓒᓐᓗᓎᓛᒭᓒᓊᓕᓘᓐ");
            this.Text = global::a.cli("ᒭᓛᓘᓙᒉᒭᓘᓠᓗᒉᒭᓎᓜᓒᓐᓗᓎᓛ");
            base.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is OK, so ShowDialog returns OK after the condition is
            // committed.
            this.conditionControl.CommitChanges();
            base.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            // Changes are committed first so the preview reflects the edited condition.
            this.conditionControl.CommitChanges();
            if (this.multiColumnCombo1 != null)
            {
                this.cmbPreview.DesignTimeLayout = this.multiColumnCombo1.DesignTimeLayout;
            }
            else if (this.checkedComboBox1.DesignTimeLayout != null)
            {
                this.cmbPreview.DesignTimeLayout = this.checkedComboBox1.DesignTimeLayout;
            }
            // A list holding a single placeholder object gives the preview drop-down one row to
            // show.
            ArrayList list = new ArrayList();
            list.Add(new object());
            this.cmbPreview.DataSource = list;
            // Each click toggles the drop-down; while it is open, its list captures the mouse.
            this.cmbPreview.DroppedDown = !this.cmbPreview.DroppedDown;
            if (this.cmbPreview.DroppedDown)
            {
                this.cmbPreview.DropDownList.Capture = true;
            }
        }

        private void btnPreview_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void cmbPreview_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// When the preview closes, focus returns to the Preview button.
        /// </summary>
        private void cmbPreview_CloseUp(object sender, EventArgs e)
        {
            this.btnPreview.Focus();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Any exception while writing the registry is ignored, so it does not stop the form
            // from closing.
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(global::a.cli("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒳᓊᓗᓞᓜᒉᒼᓢᓜᓝᓎᓖᓜᓅᒶᓞᓕᓝᓒᒬᓘᓕᓞᓖᓗᒬᓘᓖᓋᓘᒉᒬᓘᓗᓝᓛᓘᓕ"));
                key.SetValue("Width", this.Width);
                key.SetValue("Height", this.Height);
                key.SetValue("Top", this.Top);
                key.SetValue("Left", this.Left);
                key.SetValue(global::a.cli("ᓀᓒᓗᓍᓘᓠᒉᒼᓝᓊᓝᓎ"), base.WindowState);
                key.Close();
            }
            catch
            {
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Any exception stops the restore at the point where it occurred and is ignored.
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(global::a.cli("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒳᓊᓗᓞᓜᒉᒼᓢᓜᓝᓎᓖᓜᓅᒶᓞᓕᓝᓒᒬᓘᓕᓞᓖᓗᒬᓘᓖᓋᓘᒉᒬᓘᓗᓝᓛᓘᓕ"));
                // A missing value defaults to Normal, and a saved Minimized state is restored as
                // Normal.
                base.WindowState = (FormWindowState) Enum.Parse(typeof(FormWindowState), (string) key.GetValue(global::a.cli("ᓀᓒᓗᓍᓘᓠᒉᒼᓝᓊᓝᓎ"), "Normal"));
                if (base.WindowState == FormWindowState.Minimized)
                {
                    base.WindowState = FormWindowState.Normal;
                }
                if (base.WindowState != FormWindowState.Minimized)
                {
                    // Missing size or position values fall back to the form's current ones.
                    Rectangle bounds = Rectangle.Empty;
                    bounds.Width = (int) key.GetValue("Width", this.Width);
                    bounds.Height = (int) key.GetValue("Height", this.Height);
                    bounds.Y = (int) key.GetValue("Top", this.Top);
                    bounds.X = (int) key.GetValue("Left", this.Left);
                    // Width and height are capped first, then the rectangle is shifted to fit.
                    // Example: on a virtual screen spanning 0 to 1920, a saved Left of 1800 and
                    // Width of 400 give Right 2200, so X becomes 1520.
                    if (bounds.Width > SystemInformation.VirtualScreen.Width)
                    {
                        bounds.Width = SystemInformation.VirtualScreen.Width;
                    }
                    if (bounds.Height > SystemInformation.VirtualScreen.Height)
                    {
                        bounds.Height = SystemInformation.VirtualScreen.Height;
                    }
                    if (bounds.Right > SystemInformation.VirtualScreen.Right)
                    {
                        bounds.X = SystemInformation.VirtualScreen.Right - bounds.Width;
                    }
                    // The left and top checks run after the right and bottom shifts, so the origin
                    // always ends up on or inside the screen's left and top edges.
                    if (bounds.X < SystemInformation.VirtualScreen.Left)
                    {
                        bounds.X = SystemInformation.VirtualScreen.Left;
                    }
                    if (bounds.Bottom > SystemInformation.VirtualScreen.Bottom)
                    {
                        bounds.Y = SystemInformation.VirtualScreen.Bottom - bounds.Height;
                    }
                    if (bounds.Y < SystemInformation.VirtualScreen.Top)
                    {
                        bounds.Y = SystemInformation.VirtualScreen.Top;
                    }
                    this.Bounds = bounds;
                }
                key.Close();
            }
            catch
            {
            }
        }
    }
}
