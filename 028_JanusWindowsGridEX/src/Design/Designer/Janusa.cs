/*
 * Modal dialog that hosts a Janush designer for one MultiColumnCombo. ShowDesigner stores the
 * combo, sets the window title, attaches the designer to the combo's DropDownList grid and then
 * blocks in ShowDialog. The Preview button runs the designer's validity check and copies the
 * edited layout into a small second combo on the form, so its drop-down can be opened to look at
 * the result. Window size, position and state are read from a per-user registry key when the form
 * loads and written back when it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX.Design.Designer
{
	internal class Janusa : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnPreview;
        /// <summary>
        /// Preview copy placed beside the buttons; it receives the edited combo's LayoutData only
        /// when Preview is clicked.
        /// </summary>
        private Janus.Windows.GridEX.EditControls.MultiColumnCombo multiColumnCombo1;
        private System.ComponentModel.Container components;
		/// <summary>
		/// Combo being designed; ShowDesigner sets it before InitializeDesigner reads it.
		/// </summary>
		private MultiColumnCombo columnCombo;
		private Janush designerControl;

		protected override void Dispose(bool disposing)
		{
			if( disposing && this.components != null )
				this.components.Dispose();
			base.Dispose( disposing );
		}

		internal void ShowDesigner(MultiColumnCombo column)
		{
            // A null combo is rejected before any field or title changes.
            if (column == null)
				throw new ArgumentNullException();
			this.columnCombo = column;
			Text = "DropDown Control Designer - " + column.Name;
			this.InitializeDesigner();
			this.ShowDialog();
		}

		/// <summary>
		/// Creates the designer and fills the panel with it. Assigning GridEX through the Janusc
		/// interface makes the designer set itself up for the combo's drop-down grid.
		/// </summary>
		void InitializeDesigner()
		{
			designerControl = new Janush();
			designerControl.Dock = DockStyle.Fill;
			designerControl.DropDownList = this.columnCombo;
			((Janusc)designerControl).GridEX = columnCombo.DropDownList;
			panel1.Controls.Add(designerControl);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
			Janus.Windows.GridEX.GridEXLayout gridEXLayout1 = new Janus.Windows.GridEX.GridEXLayout();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.multiColumnCombo1 = new Janus.Windows.GridEX.EditControls.MultiColumnCombo();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Location = new System.Drawing.Point(4, 4);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(620, 343);
			this.panel1.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(460, 355);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 28);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(544, 355);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 28);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnPreview
			// 
			this.btnPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnPreview.Location = new System.Drawing.Point(376, 355);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(80, 28);
			this.btnPreview.TabIndex = 4;
			this.btnPreview.Text = "Preview...";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			this.btnPreview.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnPreview_MouseDown);
			// 
			// multiColumnCombo1
			// 
			this.multiColumnCombo1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.multiColumnCombo1.BackColor = System.Drawing.SystemColors.Window;
			this.multiColumnCombo1.ControlStyle.ButtonAppearance = ButtonAppearance.Regular;
			gridEXLayout1.LayoutString = "<GridEXLayoutData><RootTable><GroupCondition ID=\"\" /></RootTable><WatermarkImage " +
				"/><BackColor>ControlLight</BackColor><AllowEdit>False</AllowEdit><ExpandableGrou" +
				"ps>False</ExpandableGroups><GroupByBoxVisible>False</GroupByBoxVisible><HideSele" +
				"ction>Highlight</HideSelection></GridEXLayoutData>";
			this.multiColumnCombo1.DesignTimeLayout = gridEXLayout1;
			this.multiColumnCombo1.DisplayMember = "";
			this.multiColumnCombo1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.multiColumnCombo1.ImageVerticalAlignment = ImageVerticalAlignment.Center;
			this.multiColumnCombo1.Location = new System.Drawing.Point(376, 360);
			this.multiColumnCombo1.Name = "multiColumnCombo1";
			this.multiColumnCombo1.Size = new System.Drawing.Size(72, 20);
			this.multiColumnCombo1.TabIndex = 5;
			this.multiColumnCombo1.ValueMember = "";
			this.multiColumnCombo1.Enter += new System.EventHandler(this.multiColumnCombo1_Enter);
			this.multiColumnCombo1.CloseUp += new System.EventHandler(this.multiColumnCombo1_CloseUp);
			// 
			// DropDownDesignerDialog
			// 
			this.AcceptButton = ((IButtonControl)(this.btnOK));
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = ((IButtonControl)(this.btnCancel));
			this.ClientSize = new System.Drawing.Size(628, 389);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.multiColumnCombo1);
			this.Name = "DropDownDesignerDialog";
			this.Text = "Drop Down Designer";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs the designer's validity check on the current editor before closing; the OK result
		/// comes from the button's DialogResult.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			((Janusc)this.designerControl).IsDocumentValid();
			this.Close();		
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

        private void btnPreview_Click(object sender, System.EventArgs e)
		{
			((Janusc)this.designerControl).IsDocumentValid();
			// The preview combo takes the layout being edited, so what drops down reflects unsaved
			// designer changes.
			this.multiColumnCombo1.LayoutData = columnCombo.LayoutData;
			// A one-item list of a plain object gives the preview drop-down a single row to show.
			System.Collections.ArrayList aw = new System.Collections.ArrayList();
			aw.Add(new object());
			this.multiColumnCombo1.DataSource = aw;
            // Each click toggles the drop-down. When it opens, the list captures the mouse.
            this.multiColumnCombo1.DroppedDown = !this.multiColumnCombo1.DroppedDown;
            if (this.multiColumnCombo1.DroppedDown)
                this.multiColumnCombo1.DropDownList.Capture = true;

		}

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            try
            {
                // CreateSubKey opens the key or creates it. Any registry failure is swallowed so
                // that closing still goes ahead.
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Janus Systems\MultiColumnCombo Control"))
                {
                    key.SetValue("Width", this.Width);
                    key.SetValue("Height", this.Height);
                    key.SetValue("Top", this.Top);
                    key.SetValue("Left", this.Left);
                    key.SetValue("Window State", (int)this.WindowState);
                }
            }
            catch {}
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Janus Systems\MultiColumnCombo Control"))
                {
                    Rectangle rectangle = Rectangle.Empty;
                    // The form's current values act as defaults, so with nothing stored the bounds
                    // come out unchanged. A failed read skips the remaining steps.
                    rectangle.Width = (int)key.GetValue("Width", this.Width);
                    rectangle.Height = (int)key.GetValue("Height", this.Height);
                    rectangle.Y = (int)key.GetValue("Top", this.Top);
                    rectangle.X = (int)key.GetValue("Left", this.Left);
                    this.Bounds = rectangle;
                    // The window state is applied after Bounds, and the stored int is cast back to
                    // FormWindowState.
                    this.WindowState = (FormWindowState)key.GetValue("Window State", FormWindowState.Normal);
                }
            }
            catch {}
        }

        private void btnPreview_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void multiColumnCombo1_Enter(object sender, System.EventArgs e)
        {
        }

        private void multiColumnCombo1_CloseUp(object sender, System.EventArgs e)
        {
           // After the preview drop-down closes, focus returns to the Preview button.
           this.btnPreview.Focus();        
        }
	}
}
