#pragma warning disable 1591

namespace Janus.Windows.UI.Design
{
	partial class AddPanelWizard
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AddPanelWizard));
            this.btnNext = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.ilsImages = new System.Windows.Forms.ImageList(this.components);
            this.pnlPage2 = new System.Windows.Forms.Panel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtName2 = new System.Windows.Forms.TextBox();
            this.lblName2 = new System.Windows.Forms.Label();
            this.lblName1 = new System.Windows.Forms.Label();
            this.txtName1 = new System.Windows.Forms.TextBox();
            this.pnlPanel2 = new JNSAU();
            this.grbExamples = new System.Windows.Forms.GroupBox();
            this.uiPanelManager1 = new System.Windows.Forms.Panel();
            this.Label12 = new System.Windows.Forms.Label();
            this.Label3 = new System.Windows.Forms.Label();
            this.Label4 = new System.Windows.Forms.Label();
            this.btnBack = new System.Windows.Forms.Button();
            this.optNewPanel = new System.Windows.Forms.RadioButton();
            this.pnlPage3 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cboDockState = new Janus.Windows.EditControls.UIComboBox();
            this.cboDockStyle = new Janus.Windows.EditControls.UIComboBox();
            this.Label6 = new System.Windows.Forms.Label();
            this.PictureBox1 = new System.Windows.Forms.PictureBox();
            this.optAddToExistingPanel = new System.Windows.Forms.RadioButton();
            this.grbAddPanel = new System.Windows.Forms.GroupBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.cboInnerPanels = new Janus.Windows.EditControls.UIComboBox();
            this.Label14 = new System.Windows.Forms.Label();
            this.PictureBox2 = new System.Windows.Forms.PictureBox();
            this.optExistingInnerPanel = new System.Windows.Forms.RadioButton();
            this.Label15 = new System.Windows.Forms.Label();
            this.grbGroups = new System.Windows.Forms.GroupBox();
            this.PictureBox4 = new System.Windows.Forms.PictureBox();
            this.Label16 = new System.Windows.Forms.Label();
            this.chkStaticGroup = new System.Windows.Forms.CheckBox();
            this.Label2 = new System.Windows.Forms.Label();
            this.cboGroupsInPanel = new Janus.Windows.EditControls.UIComboBox();
            this.cboGroupsPanels = new Janus.Windows.EditControls.UIComboBox();
            this.Label9 = new System.Windows.Forms.Label();
            this.pnlPage1 = new System.Windows.Forms.Panel();
            this.cboDynamicPanel = new Janus.Windows.EditControls.UIComboBox();
            this.PictureBox5 = new System.Windows.Forms.PictureBox();
            this.optAnotherDynamicPanel = new System.Windows.Forms.RadioButton();
            this.PictureBox3 = new System.Windows.Forms.PictureBox();
            this.PictureBox11 = new System.Windows.Forms.PictureBox();
            this.Label11 = new System.Windows.Forms.Label();
            this.Label10 = new System.Windows.Forms.Label();
            this.Label5 = new System.Windows.Forms.Label();
            this.Label13 = new System.Windows.Forms.Label();
            this.Label7 = new System.Windows.Forms.Label();
            this.Label8 = new System.Windows.Forms.Label();
            this.cboComboStyle = new Janus.Windows.EditControls.UIComboBox();
            this.optPanel = new System.Windows.Forms.RadioButton();
            this.optGroupPanel = new System.Windows.Forms.RadioButton();
            this.btnFinish = new System.Windows.Forms.Button();
            this.pnlPage2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.grbExamples.SuspendLayout();
            this.pnlPage3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grbAddPanel.SuspendLayout();
            this.grbGroups.SuspendLayout();
            this.pnlPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnNext
            // 
            this.btnNext.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnNext.Location = new System.Drawing.Point(419, 348);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(80, 24);
            this.btnNext.TabIndex = 2;
            this.btnNext.Text = "&Finish";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCancel.ImageIndex = 2;
            this.btnCancel.ImageList = this.ilsImages;
            this.btnCancel.Location = new System.Drawing.Point(327, 348);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ilsImages
            // 
            this.ilsImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            this.ilsImages.ImageSize = new System.Drawing.Size(16, 16);
            this.ilsImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilsImages.ImageStream")));
            this.ilsImages.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // pnlPage2
            // 
            this.pnlPage2.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.groupBox3,
            this.grbExamples,
            this.Label12});
            this.pnlPage2.Name = "pnlPage2";
            this.pnlPage2.Size = new System.Drawing.Size(600, 340);
            this.pnlPage2.TabIndex = 7;
            this.pnlPage2.Visible = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.txtName2,
            this.lblName2,
            this.lblName1,
            this.txtName1,
            this.pnlPanel2});
            this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBox3.Location = new System.Drawing.Point(10, 40);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(340, 290);
            this.groupBox3.TabIndex = 26;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Name and size of the new panel";
            // 
            // txtName2
            // 
            this.txtName2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.txtName2.Location = new System.Drawing.Point(61, 22);
            this.txtName2.Name = "txtName2";
            this.txtName2.Size = new System.Drawing.Size(110, 21);
            this.txtName2.TabIndex = 0;
            this.txtName2.Text = "";
            // 
            // lblName2
            // 
            this.lblName2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblName2.Location = new System.Drawing.Point(181, 25);
            this.lblName2.Name = "lblName2";
            this.lblName2.Size = new System.Drawing.Size(35, 13);
            this.lblName2.TabIndex = 4;
            this.lblName2.Text = "Text:";
            // 
            // lblName1
            // 
            this.lblName1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblName1.Location = new System.Drawing.Point(13, 24);
            this.lblName1.Name = "lblName1";
            this.lblName1.Size = new System.Drawing.Size(43, 15);
            this.lblName1.TabIndex = 1;
            this.lblName1.Text = "Name:";
            // 
            // txtName1
            // 
            this.txtName1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.txtName1.Location = new System.Drawing.Point(220, 22);
            this.txtName1.Name = "txtName1";
            this.txtName1.Size = new System.Drawing.Size(110, 21);
            this.txtName1.TabIndex = 3;
            this.txtName1.Text = "";
            this.txtName1.TextChanged += new System.EventHandler(this.txtName1_TextChanged);
            // 
            // pnlPanel2
            // 
            this.pnlPanel2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.pnlPanel2.Location = new System.Drawing.Point(9, 52);
            this.pnlPanel2.Name = "pnlPanel2";
            this.pnlPanel2.Size = new System.Drawing.Size(324, 230);
            this.pnlPanel2.TabIndex = 15;
            // 
            // grbExamples
            // 
            this.grbExamples.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.uiPanelManager1});
            this.grbExamples.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.grbExamples.Location = new System.Drawing.Point(358, 40);
            this.grbExamples.Name = "grbExamples";
            this.grbExamples.Size = new System.Drawing.Size(228, 290);
            this.grbExamples.TabIndex = 25;
            this.grbExamples.TabStop = false;
            this.grbExamples.Text = "Layout example";
            // 
            // uiPanelManager1
            // 
            this.uiPanelManager1.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.uiPanelManager1.Location = new System.Drawing.Point(8, 17);
            this.uiPanelManager1.Name = "uiPanelManager1";
            this.uiPanelManager1.Size = new System.Drawing.Size(212, 262);
            this.uiPanelManager1.TabIndex = 13;
            // 
            // Label12
            // 
            this.Label12.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Label12.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.Label12.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Label12.Location = new System.Drawing.Point(8, 8);
            this.Label12.Name = "Label12";
            this.Label12.Size = new System.Drawing.Size(572, 25);
            this.Label12.TabIndex = 24;
            this.Label12.Text = "     Name and size";
            this.Label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label3
            // 
            this.Label3.Location = new System.Drawing.Point(23, 45);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(63, 13);
            this.Label3.TabIndex = 10;
            this.Label3.Text = "DockState:";
            // 
            // Label4
            // 
            this.Label4.Location = new System.Drawing.Point(281, 45);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(72, 15);
            this.Label4.TabIndex = 8;
            this.Label4.Text = "DockSytle:";
            // 
            // btnBack
            // 
            this.btnBack.Image = ((System.Drawing.Image)(resources.GetObject("btnBack.Image")));
            this.btnBack.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnBack.ImageIndex = 3;
            this.btnBack.ImageList = this.ilsImages;
            this.btnBack.Location = new System.Drawing.Point(244, 348);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(80, 24);
            this.btnBack.TabIndex = 8;
            this.btnBack.Text = "    &Back";
            this.btnBack.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // optNewPanel
            // 
            this.optNewPanel.Location = new System.Drawing.Point(43, 43);
            this.optNewPanel.Name = "optNewPanel";
            this.optNewPanel.Size = new System.Drawing.Size(77, 17);
            this.optNewPanel.TabIndex = 13;
            this.optNewPanel.Text = "New panel";
            this.optNewPanel.CheckedChanged += new System.EventHandler(this.optNewPanel_CheckedChanged);
            // 
            // pnlPage3
            // 
            this.pnlPage3.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.optNewPanel,
            this.groupBox1,
            this.optAddToExistingPanel,
            this.grbAddPanel,
            this.optExistingInnerPanel,
            this.Label15,
            this.grbGroups});
            this.pnlPage3.Name = "pnlPage3";
            this.pnlPage3.Size = new System.Drawing.Size(600, 340);
            this.pnlPage3.TabIndex = 9;
            this.pnlPage3.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.Label3,
            this.cboDockState,
            this.cboDockStyle,
            this.Label4,
            this.Label6,
            this.PictureBox1});
            this.groupBox1.Location = new System.Drawing.Point(29, 45);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(530, 76);
            this.groupBox1.TabIndex = 28;
            this.groupBox1.TabStop = false;
            // 
            // cboDockState
            // 
            this.cboDockState.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboDockState.DropListFont = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cboDockState.Enabled = false;
            this.cboDockState.ImageList = this.ilsImages;
            this.cboDockState.Location = new System.Drawing.Point(115, 43);
            this.cboDockState.Name = "cboDockState";
            this.cboDockState.Size = new System.Drawing.Size(144, 23);
            this.cboDockState.TabIndex = 24;
            this.cboDockState.SelectedItemChanged += new System.EventHandler(this.cboDockState_SelectedItemChanged);
            // 
            // cboDockStyle
            // 
            this.cboDockStyle.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboDockStyle.DropListFont = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cboDockStyle.Enabled = false;
            this.cboDockStyle.ImageList = this.ilsImages;
            this.cboDockStyle.Location = new System.Drawing.Point(351, 43);
            this.cboDockStyle.Name = "cboDockStyle";
            this.cboDockStyle.Size = new System.Drawing.Size(144, 23);
            this.cboDockStyle.TabIndex = 25;
            this.cboDockStyle.SelectedItemChanged += new System.EventHandler(this.cboDockStyle_SelectedItemChanged);
            // 
            // Label6
            // 
            this.Label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Label6.Location = new System.Drawing.Point(115, 18);
            this.Label6.Name = "Label6";
            this.Label6.Size = new System.Drawing.Size(391, 12);
            this.Label6.TabIndex = 29;
            this.Label6.Text = "Define where this panel will be initially located and what will be its size.";
            // 
            // PictureBox1
            // 
            this.PictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("PictureBox1.Image")));
            this.PictureBox1.Location = new System.Drawing.Point(43, 19);
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.Size = new System.Drawing.Size(16, 16);
            this.PictureBox1.TabIndex = 30;
            this.PictureBox1.TabStop = false;
            // 
            // optAddToExistingPanel
            // 
            this.optAddToExistingPanel.Location = new System.Drawing.Point(43, 135);
            this.optAddToExistingPanel.Name = "optAddToExistingPanel";
            this.optAddToExistingPanel.Size = new System.Drawing.Size(159, 14);
            this.optAddToExistingPanel.TabIndex = 14;
            this.optAddToExistingPanel.Text = "Add a panel to an existing panel";
            this.optAddToExistingPanel.CheckedChanged += new System.EventHandler(this.optAddToExistingPanel_CheckedChanged);
            // 
            // grbAddPanel
            // 
            this.grbAddPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.Label1,
            this.cboInnerPanels,
            this.Label14,
            this.PictureBox2});
            this.grbAddPanel.Location = new System.Drawing.Point(29, 134);
            this.grbAddPanel.Name = "grbAddPanel";
            this.grbAddPanel.Size = new System.Drawing.Size(530, 76);
            this.grbAddPanel.TabIndex = 27;
            this.grbAddPanel.TabStop = false;
            // 
            // Label1
            // 
            this.Label1.Location = new System.Drawing.Point(23, 50);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(73, 16);
            this.Label1.TabIndex = 17;
            this.Label1.Text = "Panel:";
            // 
            // cboInnerPanels
            // 
            this.cboInnerPanels.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboInnerPanels.DropListFont = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cboInnerPanels.Enabled = false;
            this.cboInnerPanels.ImageList = this.ilsImages;
            this.cboInnerPanels.Location = new System.Drawing.Point(115, 46);
            this.cboInnerPanels.Name = "cboInnerPanels";
            this.cboInnerPanels.Size = new System.Drawing.Size(256, 23);
            this.cboInnerPanels.TabIndex = 15;
            // 
            // Label14
            // 
            this.Label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Label14.Location = new System.Drawing.Point(115, 21);
            this.Label14.Name = "Label14";
            this.Label14.Size = new System.Drawing.Size(313, 12);
            this.Label14.TabIndex = 31;
            this.Label14.Text = "Add a panel to an existing board in the same group of the panel.";
            // 
            // PictureBox2
            // 
            this.PictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("PictureBox2.Image")));
            this.PictureBox2.Location = new System.Drawing.Point(21, 20);
            this.PictureBox2.Name = "PictureBox2";
            this.PictureBox2.Size = new System.Drawing.Size(88, 24);
            this.PictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.PictureBox2.TabIndex = 31;
            this.PictureBox2.TabStop = false;
            // 
            // optExistingInnerPanel
            // 
            this.optExistingInnerPanel.Location = new System.Drawing.Point(43, 225);
            this.optExistingInnerPanel.Name = "optExistingInnerPanel";
            this.optExistingInnerPanel.Size = new System.Drawing.Size(148, 14);
            this.optExistingInnerPanel.TabIndex = 16;
            this.optExistingInnerPanel.Text = "Add a panel to existing inner panel";
            this.optExistingInnerPanel.CheckedChanged += new System.EventHandler(this.optExistingInnerPanel_CheckedChanged);
            // 
            // Label15
            // 
            this.Label15.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Label15.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.Label15.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Label15.Location = new System.Drawing.Point(8, 8);
            this.Label15.Name = "Label15";
            this.Label15.Size = new System.Drawing.Size(572, 25);
            this.Label15.TabIndex = 26;
            this.Label15.Text = "     Placement of the panel";
            this.Label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // grbGroups
            // 
            this.grbGroups.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.PictureBox4,
            this.Label16,
            this.chkStaticGroup,
            this.Label2,
            this.cboGroupsInPanel,
            this.cboGroupsPanels,
            this.Label9});
            this.grbGroups.Enabled = false;
            this.grbGroups.Location = new System.Drawing.Point(29, 223);
            this.grbGroups.Name = "grbGroups";
            this.grbGroups.Size = new System.Drawing.Size(530, 108);
            this.grbGroups.TabIndex = 23;
            this.grbGroups.TabStop = false;
            // 
            // PictureBox4
            // 
            this.PictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("PictureBox4.Image")));
            this.PictureBox4.Location = new System.Drawing.Point(21, 20);
            this.PictureBox4.Name = "PictureBox4";
            this.PictureBox4.Size = new System.Drawing.Size(88, 24);
            this.PictureBox4.TabIndex = 32;
            this.PictureBox4.TabStop = false;
            // 
            // Label16
            // 
            this.Label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Label16.Location = new System.Drawing.Point(113, 26);
            this.Label16.Name = "Label16";
            this.Label16.Size = new System.Drawing.Size(371, 12);
            this.Label16.TabIndex = 30;
            this.Label16.Text = "Add a panel to anyl existing group. If a new group is needed then it will be crea" +
                "ted.";
            // 
            // chkStaticGroup
            // 
            this.chkStaticGroup.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkStaticGroup.Location = new System.Drawing.Point(416, 74);
            this.chkStaticGroup.Name = "chkStaticGroup";
            this.chkStaticGroup.Size = new System.Drawing.Size(92, 24);
            this.chkStaticGroup.TabIndex = 24;
            this.chkStaticGroup.Text = "Static group";
            // 
            // Label2
            // 
            this.Label2.Location = new System.Drawing.Point(22, 81);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(72, 15);
            this.Label2.TabIndex = 23;
            this.Label2.Text = "Group style:";
            // 
            // cboGroupsInPanel
            // 
            this.cboGroupsInPanel.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboGroupsInPanel.DropListFont = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cboGroupsInPanel.Enabled = false;
            this.cboGroupsInPanel.Location = new System.Drawing.Point(113, 77);
            this.cboGroupsInPanel.Name = "cboGroupsInPanel";
            this.cboGroupsInPanel.Size = new System.Drawing.Size(256, 22);
            this.cboGroupsInPanel.TabIndex = 20;
            // 
            // cboGroupsPanels
            // 
            this.cboGroupsPanels.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboGroupsPanels.DropListFont = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cboGroupsPanels.Enabled = false;
            this.cboGroupsPanels.Location = new System.Drawing.Point(113, 51);
            this.cboGroupsPanels.Name = "cboGroupsPanels";
            this.cboGroupsPanels.Size = new System.Drawing.Size(256, 22);
            this.cboGroupsPanels.TabIndex = 18;
            // 
            // Label9
            // 
            this.Label9.Location = new System.Drawing.Point(22, 55);
            this.Label9.Name = "Label9";
            this.Label9.Size = new System.Drawing.Size(88, 16);
            this.Label9.TabIndex = 19;
            this.Label9.Text = "Panels group:";
            // 
            // pnlPage1
            // 
            this.pnlPage1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.cboDynamicPanel,
            this.PictureBox5,
            this.optAnotherDynamicPanel,
            this.PictureBox3,
            this.PictureBox11,
            this.Label11,
            this.Label10,
            this.Label5,
            this.Label13,
            this.Label7,
            this.Label8,
            this.cboComboStyle,
            this.optPanel,
            this.optGroupPanel});
            this.pnlPage1.Name = "pnlPage1";
            this.pnlPage1.Size = new System.Drawing.Size(600, 340);
            this.pnlPage1.TabIndex = 10;
            // 
            // cboDynamicPanel
            // 
            this.cboDynamicPanel.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboDynamicPanel.DropListFont = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cboDynamicPanel.Enabled = false;
            this.cboDynamicPanel.Location = new System.Drawing.Point(193, 291);
            this.cboDynamicPanel.Name = "cboDynamicPanel";
            this.cboDynamicPanel.Size = new System.Drawing.Size(286, 21);
            this.cboDynamicPanel.TabIndex = 32;
            this.cboDynamicPanel.Visible = false;
            this.cboDynamicPanel.SelectedIndexChanged += new System.EventHandler(this.cboDynamicPanel_SelectedIndexChanged);
            // 
            // PictureBox5
            // 
            this.PictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("PictureBox5.Image")));
            this.PictureBox5.Location = new System.Drawing.Point(43, 291);
            this.PictureBox5.Name = "PictureBox5";
            this.PictureBox5.Size = new System.Drawing.Size(16, 16);
            this.PictureBox5.TabIndex = 31;
            this.PictureBox5.TabStop = false;
            this.PictureBox5.Visible = false;
            // 
            // optAnotherDynamicPanel
            // 
            this.optAnotherDynamicPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.optAnotherDynamicPanel.Location = new System.Drawing.Point(23, 288);
            this.optAnotherDynamicPanel.Name = "optAnotherDynamicPanel";
            this.optAnotherDynamicPanel.Size = new System.Drawing.Size(237, 24);
            this.optAnotherDynamicPanel.TabIndex = 30;
            this.optAnotherDynamicPanel.Text = "Another dynamic panel";
            this.optAnotherDynamicPanel.Visible = false;
            this.optAnotherDynamicPanel.CheckedChanged += new System.EventHandler(this.optAnotherDynamicPanel_CheckedChanged);
            // 
            // PictureBox3
            // 
            this.PictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("PictureBox3.Image")));
            this.PictureBox3.Location = new System.Drawing.Point(40, 163);
            this.PictureBox3.Name = "PictureBox3";
            this.PictureBox3.Size = new System.Drawing.Size(16, 16);
            this.PictureBox3.TabIndex = 29;
            this.PictureBox3.TabStop = false;
            // 
            // PictureBox11
            // 
            this.PictureBox11.Image = ((System.Drawing.Image)(resources.GetObject("PictureBox11.Image")));
            this.PictureBox11.Location = new System.Drawing.Point(40, 63);
            this.PictureBox11.Name = "PictureBox11";
            this.PictureBox11.Size = new System.Drawing.Size(16, 16);
            this.PictureBox11.TabIndex = 28;
            this.PictureBox11.TabStop = false;
            // 
            // Label11
            // 
            this.Label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Label11.Location = new System.Drawing.Point(67, 244);
            this.Label11.Name = "Label11";
            this.Label11.Size = new System.Drawing.Size(507, 48);
            this.Label11.TabIndex = 27;
            this.Label11.Text = "A group panel is a panel like a normal panel. The difference is that a group pane" +
                "l contains a collection of dynamic panels. This gives a more control on how the " +
                "panels will be viewed after groups.";
            // 
            // Label10
            // 
            this.Label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Label10.Location = new System.Drawing.Point(67, 110);
            this.Label10.Name = "Label10";
            this.Label10.Size = new System.Drawing.Size(476, 30);
            this.Label10.TabIndex = 26;
            this.Label10.Text = "A panel can be placed inside another panel. When a panal contains other panels in" +
                "side it is called inner panel.";
            // 
            // Label5
            // 
            this.Label5.Location = new System.Drawing.Point(67, 222);
            this.Label5.Name = "Label5";
            this.Label5.Size = new System.Drawing.Size(507, 22);
            this.Label5.TabIndex = 25;
            this.Label5.Text = "An inner panel is a dynamic panel that has the energy of to be dragged to another" +
                " panel. When one inner panel is dragged to another panel it will cause the two o" +
                "r more panels to be combined.";
            // 
            // Label13
            // 
            this.Label13.Location = new System.Drawing.Point(67, 91);
            this.Label13.Name = "Label13";
            this.Label13.Size = new System.Drawing.Size(483, 17);
            this.Label13.TabIndex = 24;
            this.Label13.Text = "A dynamic panel is a panel that can be dragged along another panel. When a dynami" +
                "c panel is dragged to another panel it will cause the two or more panels to be c" +
                "ombined.";
            // 
            // Label7
            // 
            this.Label7.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Label7.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.Label7.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Label7.Location = new System.Drawing.Point(8, 8);
            this.Label7.Name = "Label7";
            this.Label7.Size = new System.Drawing.Size(572, 25);
            this.Label7.TabIndex = 23;
            this.Label7.Text = "     Define which type of panel you want to add";
            this.Label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label8
            // 
            this.Label8.Location = new System.Drawing.Point(69, 185);
            this.Label8.Name = "Label8";
            this.Label8.Size = new System.Drawing.Size(78, 24);
            this.Label8.TabIndex = 22;
            this.Label8.Text = "Group style:";
            this.Label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboComboStyle
            // 
            this.cboComboStyle.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboComboStyle.DropListFont = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cboComboStyle.Enabled = false;
            this.cboComboStyle.Location = new System.Drawing.Point(154, 188);
            this.cboComboStyle.Name = "cboComboStyle";
            this.cboComboStyle.Size = new System.Drawing.Size(184, 21);
            this.cboComboStyle.TabIndex = 21;
            // 
            // optPanel
            // 
            this.optPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.optPanel.Location = new System.Drawing.Point(21, 158);
            this.optPanel.Name = "optPanel";
            this.optPanel.Size = new System.Drawing.Size(283, 24);
            this.optPanel.TabIndex = 1;
            this.optPanel.Text = "Panels that can have inner panels";
            this.optPanel.CheckedChanged += new System.EventHandler(this.optPanel_CheckedChanged);
            // 
            // optGroupPanel
            // 
            this.optGroupPanel.Checked = true;
            this.optGroupPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.optGroupPanel.Location = new System.Drawing.Point(21, 61);
            this.optGroupPanel.Name = "optGroupPanel";
            this.optGroupPanel.Size = new System.Drawing.Size(160, 24);
            this.optGroupPanel.TabIndex = 0;
            this.optGroupPanel.TabStop = true;
            this.optGroupPanel.Text = "Group panels";
            // 
            // btnFinish
            // 
            this.btnFinish.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnFinish.Location = new System.Drawing.Point(504, 348);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new System.Drawing.Size(80, 24);
            this.btnFinish.TabIndex = 11;
            this.btnFinish.Text = "Finish";
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // AddPanelWizard
            // 
            this.AcceptButton = this.btnNext;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this.btnFinish;
            this.ClientSize = new System.Drawing.Size(592, 380);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnFinish,
            this.btnBack,
            this.btnCancel,
            this.btnNext,
            this.pnlPage1,
            this.pnlPage2,
            this.pnlPage3});
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddPanelWizard";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Add a dynamic panel";
            this.Load += new System.EventHandler(this.AddPanelWizard_Load);
            this.pnlPage2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.grbExamples.ResumeLayout(false);
            this.pnlPage3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.grbAddPanel.ResumeLayout(false);
            this.grbGroups.ResumeLayout(false);
            this.pnlPage1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnCancel;
        private int _CurrentPageIndex;
        private System.Windows.Forms.Panel pnlPage2;
        private System.Windows.Forms.Panel pnlPage3;
        private System.Windows.Forms.RadioButton optAddToExistingPanel;
        private System.Windows.Forms.Panel pnlPage1;
        private System.Windows.Forms.Button btnFinish;
        private System.Windows.Forms.Control[] pages;
        private Janus.Windows.EditControls.UIComboBox cboDynamicPanel;
        private System.Windows.Forms.Label Label12;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox txtName2;
        private System.Windows.Forms.Label lblName2;
        private System.Windows.Forms.Label lblName1;
        private System.Windows.Forms.TextBox txtName1;
        private JNSAU pnlPanel2;
        private System.Windows.Forms.GroupBox grbExamples;
        private System.Windows.Forms.Label Label3;
        private System.Windows.Forms.Label Label4;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.RadioButton optNewPanel;
        private Janus.Windows.EditControls.UIComboBox cboDockState;
        private Janus.Windows.EditControls.UIComboBox cboDockStyle;
        private System.Windows.Forms.RadioButton optExistingInnerPanel;
        private Janus.Windows.EditControls.UIComboBox cboInnerPanels;
        private Janus.Windows.EditControls.UIComboBox cboGroupsInPanel;
        private System.Windows.Forms.Label Label2;
        private Janus.Windows.EditControls.UIComboBox cboGroupsPanels;
        private System.Windows.Forms.Label Label1;
        private System.Windows.Forms.Label Label6;
        private System.Windows.Forms.ImageList ilsImages;
        private System.Windows.Forms.RadioButton optGroupPanel;
        private Janus.Windows.EditControls.UIComboBox cboComboStyle;
        private System.Windows.Forms.Label Label9;
        private System.Windows.Forms.Label Label16;
        private System.Windows.Forms.CheckBox chkStaticGroup;
        private System.Windows.Forms.PictureBox PictureBox1;
        private System.Windows.Forms.PictureBox PictureBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox grbAddPanel;
        private System.Windows.Forms.GroupBox grbGroups;
        private System.Windows.Forms.PictureBox PictureBox4;
        private System.Windows.Forms.Label Label14;
        private System.Windows.Forms.Label Label15;
        private System.Windows.Forms.Label Label7;
        private System.Windows.Forms.Label Label8;
        private System.Windows.Forms.RadioButton optPanel;
        private System.Windows.Forms.Label Label11;
        private System.Windows.Forms.Label Label10;
        private System.Windows.Forms.Label Label5;
        private System.Windows.Forms.Label Label13;
        private System.Windows.Forms.PictureBox PictureBox3;
        private System.Windows.Forms.PictureBox PictureBox11;
        private System.Windows.Forms.RadioButton optAnotherDynamicPanel;
        private System.Windows.Forms.PictureBox PictureBox5;
        private System.Windows.Forms.Panel uiPanelManager1;
    }
}

#pragma warning restore 1591
