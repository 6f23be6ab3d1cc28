/*
 * A modal design-time dialog shows two tabs for a VisualStyleManager: one tab holds a
 * ColorSchemesPage, and the other holds a ManagedControlsPage built from the manager and a
 * designer host. ShowForm stores both inputs, builds the two pages, then shows the dialog. If the
 * second page cannot be built, a warning label is shown on its tab instead.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.Common.Design
{	
	internal class VisualStyleManagerEditorForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnOkay;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.Label lblWarning;
		private System.Windows.Forms.ImageList imageList1;

		private VisualStyleManager visualStyleManager1;
		private System.ComponentModel.Design.IDesignerHost designerHost;

		private ColorSchemesPage layoutControlHolder;
		private ManagedControlsPage layoutHolder;

		/// <summary>
		/// imageList1 is created with components, so disposing components releases it.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisualStyleManagerEditorForm));
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnOkay = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.lblWarning = new System.Windows.Forms.Label();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panel1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnOkay);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 332);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(525, 37);
			this.panel1.TabIndex = 2;
			// 
			// btnOkay
			// 
			this.btnOkay.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOkay.Location = new System.Drawing.Point(441, 6);
			this.btnOkay.Name = "btnOkay";
			this.btnOkay.Size = new System.Drawing.Size(80, 24);
			this.btnOkay.TabIndex = 0;
			this.btnOkay.Text = "&OK";
			this.btnOkay.UseVisualStyleBackColor = true;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.ImageList = this.imageList1;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(525, 332);
			this.tabControl1.TabIndex = 3;
			// 
			// tabPage1
			// 
			this.tabPage1.ImageIndex = 1;
			this.tabPage1.Location = new System.Drawing.Point(4, 23);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(517, 305);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Layout Control";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.lblWarning);
			this.tabPage2.ImageIndex = 0;
			this.tabPage2.Location = new System.Drawing.Point(4, 23);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(517, 305);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Layouts";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// lblWarning
			// 
			this.lblWarning.AutoSize = true;
			this.lblWarning.Location = new System.Drawing.Point(8, 12);
			this.lblWarning.Name = "lblWarning";
			this.lblWarning.Size = new System.Drawing.Size(175, 13);
			this.lblWarning.TabIndex = 1;
			this.lblWarning.Text = "No Layouts are defined for this project.";
			this.lblWarning.Visible = false;
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
			this.imageList1.Images.SetKeyName(0, "Layouts32X32.bmp");
			this.imageList1.Images.SetKeyName(1, "LayoutControl32X32.bmp");
			// 
			// VisualStyleManagerEditorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(525, 369);
			this.ControlBox = false;
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.panel1);
			this.Name = "VisualStyleManagerEditorForm";
			this.Text = "JanusStudio Code Snippet Generator";
			this.panel1.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			this.ResumeLayout(false);

		}
		
		internal VisualStyleManagerEditorForm()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// The fields are set before either populate call because both methods read them.
		/// </summary>
		internal DialogResult ShowForm(VisualStyleManager visualStyleManager1, System.ComponentModel.Design.IDesignerHost designerHost)
		{
			this.visualStyleManager1 = visualStyleManager1;
			this.designerHost = designerHost;

			PopulateLayoutControl();
			PopulateLayouts();

			return ShowDialog();
		}

		private void PopulateLayoutControl()
		{
			layoutControlHolder = new ColorSchemesPage();
			layoutControlHolder.SetManager(visualStyleManager1);
			layoutControlHolder.Dock = DockStyle.Fill;
			layoutControlHolder.Parent = tabPage1;
		}

		/// <summary>
		/// Any exception while building or attaching the page is swallowed: layoutHolder becomes
		/// null and the hidden label is revealed.
		/// </summary>
		private void PopulateLayouts()
		{
			try
			{
				lblWarning.Visible = false;
				layoutHolder = new ManagedControlsPage(visualStyleManager1, designerHost);
				layoutHolder.Dock = DockStyle.Fill;
				layoutHolder.Parent = tabPage2;	
			}
			catch
			{
				layoutHolder = null;
				lblWarning.Visible = true;
			}
		}
	}
}
