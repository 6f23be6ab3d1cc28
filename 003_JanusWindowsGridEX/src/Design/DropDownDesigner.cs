/*
 * Runs a step-by-step wizard that edits a GridEXDropDown through a working copy held in the hidden
 * multiColumnCombo1.DropDownList. ShowEditor copies the drop-down's binding, layout and members
 * into that copy, then shows the dialog starting at page 1 (data source), then 2 (column picker),
 * 3 (column preview), 4 (value, display and image members) and, when the owner is a
 * CheckedComboBox, 5 (values source). Every page change goes through the ActiveIndex setter:
 * SwitchPanel commits the page being left, UpdatePanels fills and shows the page being entered,
 * and UpdateButtons enables Back, Next and Finish. On OK, ShowEditor copies the working copy back
 * into the drop-down and applies the combo selections. The form disposes itself at the end of
 * ShowEditor, so each instance serves one call.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Design.Designer;
using MemberInfo = System.Reflection.MemberInfo;
using PropertyInfo = System.Reflection.PropertyInfo;
using System.ComponentModel.Design;
using Janus.Data;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX.Design
{
	internal class DropDownDesigner : Form
	{
        private Janus.Windows.GridEX.Design.Designer.GridEXDesigner gridEXDesigner1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panelDataSource;
        internal Janus.Windows.GridEX.EditControls.MultiColumnCombo multiColumnCombo1;
        private System.Windows.Forms.ImageList imageList1;
		private Button button3;
		private Button button2;
		private Button button4;
        private System.Windows.Forms.Label label3;
        private GridEX grDataMembers;
        private System.Windows.Forms.Panel panelPreview;
        private Panel panelLayout;
        private Label labelValueMember;
        private ComboBox cbValueMember;
        private ComboBox cbDisplayMember;
        private Label label6;
        private ComboBox cbImageColumn;
        private Label labelImageColumn;
        private Label label5;
        private Label label10;
        private Label label4;
        private Label labelAdvantage;
        private Label label11;
        private Panel panel4;
        private Label label15;
        private Panel panel5;
        private TextBox txtKey;
        private ComboBox cbColumn;
        private Label label17;
        private IContainer components;
        private Label label13;
        private GroupBox groupBox1;
        private DataSourceSelector dataSourceSelector1;
        private Panel pnlDataColumns;
        private Label label7;
        private DataSourceSelector dataSourceSelector2;
        private Label label8;
        private ComboBox cbValueItemDataMember;
        private Label label9;
        private CheckedComboBox ckComboColumns;
        /// <summary>
        /// Data source chosen on page 1; compared by reference in the DataSource setter.
        /// </summary>
        private object dataSource;
		/// <summary>
		/// When set before ShowEditor on a drop-down with no owner control, its columns are offered
		/// as targets to bind the drop-down to.
		/// </summary>
		internal GridEX _GridEXPreview;
		/// <summary>
		/// Receives the column picked in cbColumn after OK; that column's DropDown is set to the
		/// edited drop-down.
		/// </summary>
		internal GridEXColumn _BoundColumn;
		/// <summary>
		/// Starts at 0, so the first assignment of ActiveIndex = 1 counts as a change and runs the
		/// page transition.
		/// </summary>
		private int _ActiveIndex;
		/// <summary>
		/// Number of the last page: 4 for a plain drop-down, 5 when the owner is a CheckedComboBox.
		/// Finish is enabled only on this page.
		/// </summary>
		private int cActivePanel = 4;
		private string dataMember = "";

		internal DropDownDesigner()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Page 1's selector feeds DataSource and DataMember; page 5's selector only refreshes
            // the value-item column list.
            dataSourceSelector1.AfterDataSourceChanged += new EventHandler(dataSourceSelector1_AfterDataSourceChanged);
            dataSourceSelector2.AfterDataSourceChanged += new EventHandler(dataSourceSelector2_AfterDataSourceChanged);
		}

        void dataSourceSelector1_AfterDataSourceChanged(object sender, EventArgs e)
        {
            // Each setter refreshes the buttons on its own when its value changes, and
            // UpdateButtons runs once more here in case neither changed.
            DataSource = dataSourceSelector1.GetDataSource();
            DataMember = dataSourceSelector1.GetDataMember();
            UpdateButtons();
        }

        void dataSourceSelector2_AfterDataSourceChanged(object sender, EventArgs e)
        {
            // ckComboColumns is assigned only in ShowEditor for CheckedComboBox owners, so
            // selector changes before that, or for other owners, are ignored.
            if(ckComboColumns!=null)
            {
                LoadCheckColumnInfo();
                UpdateButtons();
            }
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DropDownDesigner));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.label13 = new System.Windows.Forms.Label();
            this.labelAdvantage = new System.Windows.Forms.Label();
            this.dataSourceSelector1 = new DataSourceSelector();
            this.panelDataSource = new System.Windows.Forms.Panel();
            this.grDataMembers = new Janus.Windows.GridEX.GridEX();
            this.label3 = new System.Windows.Forms.Label();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.label11 = new System.Windows.Forms.Label();
            this.gridEXDesigner1 = new Janus.Windows.GridEX.Design.Designer.GridEXDesigner();
            this.panelLayout = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbDisplayMember = new System.Windows.Forms.ComboBox();
            this.cbImageColumn = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.labelImageColumn = new System.Windows.Forms.Label();
            this.cbValueMember = new System.Windows.Forms.ComboBox();
            this.labelValueMember = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label17 = new System.Windows.Forms.Label();
            this.cbColumn = new System.Windows.Forms.ComboBox();
            this.txtKey = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.multiColumnCombo1 = new Janus.Windows.GridEX.EditControls.MultiColumnCombo();
            this.pnlDataColumns = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.cbValueItemDataMember = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.dataSourceSelector2 = new DataSourceSelector();
            this.panel1.SuspendLayout();
            this.panelDataSource.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grDataMembers)).BeginInit();
            this.panelPreview.SuspendLayout();
            this.panelLayout.SuspendLayout();
            this.panel4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.multiColumnCombo1)).BeginInit();
            this.pnlDataColumns.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Empty;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label13);
            this.panel1.Controls.Add(this.labelAdvantage);
            this.panel1.Controls.Add(this.dataSourceSelector1);
            this.panel1.Location = new System.Drawing.Point(8, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(448, 266);
            this.panel1.TabIndex = 8;
            this.panel1.Visible = false;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(13, 12);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(408, 17);
            this.label13.TabIndex = 11;
            this.label13.Text = "Select the data source and data member you want to use populating the dropdown";
            // 
            // labelAdvantage
            // 
            this.labelAdvantage.Location = new System.Drawing.Point(16, 223);
            this.labelAdvantage.Name = "labelAdvantage";
            this.labelAdvantage.Size = new System.Drawing.Size(408, 40);
            this.labelAdvantage.TabIndex = 10;
            this.labelAdvantage.Text = "Tell me which data source to load and the column you want to display. You can be " +
                "as specific as you want or just continue to let me do all the work for you.";
            // 
            // dataSourceSelector1
            // 
            this.dataSourceSelector1.Location = new System.Drawing.Point(0, 32);
            this.dataSourceSelector1.Name = "dataSourceSelector1";
            this.dataSourceSelector1.Size = new System.Drawing.Size(448, 188);
            this.dataSourceSelector1.TabIndex = 12;
            // 
            // panelDataSource
            // 
            this.panelDataSource.Controls.Add(this.grDataMembers);
            this.panelDataSource.Controls.Add(this.label3);
            this.panelDataSource.Location = new System.Drawing.Point(8, 0);
            this.panelDataSource.Name = "panelDataSource";
            this.panelDataSource.Size = new System.Drawing.Size(448, 266);
            this.panelDataSource.TabIndex = 9;
            this.panelDataSource.Visible = false;
            // 
            // grDataMembers
            // 
            this.grDataMembers.ColumnAutoResize = true;
            this.grDataMembers.GridLineStyle = Janus.Windows.GridEX.GridLineStyle.Solid;
            this.grDataMembers.GroupByBoxVisible = false;
            this.grDataMembers.Location = new System.Drawing.Point(8, 32);
            this.grDataMembers.Name = "grDataMembers";
            this.grDataMembers.SaveSettings = false;
            this.grDataMembers.ScrollBarWidth = 17;
            this.grDataMembers.Size = new System.Drawing.Size(432, 231);
            this.grDataMembers.TabIndex = 1;
            this.grDataMembers.ThemedAreas = Janus.Windows.GridEX.ThemedArea.None;
            this.grDataMembers.VisualStyle = Janus.Windows.Common.VisualStyle.Office2003;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(352, 24);
            this.label3.TabIndex = 0;
            this.label3.Text = "Choose the dispay fields from the following list:";
            // 
            // button3
            // 
            this.button3.Enabled = false;
            this.button3.Location = new System.Drawing.Point(285, 272);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(80, 24);
            this.button3.TabIndex = 12;
            this.button3.Text = "&Next >>";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button2
            // 
            this.button2.Enabled = false;
            this.button2.Location = new System.Drawing.Point(197, 272);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(80, 24);
            this.button2.TabIndex = 13;
            this.button2.Text = "<< &Back";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(373, 272);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(80, 24);
            this.button4.TabIndex = 14;
            this.button4.Text = "&Finish";
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // panelPreview
            // 
            this.panelPreview.Controls.Add(this.label11);
            this.panelPreview.Controls.Add(this.gridEXDesigner1);
            this.panelPreview.Location = new System.Drawing.Point(8, 0);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new System.Drawing.Size(448, 266);
            this.panelPreview.TabIndex = 15;
            this.panelPreview.Visible = false;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(8, 8);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(344, 16);
            this.label11.TabIndex = 17;
            this.label11.Text = "Here is the preview of the selected columns. You can use Up and Down key buttons t" +
                "o re-stracture the order of the columns";
            // 
            // gridEXDesigner1
            // 
            this.gridEXDesigner1.Location = new System.Drawing.Point(8, 24);
            this.gridEXDesigner1.Name = "gridEXDesigner1";
            this.gridEXDesigner1.Size = new System.Drawing.Size(432, 239);
            this.gridEXDesigner1.TabIndex = 16;
            // 
            // panelLayout
            // 
            this.panelLayout.Controls.Add(this.panel4);
            this.panelLayout.Controls.Add(this.panel5);
            this.panelLayout.Location = new System.Drawing.Point(8, 0);
            this.panelLayout.Name = "panelLayout";
            this.panelLayout.Size = new System.Drawing.Size(448, 263);
            this.panelLayout.TabIndex = 16;
            this.panelLayout.Visible = false;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.groupBox1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 92);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(448, 171);
            this.panel4.TabIndex = 9;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.cbDisplayMember);
            this.groupBox1.Controls.Add(this.cbImageColumn);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.labelImageColumn);
            this.groupBox1.Controls.Add(this.cbValueMember);
            this.groupBox1.Controls.Add(this.labelValueMember);
            this.groupBox1.Location = new System.Drawing.Point(3, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(442, 161);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Advanced Layout Properties";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 17);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(303, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Please select the \'ValueMember\' field for dropdown.";
            // 
            // cbDisplayMember
            // 
            this.cbDisplayMember.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDisplayMember.Location = new System.Drawing.Point(110, 85);
            this.cbDisplayMember.Name = "cbDisplayMember";
            this.cbDisplayMember.Size = new System.Drawing.Size(308, 21);
            this.cbDisplayMember.TabIndex = 3;
            // 
            // cbImageColumn
            // 
            this.cbImageColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImageColumn.Location = new System.Drawing.Point(110, 133);
            this.cbImageColumn.Name = "cbImageColumn";
            this.cbImageColumn.Size = new System.Drawing.Size(308, 21);
            this.cbImageColumn.TabIndex = 5;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 65);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(267, 13);
            this.label10.TabIndex = 7;
            this.label10.Text = "Please select the \'DisplayMember\' field for dropdown.";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 113);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(310, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Please select the field you would like to show the";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(6, 85);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(96, 16);
            this.label6.TabIndex = 2;
            this.label6.Text = "DisplayMember:";
            // 
            // labelImageColumn
            // 
            this.labelImageColumn.Location = new System.Drawing.Point(6, 133);
            this.labelImageColumn.Name = "labelImageColumn";
            this.labelImageColumn.Size = new System.Drawing.Size(96, 16);
            this.labelImageColumn.TabIndex = 4;
            this.labelImageColumn.Text = "ImageColumn:";
            // 
            // cbValueMember
            // 
            this.cbValueMember.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbValueMember.Location = new System.Drawing.Point(110, 37);
            this.cbValueMember.Name = "cbValueMember";
            this.cbValueMember.Size = new System.Drawing.Size(308, 21);
            this.cbValueMember.TabIndex = 1;
            // 
            // labelValueMember
            // 
            this.labelValueMember.Location = new System.Drawing.Point(6, 37);
            this.labelValueMember.Name = "labelValueMember";
            this.labelValueMember.Size = new System.Drawing.Size(96, 16);
            this.labelValueMember.TabIndex = 0;
            this.labelValueMember.Text = "ValueMember:";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.label17);
            this.panel5.Controls.Add(this.cbColumn);
            this.panel5.Controls.Add(this.txtKey);
            this.panel5.Controls.Add(this.label15);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(0, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(448, 92);
            this.panel5.TabIndex = 10;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(8, 40);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(228, 13);
            this.label17.TabIndex = 11;
            this.label17.Text = "Please select the field you would like to show the";
            // 
            // cbColumn
            // 
            this.cbColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbColumn.Location = new System.Drawing.Point(113, 56);
            this.cbColumn.Name = "cbColumn";
            this.cbColumn.Size = new System.Drawing.Size(308, 21);
            this.cbColumn.TabIndex = 9;
            // 
            // txtKey
            // 
            this.txtKey.Location = new System.Drawing.Point(112, 8);
            this.txtKey.Name = "txtKey";
            this.txtKey.Size = new System.Drawing.Size(309, 21);
            this.txtKey.TabIndex = 8;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(8, 10);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(32, 16);
            this.label15.TabIndex = 7;
            this.label15.Text = "Display Field ID/key:";
            // 
            // multiColumnCombo1
            // 
            this.multiColumnCombo1.Location = new System.Drawing.Point(5, 280);
            this.multiColumnCombo1.Name = "multiColumnCombo1";
            this.multiColumnCombo1.SelectedIndex = -1;
            this.multiColumnCombo1.SelectedItem = null;
            this.multiColumnCombo1.Size = new System.Drawing.Size(176, 21);
            this.multiColumnCombo1.TabIndex = 10;
            this.multiColumnCombo1.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.multiColumnCombo1.UseCompatibleTextRendering = false;
            this.multiColumnCombo1.Visible = false;
            // 
            // pnlDataColumns
            // 
            this.pnlDataColumns.Controls.Add(this.label8);
            this.pnlDataColumns.Controls.Add(this.cbValueItemDataMember);
            this.pnlDataColumns.Controls.Add(this.label9);
            this.pnlDataColumns.Controls.Add(this.label7);
            this.pnlDataColumns.Controls.Add(this.dataSourceSelector2);
            this.pnlDataColumns.Location = new System.Drawing.Point(8, 0);
            this.pnlDataColumns.Name = "pnlDataColumns";
            this.pnlDataColumns.Size = new System.Drawing.Size(448, 266);
            this.pnlDataColumns.TabIndex = 17;
            this.pnlDataColumns.Visible = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(16, 211);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(303, 13);
            this.label8.TabIndex = 15;
            this.label8.Text = "Select \'ValueMember\' Column:";
            // 
            // cbValueItemDataMember
            // 
            this.cbValueItemDataMember.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbValueItemDataMember.Location = new System.Drawing.Point(157, 232);
            this.cbValueItemDataMember.Name = "cbValueItemDataMember";
            this.cbValueItemDataMember.Size = new System.Drawing.Size(288, 21);
            this.cbValueItemDataMember.TabIndex = 14;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(33, 234);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(127, 15);
            this.label9.TabIndex = 13;
            this.label9.Text = "ValueItemDataMember:";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 12);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(408, 17);
            this.label7.TabIndex = 11;
            this.label7.Text = "Tell me which field in this data source will be used for your dropdown\'s selectio" +
                "n";
            // 
            // dataSourceSelector2
            // 
            this.dataSourceSelector2.Location = new System.Drawing.Point(0, 32);
            this.dataSourceSelector2.Name = "dataSourceSelector2";
            this.dataSourceSelector2.Size = new System.Drawing.Size(448, 176);
            this.dataSourceSelector2.TabIndex = 12;
            // 
            // DropDownDesigner
            // 
            this.ClientSize = new System.Drawing.Size(460, 302);
            this.Controls.Add(this.pnlDataColumns);
            this.Controls.Add(this.panelLayout);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelPreview);
            this.Controls.Add(this.panelDataSource);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.multiColumnCombo1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DropDownDesigner";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.panel1.ResumeLayout(false);
            this.panelDataSource.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grDataMembers)).EndInit();
            this.panelPreview.ResumeLayout(false);
            this.panelLayout.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.multiColumnCombo1)).EndInit();
            this.pnlDataColumns.ResumeLayout(false);
            this.pnlDataColumns.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Setting a different object refreshes the wizard buttons. ShowEditor writes the field
		/// directly so that initial loading does not trigger this.
		/// </summary>
		internal object DataSource
		{
			get { return dataSource;}
			set
			{
				if( dataSource != value )
				{
					dataSource = value;
                    OnDataChanged();
				}
			}
		}

		/// <summary>
		/// Compared by string value, so assigning an equal string does not refresh the buttons.
		/// </summary>
		private string DataMember
		{
			get { return dataMember;}
			set
			{
				if( dataMember != value )
				{
					dataMember = value;
                    OnDataChanged();
				}
			}
		}

        private void OnDataChanged()
        {
            UpdateButtons();
        }

		/// <summary>
		/// Joins the component's site name and the member, e.g. site "dataSet1" and member "Orders"
		/// give "dataSet1.Orders". The component must be sited.
		/// </summary>
		private string GetDataSourceName(IComponent item, string member)
		{
			return item.Site.Name + "." + member;
		}

		/// <summary>
		/// Copies a drop-down's setup from source to target. ShowEditor uses it in both directions:
		/// into the working copy before the dialog, and back into the real drop-down after OK.
		/// </summary>
		private void LoadDataSourceMembers(GridEXDropDown sourceDesigner, GridEXDropDown dropDownListDesigner)
		{
			dropDownListDesigner.SetDataBinding(sourceDesigner.DataSource, sourceDesigner.DataMember);

			System.IO.MemoryStream layout = new System.IO.MemoryStream();
			sourceDesigner.SaveLayoutFile(layout);
			// Saving leaves the stream at its end, so it is rewound before the target reads the
			// layout.
			layout.Position = 0;
			dropDownListDesigner.LoadLayoutFile(layout);
			layout.Close();

			dropDownListDesigner.ValueMember = sourceDesigner.ValueMember;
			dropDownListDesigner.DisplayMember = sourceDesigner.DisplayMember;
			if (sourceDesigner.ImageColumn != null)
			{
				// The source's image column object belongs to the source, so the matching column
				// is looked up by key in the target's freshly loaded columns.
				dropDownListDesigner.ImageColumn = dropDownListDesigner.Columns[sourceDesigner.ImageColumn.Key];
			}
			else
			{
				dropDownListDesigner.ImageColumn = null;
			}
		}

		/// <summary>
		/// Lists every column of every table in _GridEXPreview, with the column object as Value and
		/// its key as Text, as candidates to bind the drop-down to.
		/// </summary>
		private void LoadDataSourceColumnsForBinding()
		{
			cbColumn.Items.Clear();
			cbColumn.ValueMember = "Value";
			cbColumn.DisplayMember = "Text";
			foreach (GridEXTable t in _GridEXPreview.Tables)
			{
				foreach (GridEXColumn c in t.Columns)
				{
					GridEXValueListItem item = new GridEXValueListItem(c, c.Key);
					cbColumn.Items.Add(item);
				}
			}
		}


		internal DialogResult ShowEditor(GridEXDropDown dropDown, System.ComponentModel.IContainer activeContainer)
		{
			// Reset because a CheckedComboBox owner raises it to 5 below.
			cActivePanel = 4;
            Text = "Configure Designer";
			LoadDataSourceMembers(dropDown, multiColumnCombo1.DropDownList);
			dataSourceSelector1.AddComponents(activeContainer);
			dataSourceSelector1.SetDataSource(dropDown.DataSource);
			dataSourceSelector1.SetDataMember(dropDown.DataMember);

            // With no owner control, the drop-down stands alone: its key and an optional bound
            // column become editable in panel5. Owned drop-downs hide panel5.
            if (dropDown.OwnerControl == null)
            {
                panel5.Visible = true;
                txtKey.Text = dropDown.Key;
                if (_GridEXPreview != null)
                {
                    LoadDataSourceColumnsForBinding();
                }
            }
            else
            {
                labelAdvantage.Visible = false;
                // CheckedComboBox owners get page 5 and relabelled selectors, so the drop-down's
                // rows and the checked values can come from separate sources.
                if (dropDown.OwnerControl is CheckedComboBox)
                {
                    cActivePanel = 5;
                    dataSourceSelector2.AddComponents(activeContainer);
                    dataSourceSelector1.SetDataSourceLabel("DropDown DataSource:");
                    dataSourceSelector1.SetDataMemberLabel("DropDown DataMember:");
                    dataSourceSelector2.SetDataSourceLabel("Values DataSource:");
                    dataSourceSelector2.SetDataMemberLabel("Values DataMember:");
                    ckComboColumns = (CheckedComboBox)dropDown.OwnerControl;
                    dataSourceSelector2.SetDataSource(ckComboColumns.ValuesDataSource);
                    dataSourceSelector2.SetDataMember(ckComboColumns.ValuesDataMember);
                    LoadCheckColumnInfo();
                    Text = "Configure CheckedComboBox Designer";
                }
                panel5.Visible = false;
            }
			// Written to the fields rather than the properties, so no button refresh fires before
			// the first page exists.
			dataSource = dropDown.DataSource;
			dataMember = dropDown.DataMember;
			LoadDataMembers(dropDown);
			UpdateButtons();

			// Opens page 1; the setter sees a change from 0 and calls UpdatePanels.
			ActiveIndex = 1;
			DialogResult result = ShowDialog();
			if (result == DialogResult.OK)
			{
				// The working copy is written back first; the member combos then override
				// ValueMember, DisplayMember and ImageColumn.
				LoadDataSourceMembers(multiColumnCombo1.DropDownList, dropDown);
				// Finish is enabled only on the last page, which is reached through page 4, so
				// these combos have been filled by LoadAdvancedLayout. Index 0 is the placeholder
				// item and maps to an empty member.
				if (cbValueMember.SelectedIndex == 0)
				{
					dropDown.ValueMember = "";
				}
				else
				{
					dropDown.ValueMember = cbValueMember.Text;
				}
				if( cbDisplayMember.SelectedIndex == 0 )
				{
					dropDown.DisplayMember = "";
				}
				else
				{
					dropDown.DisplayMember = cbDisplayMember.Text;
				}
				// The first image item carries a null Value, which clears the image column;
				// otherwise the column is found again by key in the real drop-down.
				GridEXColumn col = (GridEXColumn) ((GridEXValueListItem) cbImageColumn.SelectedItem).Value;
				if (col != null)
				{
					dropDown.ImageColumn = dropDown.Columns[col.Key];
				}
				else
				{
					dropDown.ImageColumn = null;
				}
                if (dropDown.OwnerControl == null)
                {
				    dropDown.Key = txtKey.Text;
                    if(cbColumn.SelectedIndex!=-1)
                    {
				        GridEXValueListItem srcColumn = (GridEXValueListItem) cbColumn.SelectedItem;
                        _BoundColumn = (GridEXColumn) srcColumn.Value;
				        _BoundColumn.DropDown = dropDown;
                    }
                }
                else if (ckComboColumns != null)
                {
                    // Values source settings from page 5 are written back to the CheckedComboBox
                    // only on OK. Index 0 of cbValueItemDataMember is the placeholder.
                    ckComboColumns.ValuesDataMember = dataSourceSelector2.GetDataMember();
                    ckComboColumns.ValuesDataSource = dataSourceSelector2.GetDataSource();
                    ckComboColumns.ValueItemDataMember = cbValueItemDataMember.SelectedIndex == 0 ? "" : cbValueItemDataMember.Text;
                }
			}
			Dispose();
			return result;
		}

		/// <summary>
		/// Binds the working combo to the drop-down's original source and member.
		/// </summary>
		private void LoadDataMembers(GridEXDropDown dd)
		{
            multiColumnCombo1.DataSource = dd.DataSource;
			multiColumnCombo1.DataMember = dd.DataMember;
		}


		/// <summary>
		/// Shows page 1's panel above the others.
		/// </summary>
		private void LoadDataSourceFromNamesPanel(object sender, EventArgs e)
		{
            panel1.Visible = true;
            panel1.BringToFront();
		}

 		/// <summary>
 		/// Example with cActivePanel 4: on page 3, Next is on and Finish off; on page 4, Next is
 		/// off and Finish on. Back is off only on page 1. When the current page cannot advance,
 		/// Next and Finish are both off.
 		/// </summary>
 		private void UpdateButtons()
		{
            if (CanGoNext())
            {
                button3.Enabled = ActiveIndex != cActivePanel;
                button4.Enabled = ActiveIndex == cActivePanel;
            }
            else
            {
                button3.Enabled = false;
                button4.Enabled = false;
            }
            button2.Enabled = ActiveIndex != 1;
		}

		/// <summary>
		/// The old index is still in _ActiveIndex while SwitchPanel runs, so the page being left is
		/// committed. If SwitchPanel throws, the index stays unchanged; if UpdatePanels throws, the
		/// index has already moved. Both cases only show the error.
		/// </summary>
		private int ActiveIndex
		{
			get { return _ActiveIndex;}
			set
			{
				if( _ActiveIndex != value )
				{
					try
					{
						SwitchPanel(_ActiveIndex < value);
						_ActiveIndex = value;
						UpdatePanels();
					}
					catch(Exception error)
					{
						MessageBox.Show(error.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Commits the page given by _ActiveIndex and hides it.
		/// </summary>
		private void SwitchPanel(bool goingforward)
		{
			switch (_ActiveIndex)
			{
				case 1:
					{
						// Points the working combo at the source chosen on page 1 before later
						// pages read its columns.
						multiColumnCombo1.DataSource = DataSource;
						multiColumnCombo1.DataMember = DataMember;
						panel1.Visible = false;
						break;
					}
				case 2:
					{
						// Checked columns are applied only when moving forward; going back from
						// page 2 leaves the working columns as they were.
						if( goingforward )
						{
							LoadNamesInPreview();
						}
						panelDataSource.Visible = false;
						break;
					}
				case 3:
					{
                        gridEXDesigner1.CommitChanges();
						panelPreview.Visible = false;
						break;
					}
				case 4:
					{				
                        LoadPropertiesInEditControl();
                        panelLayout.Visible=false;
						break;
					}
				case 5:
					{
						// Writes the value-item member straight into the owning CheckedComboBox
						// when page 5 is left.
						LoadCheckComboControls();
                        pnlDataColumns.Visible=false;
						break;
					}
			}
		}

		/// <summary>
		/// A selected index of 0 (placeholder) or -1 (no selection) becomes an empty member;
		/// otherwise the selected item's Text is used.
		/// </summary>
		private void LoadCheckComboControls()
		{
            if(cbValueItemDataMember.SelectedIndex <= 0)
                ckComboColumns.ValueItemDataMember="";
            else
			    ckComboColumns.ValueItemDataMember = ((GridEXValueListItem)cbValueItemDataMember.SelectedItem).Text;
		}

		/// <summary>
		/// Moves page 4's selections into the working combo. No selection gives an empty member,
		/// and the image item's Value is the column, or null for the placeholder.
		/// </summary>
		private void LoadPropertiesInEditControl()
		{
            if (cbValueMember.SelectedIndex <= -1){
                multiColumnCombo1.ValueMember = "";
            }else{
                multiColumnCombo1.ValueMember = ((GridEXValueListItem)cbValueMember.SelectedItem).Text;
            }
			if (cbDisplayMember.SelectedIndex == -1){
			    multiColumnCombo1.DisplayMember = "";
            }else{
				multiColumnCombo1.DisplayMember = cbDisplayMember.Text;
            }

			GridEXValueListItem item = (GridEXValueListItem) cbImageColumn.SelectedItem;
			if(item!=null){
				multiColumnCombo1.DropDownList.ImageColumn = (GridEXColumn) item.Value;
				}
			else{
				multiColumnCombo1.DropDownList.ImageColumn = null;
				}
		}

		/// <summary>
		/// Makes the working columns match the checked rows. Example: checked ID and Name with
		/// existing bound columns ID and Price removes Price and adds Name; unbound columns are
		/// kept.
		/// </summary>
		private void LoadNamesInPreview()
		{
			try
			{
				GridEXRow[] rows = grDataMembers.GetCheckedRows();
				ArrayList names = new ArrayList();
				foreach (GridEXRow  r in rows)
				{
					string dataMember = (string) r.Cells["Text"].Value;
					if (!LoadColumn(dataMember))
					{
						names.Add(dataMember);
					}
				}

				// Walks backwards so RemoveAt does not shift the indices still to be visited.
				for (int i=multiColumnCombo1.DropDownList.Columns.Count-1; i >= 0 ; i--)
				{
					GridEXColumn col = multiColumnCombo1.DropDownList.Columns[i];
					
					if(col.BoundMode == ColumnBoundMode.Bound)
					{
						bool found = false;
						foreach (GridEXRow  r in rows)
						{
							string dataMember = (string) r.Cells["Text"].Value;
							// Case-insensitive invariant match, the same rule LoadColumn uses.
							if (String.Compare(dataMember, col.DataMember, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
							{
								found = true;
							}
						}
						if (!found)
						{
							multiColumnCombo1.DropDownList.Columns.RemoveAt(i);
						}
					}
				}
				if (names.Count > 0)
				{
					// A temporary grid bound to the same source generates the missing columns.
					// Each one is detached from the temporary table before it is added, and names
					// the structure lacks are skipped.
					GridEX CV = new GridEX();
	                CV.SetDataBinding(DataSource, DataMember);
					CV.RetrieveStructure();
					foreach (string name in names)
					{
						if (CV.RootTable.Columns.Contains(name))
						{
							GridEXColumn theColumn = CV.RootTable.Columns[name];
							CV.RootTable.Columns.Remove(theColumn);
							multiColumnCombo1.DropDownList.Columns.Add(theColumn);
						}
					}
				}
				// For a CheckedComboBox, if no column acts as a selector or shows a row selector,
				// a 24-pixel selector column keyed by the owner's name plus "ActAsSelector" is
				// inserted first.
				if (ckComboColumns != null)
				{
					bool isSelectorColumnAvailable = false;
					foreach (GridEXColumn c in multiColumnCombo1.DropDownList.Columns)
					{
						if(c.ActAsSelector || c.ShowRowSelector)
						{
							isSelectorColumnAvailable = true;
							break;
						}
					}
					
					if (!isSelectorColumnAvailable)
	                {
	                    GridEXColumn theColumn = new GridEXColumn();
	                    theColumn.ActAsSelector = true;
	                    theColumn.Width = 24;
	                    theColumn.Key = ckComboColumns.Name + "ActAsSelector";
	                    multiColumnCombo1.DropDownList.Columns.Insert(0, theColumn);
					}
				}
			}
			catch(Exception error)
			{
				MessageBox.Show(error.ToString());
			}
		}

		/// <summary>
		/// Returns true when a bound working column has this data member, compared
		/// case-insensitively; it adds nothing.
		/// </summary>
		private bool LoadColumn(string dataMember)
		{
			foreach (GridEXColumn c in multiColumnCombo1.DropDownList.Columns)
			{
				if(c.BoundMode == ColumnBoundMode.Bound)
				{
                    if (string.Compare(c.DataMember,dataMember,true,System.Globalization.CultureInfo.InvariantCulture)==0)
					    return true;
				}
			}
            return false;
		}

		/// <summary>
		/// Only page 1 blocks Next, until a data source is chosen in selector 1; all other pages
		/// can advance.
		/// </summary>
		private bool CanGoNext()
		{
            switch (_ActiveIndex)
			{
				case 1:
					return  dataSourceSelector1.IsSomeSourceSelected();
			}
			return true;
		}

		private void button3_Click( object sender, EventArgs e )
		{
            // Without a data source there are no properties to pick, so Next jumps from page 1
            // straight to the preview on page 3.
            if (_ActiveIndex == 1 && DataSource == null)
		    {
                ActiveIndex = 3;
                return;
            }
            ActiveIndex++;
		}

		private void button2_Click( object sender, EventArgs e )
		{
            // Mirrors the skip in Next: Back from page 3 returns to page 1 when page 2 was
            // skipped.
            if (_ActiveIndex == 3 && DataSource == null)
            {
                ActiveIndex = 1;
                return;
            }
			ActiveIndex--;
        }

		/// <summary>
		/// Loads the entering page's contents before showing it, then refreshes the buttons for the
		/// new index.
		/// </summary>
		private void UpdatePanels()
		{
			switch (_ActiveIndex)
			{
				case 1:
					{
						panel1.Visible = true;
						break;
					}
				case 2:
					{
						LoadPropertiesInColumnPicker();
						panelDataSource.Visible = true;
						break;
					}
				case 3:
					{
						LoadGridPreview();
						panelPreview.Visible = true;
						break;
					}
				case 4:
					{
                        LoadAdvancedLayout();
						panelLayout.Visible = true;
						break;
					}
				case 5:
					{
						pnlDataColumns.Visible = true;
						break;
					}
			}
			UpdateButtons();
        }

        /// <summary>
        /// Builds three lists, each starting with a placeholder, so index 0 always means "nothing
        /// chosen".
        /// </summary>
        private void LoadAdvancedLayout()
        {
            ArrayList dataSource = new ArrayList();
            ArrayList dataSource2 = new ArrayList();
            ArrayList dataSource3 = new ArrayList();

            // Add Not Defined Item
            dataSource3.Add(new GridEXValueListItem(null,"<not defined>"));
            dataSource.Add(new GridEXValueListItem("","<not selected>"));
            dataSource2.Add(new GridEXValueListItem("","<not selected>"));

            System.Windows.Forms.CurrencyManager cm;
            System.ComponentModel.PropertyDescriptorCollection pdc;
            // With no data source the combos become editable and offer the data members of bound
            // working columns; with a source they are fixed lists of the bound item's properties.
            if(DataSource == null)
            {
                cbDisplayMember.DropDownStyle = ComboBoxStyle.DropDown;
                cbValueMember.DropDownStyle = ComboBoxStyle.DropDown;
                foreach (GridEXColumn c in multiColumnCombo1.DropDownList.Columns)
                {
                    if(c.BoundMode == ColumnBoundMode.Bound)
                    {
                        if(c.DataMember.Length>0)
                        {
                            dataSource.Add(new GridEXValueListItem(c.DataMember,c.DataMember));
                            dataSource2.Add(new GridEXValueListItem(c.DataMember,c.DataMember));
                        }
                    }
                }
            }
            else
            {
                cbDisplayMember.DropDownStyle = ComboBoxStyle.DropDownList;
                cbValueMember.DropDownStyle = ComboBoxStyle.DropDownList;
				
                cm = (System.Windows.Forms.CurrencyManager) BindingContext[DataSource, DataMember];
                pdc = cm.GetItemProperties();
                foreach (System.ComponentModel.PropertyDescriptor p in pdc)
                {
                    dataSource.Add(new GridEXValueListItem(p.Name,p.Name));
                    dataSource2.Add(new GridEXValueListItem(p.Name,p.Name));
                }
            }
            // Stays 0, the placeholder, unless the current image column is among the image-type
            // columns listed.
            int selectedColIndex = 0;
            foreach (GridEXColumn c in multiColumnCombo1.DropDownList.Columns)
            {
                if(c.ColumnType == Janus.Windows.GridEX.ColumnType.BoundImage || c.ColumnType == Janus.Windows.GridEX.ColumnType.Image || c.ColumnType == Janus.Windows.GridEX.ColumnType.ImageAndText)
                {
                    dataSource3.Add(new GridEXValueListItem(c,c.DataMember));
                    if(c == multiColumnCombo1.DropDownList.ImageColumn)
                    {
                        selectedColIndex = dataSource3.Count - 1;
                    }
                }
            }
            cbDisplayMember.DisplayMember = "Text";
            cbDisplayMember.DataSource = dataSource;
            // FindString matches the first item whose text starts with the member, ignoring case,
            // and gives -1, meaning no selection, when none does.
            if(multiColumnCombo1.DisplayMember=="")
                cbDisplayMember.SelectedIndex = 0;
            else
                cbDisplayMember.SelectedIndex = cbDisplayMember.FindString(multiColumnCombo1.DisplayMember);
			
            cbValueMember.DisplayMember = "Text";
            cbValueMember.DataSource = dataSource2;

            if(multiColumnCombo1.ValueMember == "")
                cbValueMember.SelectedIndex = 0;
            else
                cbValueMember.SelectedIndex = cbValueMember.FindString(multiColumnCombo1.ValueMember);
			
            cbImageColumn.DisplayMember = "Text";
            cbImageColumn.DataSource = dataSource3;
            cbImageColumn.SelectedIndex = selectedColIndex;
        }

        /// <summary>
        /// Fills the value-item combo from the properties of selector 2's source. With no source
        /// only the placeholder is offered and the combo becomes editable.
        /// </summary>
        private void LoadCheckColumnInfo()
        {
            if (ckComboColumns == null) return;

            ArrayList dataSource = new ArrayList();
            dataSource.Add(new GridEXValueListItem("", "<not selected>"));

            object dataSourceEmb = dataSourceSelector2.GetDataSource();
            string dataMemberEmb = dataSourceSelector2.GetDataMember();
            if (dataSourceEmb == null)
            {
                cbValueItemDataMember.DropDownStyle = ComboBoxStyle.DropDown;
            }
            else
            {
                cbValueItemDataMember.DropDownStyle = ComboBoxStyle.DropDownList;

                System.Windows.Forms.CurrencyManager cm = (System.Windows.Forms.CurrencyManager)BindingContext[dataSourceEmb, dataMemberEmb];
                System.ComponentModel.PropertyDescriptorCollection pdc = cm.GetItemProperties();
                foreach (System.ComponentModel.PropertyDescriptor p in pdc)
                {
                    dataSource.Add(new GridEXValueListItem(p.Name, p.Name));
                }
            }
            cbValueItemDataMember.DisplayMember = "Text";
            cbValueItemDataMember.DataSource = dataSource;
            // An empty member selects the placeholder; otherwise the first item starting with the
            // stored name is chosen.
            if(ckComboColumns.ValueItemDataMember == "")
                cbValueItemDataMember.SelectedIndex = 0;
            else
                cbValueItemDataMember.SelectedIndex = cbValueItemDataMember.FindString(ckComboColumns.ValueItemDataMember);
        }

		private void LoadGridPreview()
		{
            Janus.Windows.GridEX.Design.Designer.GridEXDesigner designer = gridEXDesigner1;
            // Clearing first makes assigning the same column collection again count as a new
            // selection.
            designer.SelectedObject = null;
            designer.SelectedObject = multiColumnCombo1.DropDownList.Columns;
		}

		/// <summary>
		/// Needs a non-null DataSource; Next and Back skip page 2 when there is none.
		/// </summary>
		private void LoadPropertiesInColumnPicker()
		{
			System.Windows.Forms.CurrencyManager cm = (System.Windows.Forms.CurrencyManager) BindingContext[DataSource, DataMember];
			System.ComponentModel.PropertyDescriptorCollection pdc = cm.GetItemProperties();
			ArrayList names = new ArrayList();
			// One row per property of the bound item, shown with a checkbox column and a read-only
			// name column.
			foreach (System.ComponentModel.PropertyDescriptor p in pdc)
			{
				GridEXValueListItem item = new GridEXValueListItem(p.Name, p.Name);
				names.Add(item);
			}
			grDataMembers.DataSource = names;
			grDataMembers.GroupByBoxVisible = false;
			GridEXTable table = new GridEXTable();
			GridEXColumn column = table.Columns.Add("ActAsSelector");
			column.ActAsSelector = true;
			column.AllowSize = false;
			column.Caption = "";
			column.Width = 24;
			column = table.Columns.Add("Text");
			column.DataMember = "Text";
			column.Selectable = false;
            column.AllowSize = true;
			grDataMembers.RootTable = table;
			grDataMembers.ColumnAutoResize = true;

			GridEXRow[] rows = grDataMembers.GetRows();
			foreach (GridEXRow  r in rows)
			{
				// Properties that already back a bound working column start checked, so unchanged
				// picks survive the trip through LoadNamesInPreview.
				if (LoadColumn((string) r.Cells["Text"].Value))
				{
					r.IsChecked = true;
				}
			}
		}

	    private void button4_Click(object sender, EventArgs e)
	    {
            // Setting DialogResult on the modal form closes it, and ShowEditor receives OK from
            // ShowDialog.
            DialogResult = DialogResult.OK;
        }
	}
}
